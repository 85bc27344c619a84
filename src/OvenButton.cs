using UnityEngine;

/// <summary>
/// Animates the oven icon with its TweenScale component.
/// </summary>
public class OvenButton : MonoBehaviour {

	public UISprite icon;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartIconAnimation()
	{
		// Animation runs only up to buttonsAnimationMaxLevel; above that the call does nothing.
		if (DataManager.GetInstanse ().userData.level <= DataManager.GetInstanse ().userData.configData.buttonsAnimationMaxLevel) {
			icon.GetComponent<TweenScale>().enabled = true;	
		}
	}

	public void StopIconAnimation()
	{
		icon.GetComponent<TweenScale> ().enabled = false;
	}
}
