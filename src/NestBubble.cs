using UnityEngine;

/// <summary>
/// Floating UI bubble over the breeding nest or basket. Its Show methods convert a 3D world
/// position to a 2D screen position and place the bubble there, but only while the game is in
/// interaction mode; in any other mode they hide it. Each one also turns on the matching inner
/// container for the breed-now or free-claim action. Button handlers open the breed tab or speed up
/// the basket through QuestsBreedManager's nest.
/// </summary>
public class NestBubble : MonoBehaviour {

    private GameScene scene;

    public UISprite BreedNowContainer;
    public UISprite FreeContainer;

    private Vector3 bubblePos;

    // Use this for initialization
    void Start()
    {
        scene = GameScene.instance;
    }

    // Update is called once per frame
    void Update () {
	
	}

    private void ShowBubble(Vector3 pos)
    {
        // Outside interaction mode the bubble hides instead of showing, so a caller of any Show
        // method may end up with the bubble hidden.
        if (manager.GameModeManager.instance.IsInteractionMode()) {
    
            gameObject.SetActive(true);
            bubblePos = util.Util.ConvertPositionFrom3DTo2D(pos);
            // Scale is reset to one each time the bubble is shown.
            transform.localScale = Vector3.one;
            setBubblePosition(bubblePos);
        } else {
            HideBubble();
        }
    }

    public void HideBubble()
    {
        gameObject.SetActive(false);
    }

    public void setBubblePosition(Vector3 pos)
    {
        gameObject.transform.position = pos;
    }

    public void ShowEmptyNest(Vector3 pos)
    {
        // With no nest present, canShowBubble stays false and the bubble hides.
        bool canShowBubble = false;
        if( manager.QuestsBreedManager.GetInstance().nest != null ){
            canShowBubble = manager.QuestsBreedManager.GetInstance().nest.canShowBubble;
        }
        if( canShowBubble ){
            ShowBubble(pos);
            BreedNowContainer.gameObject.SetActive(true);
        }else{
            HideBubble();
        }
    }

    public void ShowBreedDialog()
    {
        manager.DialogManager.GetInstance().ShowQuestsStoryDialog(false);
        GameScene.instance.questStoryDialog.CheckBreedTab();
        GameScene.instance.questStoryDialog.InitBreedTab();
    }

    // The basket bubble's free container: the young dog is claimed at once.
    public void ClaimBasket()
    {
        manager.QuestsBreedManager.GetInstance().nest.SpeedUpBusket();
    }

    public void ShowReadyNest(Vector3 pos)
    {
        ShowBubble(pos);
        // A ready nest shows the bubble without its breed-now container.
        BreedNowContainer.gameObject.SetActive(false);
    }

    public void ShowReadyBasket(Vector3 pos)
    {
        ShowBubble(pos);
        FreeContainer.gameObject.SetActive(true);
    }

    public void ShowFreeContainer(Vector3 pos)
    {
        ShowBubble(pos);
        FreeContainer.gameObject.SetActive(true);
    }






}
