using UnityEngine;


public class CarouselItem : MonoBehaviour {

	/// <summary>
	/// Empty placeholder component.
	/// </summary>
	public CarouselItem() {
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
