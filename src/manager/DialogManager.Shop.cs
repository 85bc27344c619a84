/*
 * Opens GameScene's feather purchase dialog, or shows the shop dialog and then sets both its view
 * and its category to the all-dogs category.
 */
namespace manager
{
    // DialogManager's shop dialogs.
    public partial class DialogManager
    {
        public void ShowBuyFeatherDialog()
        {
            GameScene.instance.buyFeathersDialog.Show();
        }

        // The shop opens on its dogs.
        public void ShowShopDialog()
        {
            ShopDialog shop = GameScene.instance.ShopDialogScript;
            shop.Show();
            shop.ShowShopView(ShopDataManager.CATEGORY_ALL_BIRDS, string.Empty);
            shop.SetShopViewByCategory(ShopDataManager.CATEGORY_ALL_BIRDS);
        }
    }
}
