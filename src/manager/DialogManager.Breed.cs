namespace manager
{
    // DialogManager's members for the breeding compile-unit types.
    public partial class DialogManager
    {
        public void ShowBreedCompleteDialog(Nest nest)
        {
            GameScene.instance.breedCompleteDialog.Show(nest);
        }

        public void ShowCarouselPopupDialog()
        {
            GameScene.instance.carouselPopupDialog.Show();
        }
    }
}
