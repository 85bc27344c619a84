/*
 * Builds item GameObjects: AssetBundleManager creates the object, then exactly one controller
 * component is added, chosen by the first matching type flag in a fixed order, and given the item
 * data before initItemSettings runs. Nest items are also registered with QuestsBreedManager. The
 * factory is a lazily created singleton.
 */
using manager;
using data;
using UnityEngine;

namespace item {
	public class ItemFactory {

		private static readonly Vector3 chestPos = new Vector3(650f, 0, 130f);
		private ItemFactory(){}

		//Making the Class a Singelton.
		public static ItemFactory instance;
		/// <summary>
		/// Created on first call; the public instance field can also be assigned directly.
		/// </summary>
		public static ItemFactory getInstance()
        {
            if (instance == null)
            {
				instance = new ItemFactory();
			}
			return instance;
		}
		
		public GameObject Create(ItemData itemData) {
			ItemController controller;
			GameObject result = AssetBundleManager.GetInstance().createItem(itemData);
			// The first true flag wins. An item with both isFeed and isTypeNest gets only a
			// FeederItem and is not registered as a nest.
			if (itemData.isFeed) {
				controller = result.AddComponent<FeederItem>();
			} else if(itemData.isTypeProducer){
				controller = result.AddComponent<ProducerItem>();
			} else if (itemData.isBirdHouse) {
				controller = result.AddComponent<BirdHouseItem> ();
			} else if (itemData.isTypeNest) {
				controller = result.AddComponent<Nest>();
				// QuestsBreedManager.nest always points to the nest created most recently. For a
				// repeated userItemId, nestsDatas keeps the item data it stored first.
				QuestsBreedManager.GetInstance().nest = result.GetComponent<Nest>();
				if (!QuestsBreedManager.GetInstance().nestsDatas.ContainsKey(itemData.userItemId)) {
					QuestsBreedManager.GetInstance().nestsDatas.Add(itemData.userItemId, itemData);
				}
			} else if (itemData.isWallItem) {
				controller = result.AddComponent<WallItem>();
			} else if (itemData.isTypeTV) {
				controller = result.AddComponent<TVItem>();
			} else if (itemData.isTypeUnderItem) {
				controller = result.AddComponent<BeddingItem>();
			} else if (itemData.isTypeBed) {
				controller = result.AddComponent<BedItem>();
			} else if (itemData.isTypeSofa) {
				controller = result.AddComponent<SofaItem>();
			} else {
				controller = result.AddComponent<ItemController>();
			}
			// AddComponent runs Awake at once but defers Start, so itemData is in place before
			// initItemSettings and before the controller's Start.
			controller.itemData = itemData;
			controller.initItemSettings();
			return result;
		}
		
		public GameObject CreateChestItem(bool isChestEmpty) {
			return null;
		}
	}
}
