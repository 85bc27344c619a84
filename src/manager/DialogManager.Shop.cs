namespace manager
{
    // DialogManager's shop dialogs.
    public partial class DialogManager
    {
        public void ShowBuyFeatherDialog()
        {
            GameScene.instance.buyFeathersDialog.Show();
        }

        public void ShowShopDialog(string category = null)
        {
            ShopDialog shop = GameScene.instance.ShopDialogScript;
            category = category ?? ShopDataManager.CATEGORY_ALL_BIRDS;
            shop.Show();
            shop.ShowShopView(category, string.Empty);
            shop.SetShopViewByCategory(category);
        }
    }
}
