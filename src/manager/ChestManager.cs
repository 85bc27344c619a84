using System.Collections;
using System.Collections.Generic;
using data;

namespace manager
{
    // Chests (packs): the catalogue lookup, the chests the shop offers (fetched from the server),
    // and chests the player receives, each opened at once in the pack dialog.
    public class ChestManager
    {
        public static string DIALOG_MODE = Dialog.MODE_TYPE_QUEUE_LAST;
        public static bool SEND_GET_CHESTS_REQUEST = true;

        private static ChestManager instance;

        private ChestManager() { }

        public static ChestManager GetInstance()
        {
            if (instance == null)
                instance = new ChestManager();
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
            DIALOG_MODE = Dialog.MODE_TYPE_QUEUE_LAST;
            SEND_GET_CHESTS_REQUEST = true;
        }

        public ChestData GetChestDataById(int id)
        {
            return ShopDataManager.GetInstance().GetChestById(id);
        }

        // Opens count chests in the pack dialog (shown in DIALOG_MODE), each holding the chest's
        // rewards with their counts multiplied by multiplier.
        public void AddChest(ChestData chestData, int multiplier, int count)
        {
            for (int i = 0; i < count; i++)
            {
                List<RewardData> rewards = new List<RewardData>();
                foreach (RewardData reward in chestData.rewardList)
                {
                    RewardData copy = reward.Clone();
                    copy.valueObject.count *= multiplier;
                    rewards.Add(copy);
                }
                DialogManager.GetInstance().ShowPackDialog(rewards, DIALOG_MODE, chestData.name);
            }
        }

        // Asks the server for the chests the shop offers the player now and puts them in the shop's chest list.
        public void GetChests()
        {
            HttpClientManager.RequestObject requestObject = new HttpClientManager.RequestObject();
            requestObject.onSuccess += delegate (object response)
            {
                GameScene.instance.RunOnMainThread(delegate
                {
                    List<ChestData> chests = ShopDataManager.GetInstance().chests;
                    chests.Clear();
                    foreach (object chest in (IList)((IDictionary)response)["chests"])
                        chests.Add(new ChestData((IDictionary)chest));
                    SEND_GET_CHESTS_REQUEST = false;
                });
            };
            HttpClientManager.getInstance().GetChests(requestObject);
        }
    }
}
