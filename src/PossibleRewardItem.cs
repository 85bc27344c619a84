using UnityEngine;

/// <summary>
/// Picks a resource icon for a possible reward by its type.
/// </summary>
public class PossibleRewardItem : MonoBehaviour
{

	public UISprite resourceIcon;

	// Use this for initialization
	void Start ()
	{
	
	}

	public void Init (RewardData data)
	{
		// The exp check stands apart from the chain below. A type matching none of the checks
		// leaves the sprite unchanged.
		if (data.type.Equals (RewardManager.TYPE_EXP)) {
			resourceIcon.spriteName = "reward_exp";
		}
		if (data.type.Equals (RewardManager.TYPE_FOOD)) {
			resourceIcon.spriteName = "hungerIcon";
		} else if(data.type.Equals (RewardManager.TYPE_COIN)) {
			resourceIcon.spriteName = "coin";
		} else if(data.type.Equals (RewardManager.TYPE_BONE)) {
			resourceIcon.spriteName = "bone";
		} else if(data.type.Equals (RewardManager.TYPE_DIAMOND)) {
			// The diamond type uses the feather sprite.
			resourceIcon.spriteName = "feather";
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
