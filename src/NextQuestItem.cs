using UnityEngine;
using System;

/// <summary>
/// Shows one dog that a next quest requires. It fills the level, picks the gene sprite named gene_
/// plus the gene id, and rebuilds a row of stars whose count equals the rarity id.
/// </summary>
public class NextQuestItem : MonoBehaviour
{

	public UISprite geneImage;
	public UILabel level;
	public UILabel levelText;
	public data.QuestData.QuestInputReqData dogData;
	public UIGrid starGrid;
	public GameObject starPrefab;

	// Use this for initialization
	void Start ()
	{

	}

	public void Init (data.QuestData.QuestInputReqData data)
	{
		dogData = data;
		this.level.text = data.level.ToString ();
		this.levelText.text = StringsConstants.LEVEL;
		SetGeneImage (data);
		CreateStarView (data);
	}

	public void SetGeneImage (data.QuestData.QuestInputReqData data)
	{
		this.geneImage.spriteName = "gene_" + data.geneId;
	}

	public void CreateStarView (data.QuestData.QuestInputReqData data)
	{
		ClearStarView ();
		// A rarity of 3 gives three stars; 0 or less gives none. The old stars are cleared first
		// so repeated Init calls do not stack them.
		for (int i = 0; i < data.rarityId; i++) {
			CreateStarItem ();
		}
	}

	public void CreateStarItem ()
	{
		try {
			UISprite icon = NGUITools.AddChildOriginalScale (starGrid.gameObject, starPrefab).GetComponent<UISprite>();
            // AddChildOriginalScale keeps the prefab's scale, which is then halved. Errors are
            // rethrown after logging, and the grid is repositioned after every star.
            icon.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        } catch (Exception e) {
			Debug.Log (e.Message);
			Debug.Log (e.StackTrace);
			throw e;
		}
		starGrid.Reposition ();
	}

	public void ClearStarView ()
	{
		while (starGrid.transform.childCount > 0) {
			NGUITools.Destroy (starGrid.transform.GetChild (0).gameObject);
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
