/*
 * Shows and hides GameScene's friend info and gift popups. The info popup is re-initialised before
 * each showing. The gift popup's text is the sender's name followed by each reward as its count
 * and type, joined by commas. Both hide calls go through HidePopup.
 */
using System.Collections.Generic;
using data;

namespace manager
{
    // The friends dialog's popups: the neighbour info (FriendsTab's info button) and a gift's rewards (a gift row).
    public partial class DialogManager
    {
        public void ShowFriendPopupDialog()
        {
            GameScene.instance.friendInfoDialog.Init();
            GameScene.instance.friendInfoDialog.Show();
        }

        public void HideFriendPopupDialog()
        {
            HidePopup(GameScene.instance.friendInfoDialog);
        }

        // "Anna: 50 coin, 1 card"
        public void ShowGiftPopupDialog(GiftData gift)
        {
            List<string> rewards = new List<string>();
            foreach (RewardData reward in gift.rewardList)
            {
                rewards.Add(reward.valueObject.count + " " + reward.type);
            }
            GameScene.instance.giftPopupDialog.infoText.text = gift.SenderName + ": " + string.Join(", ", rewards.ToArray());
            GameScene.instance.giftPopupDialog.Show();
        }

        public void HideGiftPopupDialog()
        {
            HidePopup(GameScene.instance.giftPopupDialog);
        }

        private void HidePopup(Dialog popup)
        {
            // A popup that is already closed is left alone, so the hide calls can be made at any
            // time.
            if (popup.IsOpen)
            {
                popup.Hide();
            }
        }
    }
}
