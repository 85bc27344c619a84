/*
 * Turns the wall into a kinematic trigger and reports its index to GameScene while the mouse is
 * over it. The index is the single character right after the tag's length in the object's name: a
 * tag "Wall" and a name "Wall3" give 3.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    Rigidbody rigidbody;
    public int wallindex;

    void Start() 
	{
        // int.Parse throws when the name is shorter than the tag plus one character or that
        // character is not a digit.
        wallindex = int.Parse(name.Substring(tag.Length, 1));   

	    GetComponent<Collider>().isTrigger = true;
        // The field is only assigned here, so the first Start always adds a kinematic, fully
        // frozen Rigidbody without gravity.
        if (rigidbody == null) {
            rigidbody = gameObject.AddComponent<Rigidbody>();
            rigidbody.isKinematic = true;
            rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            rigidbody.useGravity = false;
        }

	}

    void Update() 
	{
	}

    public void OnMouseOver()
    {
        GameScene.wallMouseOver = wallindex;
    }
}
