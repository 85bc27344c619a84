using UnityEngine;
using manager;

// GameScene's members for the tutorial and the oven (TutorialBubble, FoodDeliveryDialog, TutorialManager).
public partial class GameScene
{
    public TutorialBubble tutorialBubbleScript { get; set; }
    public FoodDeliveryDialog foodDeliveryDialog;

    // The oven button's onClick.
    public void OvenBtnClick()
    {
        foodDeliveryDialog.Show();
        foodDeliveryDialog.Init();
    }

    // The tutorial starts once the player and the room are loaded (its steps need the config's tutorial version and
    // the room's objects); it exists, passed or not, for as long as the scene.
    partial void OnCageLoaded()
    {
        if (TutorialManager.instance == null)
        {
            new GameObject("TutorialManager", typeof(TutorialManager));
        }
    }
}
