using UnityEngine;
using data;

// The dog's info card, opened on a dog (from a quest card's location button or a goal): it moves the dog to another room or trains it.
public class DogInfoNewDialog : Dialog
{
    // Set when the dog lives in another room: the room is loaded first, then the dialog opens on QuestStoryDialog.selectedUserBirdId.
    public static bool reopenFlag;

    public BirdData petData;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel geneLabel;
    public UISprite geneImage;
    public UIButton growBtn;
    public UIButton closeBtn;

    private void Start()
    {
        EventDelegate.Add(closeBtn.onClick, Hide);
    }

    public void Show(DogAI dog)
    {
        petData = dog.dogData;
        nameLabel.text = petData.name;
        levelLabel.text = StringsConstants.LEVEL + " " + petData.level;
        geneLabel.text = petData.geneName;
        geneImage.spriteName = "gene_" + petData.geneId;
        GameScene.instance.trainingGames.gameObject.SetActive(false);
        Show();
    }

    // The move button: the rooms dialog picks the dog's new room.
    public void MoveDog()
    {
        Hide();
        GameScene.instance.ShowSwitchCageView(petData, null);
    }

    // The train button: the training cards play on this dog.
    public void ShowTraining()
    {
        GameScene.instance.trainingGames.trainingDog = GameScene.instance.getBirdById(petData.userBirdId).GetComponent<DogAI>();
        GameScene.instance.trainingGames.gameObject.SetActive(true);
    }
}
