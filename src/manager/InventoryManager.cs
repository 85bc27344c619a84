using System.Collections.Generic;
using data;

namespace manager
{
    // The player's inventory: dogs and items that are in no room (UserData.inventoryBirds and
    // inventoryItems, loaded with the player and kept by the server).
    public class InventoryManager
    {
        private static InventoryManager instance;

        private InventoryManager() { }

        public static InventoryManager GetInstance()
        {
            if (instance == null)
                instance = new InventoryManager();
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
        }

        public List<BirdData> creatures
        {
            get { return DataManager.GetInstanse().userData.inventoryBirds; }
        }

        public List<ItemData> items
        {
            get { return DataManager.GetInstanse().userData.inventoryItems; }
        }

        public void addCreatureDataToInventory(BirdData birdData)
        {
            if (creatures.Find(b => b.userBirdId == birdData.userBirdId) == null)
                creatures.Add(birdData);
        }

        public void setItemsList(ItemData itemData)
        {
            items.Add(itemData);
        }
    }
}
