using UnityEngine;

/// <summary>
/// Placeholder that holds only its index along a path.
/// </summary>
public class CheckPointItem : MonoBehaviour {

    public int pointIndex;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
