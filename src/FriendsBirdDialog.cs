/*
 * A popup for one bird. Show fills the sex icon, happiness and hunger bars, background tint and
 * name from the birdController field, then places the dialog using the position of the birdAI
 * argument. Placement keeps the top of the background under Screen.height, then maps from the main
 * camera through viewport space into the UI camera.
 */
using UnityEngine;
using util;
using data;

public class FriendsBirdDialog : Dialog {

	public UILabel birdName;
	public UISprite birdSexSprite;

	private Color maleColor 	=  new Color32 (107, 218, 255, 255);
	private Color femaleColor 	=  new Color32 (255, 69, 173, 255);
	private Color teenColor 	= new Color32 (240,189,125,255);

	public static readonly string MALE_SPRITE   = "boy";
	public static readonly string FEMALE_SPRITE = "girl";

	public UISprite background;
	public UISprite leftArrow;
	public UISprite rightArrow;

	public UISlider happyProgressBar;
	public UISlider hungerProgressBar;
	
	public DogAI birdController;
	public Camera uiCamera;
	public UISprite bgOverSprite;

	private Vector3 screenPosition;
	
	public void Show(DogAI birdAI)
	{
		base.Show();
		gameScene = GameScene.instance;
		leftArrow.enabled = true;
		rightArrow.enabled = true;
		setSex (birdController);
		setHappyness (birdController.dogData.happy/birdController.dogData.maxValueHappy);
		setHunger (birdController.dogData.hunger/birdController.dogData.maxValue);
		setBackground (birdController.dogData);
		birdName.text = birdController.dogData.name;

		Vector2 birdPosition = new Vector2 (birdAI.transform.position.x, birdAI.transform.position.y);

		// This compares world y with screen pixel height. Example: Screen.height 768, background
		// height 200 and y 700 clamp y to 568.
		if (birdPosition.y + background.height > Screen.height) 
		{
			birdPosition = new Vector2 (birdPosition.x, Screen.height - background.height);
		}

		Vector2 viewportPoint = Camera.main.WorldToViewportPoint(birdPosition);
		Vector2 worldPoint = InputController.GetInstance().uiCamera.ViewportToWorldPoint(viewportPoint);
		gameScene.friendsBirdDialogScript.transform.position = worldPoint;
	}

	void Start () 
	{
	}
	
	void setSex(DogAI birdController)
	{
		if (birdController.dogData.gender == BirdData.male) 
		{
			birdSexSprite.spriteName = MALE_SPRITE;
		} 
		else 
		{
			birdSexSprite.spriteName = FEMALE_SPRITE;
		}
	}
	
	void setHappyness(float persent)
	{
		happyProgressBar.value = persent;
	}

	void setHunger(float persent)
	{
		hungerProgressBar.value = persent;
	}

	void setBackground(BirdData birdData)
	{
		// The teenage tint wins over gender; only non-teen birds get the male or female color.
		if (birdData.age == BirdData.teenage) 
		{
			bgOverSprite.color = teenColor;
		} 
		else if(birdData.gender == BirdData.male)
		{
			bgOverSprite.color = maleColor;
		} 
		else 
		{
			bgOverSprite.color = femaleColor;
		}
	}
	
}
