using UnityEngine;

/// <summary>
/// Holds the widgets and clan data for one inbox row.
/// </summary>
public class InboxItem : MonoBehaviour {
    public UISprite clanImage;
    public UILabel userName;
    public UILabel message;

    public data.ClanData clanData;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
