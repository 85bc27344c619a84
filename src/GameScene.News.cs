// GameScene's members for the news and info popups.
public partial class GameScene
{
    public NewsDialog newsDialog;
    public TutorialDialogDynamic tutorialDialogDynamic;
    public PetInfoDialog petInfoDialog;
}
