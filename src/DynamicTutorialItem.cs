using UnityEngine;
using manager;
using loader;

// One card of the paged tutorial (Resources "Prefabs/Dynamic Tutorial Item"): its text and picture, and the buttons that page
// TutorialDialogDynamic or close it.
public class DynamicTutorialItem : MonoBehaviour
{
    public UILabel text;
    public UITexture picture;
    public UIButton leftBtn;
    public UIButton rightBtn;
    public UIButton skipBtn;
    public UIButton finishBtn;

    public void InitTutorialItem(string text, string localPath, string imageUrl, int index)
    {
        name = "Card " + index;
        this.text.text = text;
        TutorialDialogDynamic dialog = GameScene.instance.tutorialDialogDynamic;
        EventDelegate.Add(leftBtn.onClick, dialog.MoveLeft);
        EventDelegate.Add(rightBtn.onClick, dialog.MoveRight);
        EventDelegate.Add(skipBtn.onClick, dialog.CloseDialog);
        EventDelegate.Add(finishBtn.onClick, dialog.CloseDialog);
        AssetManager.GetInstance().LoadImage(imageUrl, localPath, path => picture.mainTexture = DataLoader.getInstance().textures[path]);
    }
}
