/*
 * Sub-dialog that shows a bird's ten body properties as text and places itself next to the info
 * button that opened it. Init fills the labels and then calls SetDialogPosition. That method maps
 * the button's position through the UI camera and the main camera, and chooses which arrow and
 * close button show depending on which side the button is on.
 */
using data;
using manager;
using UnityEngine;
using util;

public class PetInfoDialog : Dialog {
    /*****************************
     * ADDITIONAL
     *****************************/
    public UISprite bg;
    public UILabel tail;
    public UILabel tall;
    public UILabel longTxt;
    public UILabel mouth;
    public UILabel ears;
    public UILabel eyes;
    public UILabel nose;
    public UILabel curvytail;
    public UILabel hairy;
    public UILabel pattern;
    public UISprite rightArrow;
    public UISprite leftArrow;
    public UIButton leftClose;
    public UIButton rightClose;

    void Start() {

    }

    /// <summary>
    /// Registered as a sub-dialog mode, which the base Dialog class reads.
    /// </summary>
    public override void InitDialogMode() {
        dialogModes.Add(MODE_TYPE_SUB_DIALOG);
    }

    public override void Show() {
        base.Show();

        // gameScene is set again in SetDialogPosition, so Init does not depend on Show having run
        // first.
        gameScene = GameScene.instance;
    }

    public override void Hide() {
        base.Hide();
    }

    public void Init(ShopBirdData itmDataBird, UIButton infoBtn) {
        tail.text = itmDataBird.shopBirdDataProperties.Tail.ToString();
        tall.text = itmDataBird.shopBirdDataProperties.Tall.ToString();
        longTxt.text = itmDataBird.shopBirdDataProperties.Long.ToString();
        mouth.text = itmDataBird.shopBirdDataProperties.Mouth.ToString();
        ears.text = itmDataBird.shopBirdDataProperties.Ears.ToString();
        eyes.text = itmDataBird.shopBirdDataProperties.Eyes.ToString();
        nose.text = itmDataBird.shopBirdDataProperties.Nose.ToString();
        curvytail.text = itmDataBird.shopBirdDataProperties.Curvytail.ToString();
        hairy.text = itmDataBird.shopBirdDataProperties.Hairy.ToString();
        pattern.text = itmDataBird.shopBirdDataProperties.Pattern.ToString();

        SetDialogPosition(infoBtn);
    }

    /// <summary>
    /// The button's world position goes to screen space through the UI camera, is passed through
    /// Util.GetWorldPositionOnPlane, offset, and then mapped back through the main camera and the
    /// UI camera to place the dialog.
    /// </summary>
    public void SetDialogPosition(UIButton infoBtn) {
        gameScene = GameScene.instance;

        float X = infoBtn.gameObject.transform.position.x;
        float Y = infoBtn.gameObject.transform.position.y;
        float Z = infoBtn.gameObject.transform.position.z;
        Vector2 pos = InputController.GetInstance().uiCamera.WorldToScreenPoint(new Vector3(X, Y, Z));
        pos = Util.GetWorldPositionOnPlane(pos, 0);

			// A negative x puts the dialog to the right of the button, offset by 0.8 right and 0.8
			// down, with the left arrow and right close button. Otherwise it is shifted 6 to the
			// left with the mirrored pair.
			if (pos.x<0){
				pos = new Vector2(pos.x+0.8f, pos.y-0.8f);
				rightArrow.gameObject.SetActive (false);
				leftArrow.gameObject.SetActive (true);
			leftClose.gameObject.SetActive (false);
			rightClose.gameObject.SetActive (true);
			} else {
				pos = new Vector2(pos.x+-6, pos.y);
				rightArrow.gameObject.SetActive (true);
				leftArrow.gameObject.SetActive (false);
			leftClose.gameObject.SetActive (true);
			rightClose.gameObject.SetActive (false);
	}


        Vector2 screenPos = Camera.main.WorldToScreenPoint(pos);
        Vector2 worldPos = InputController.GetInstance().uiCamera.ScreenToWorldPoint(screenPos);
        // The dialog is moved through gameScene.petInfoDialog rather than this transform, so it
        // expects that field to refer to this dialog.
        gameScene.petInfoDialog.transform.position = worldPos;
    }

    void Update() {

    }
}
