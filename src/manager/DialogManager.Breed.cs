/*
 * Opens the breeding dialogs held by GameScene: the breed-complete dialog for a given nest, and
 * the carousel popup.
 */
namespace manager
{
    // DialogManager's members for breeding.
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
