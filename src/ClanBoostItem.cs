/*
 * Fills one row of the clan boost list with its level, name, percentage and icon. When the user
 * belongs to a clan, rows above the clan's current level are shown as locked with the experience
 * needed, and the row for the current level is highlighted.
 */
using UnityEngine;
using data;


public class ClanBoostItem : MonoBehaviour {

	public UISprite boostBg;
	public UISprite boostBgOverlap;
	public UISprite boostImage;
	public UILabel percentage;
	public UILabel level;
	public UILabel requiredExp;
	public UILabel boostName;
	private ClubBoostData clubBoostData;
	
	public void InitClanBoostItem(ClubBoostData clubBoostData, int clanLevel, int curClanLevel){
		this.clubBoostData = clubBoostData;

		level.text = clanLevel.ToString();
		boostName.text = clubBoostData.BoostName;
		percentage.text = "+"+clubBoostData.ClubBoostValue.ToString()+"%";


		// Only the spin-upgrade type changes the icon; other types keep the sprite set on the
		// prefab.
		if(clubBoostData.ClubBoostType.Equals(ClubBoostData.BOOST_TYPE_SPIN_UPGRADE)){
			boostImage.spriteName = "spin_upgrade";
		}

        if (DataManager.GetInstanse().userData.clanData != null) {
            if (curClanLevel < clanLevel) {
                boostBg.spriteName = "boost_list_bg";
                boostBgOverlap.gameObject.SetActive(true);
                requiredExp.gameObject.SetActive(true);
                boostName.gameObject.SetActive(false);
                // The experience is read from the level data two below the row's level: a level 3
                // row uses index 1 of the list.
                requiredExp.text = "Required Exp: " + DataManager.GetInstanse().userData.clanLevelDataList[clanLevel - 2].MaxExp.ToString();
            } else {
                boostName.gameObject.SetActive(true);
                requiredExp.gameObject.SetActive(false);
                boostBgOverlap.gameObject.SetActive(false);
            }

            // This runs after the locked branch and picks the final background, so only the
            // current level's row uses the selected sprite.
            if (curClanLevel == clanLevel) {
                boostBg.spriteName = "boost_list_bg_selected";
            } else {
                boostBg.spriteName = "boost_list_bg";
            }
        }
       
	}

}
