/*
 * A tabbed friends dialog. Each TabSelected method hides the friend and gift popups, hides
 * currentTab, shows its own panel and records it as currentTab. A per-tab opened flag makes the
 * first selection do one-time setup, such as finding the panel and loading data, while later
 * selections only refresh. Start sets the static instance and opens the profile tab. Update shows
 * or hides the request badge every frame. Show sets tab texts and the gift count, and Hide closes
 * popups and clears the friends tab's info flags.
 */
using data;
using manager;
using util;
using UnityEngine;

public class FriendsDialog : Dialog 
{
	public Camera uiCamera;

	//tabs toggle color
	public Color selectedTabColor;
	public Color defaultTabColor;
	
	public UIToggle friendsToggle;
	public UIToggle communityToggle;
	public UIToggle profileToggle;
	public UIToggle giftToggle;
	public UIToggle requestToggle;

	//tabs
	public ProfileTab profileTabScript;
	public FriendsTab friendsTabScript;
	public CommunityTab communityTabScript;
	public RequestPanelScript requestPanelScript;
	public GiftPanelScript giftPanelScript;

	public UIButton closeBtn;

	public UILabel profTabLabel;
	public UILabel frTabLabel;
	public UILabel comTabLabel;
	public UILabel requestTabLabel;

	private UILabel currentLabel;

	//tabs panel
	private GameObject profileTab;
	private GameObject giftTab;
	public GameObject  friendsTab;
	private GameObject communityTab;
	public GameObject requestTab;
	public GameObject currentTab;

	//tabs background
	public UISprite blackPixel;
	public UISprite friendToggleBg;
	public UISprite friendToggleCheckedBg;
	public UISprite communityToggleBg;
	public UISprite communityToggleCheckedBg;
	public UISprite requestToggleBg;
	public UISprite requestToggleCheckedBg;

	/// <summary>
	/// Flags are cleared by other tabs: friends clears request and community, request clears
	/// community, and community clears request. A cleared tab reruns its first-time setup on its
	/// next selection.
	/// </summary>
	private bool friendsTabOpened;
	private bool communityTabOpened;
	private bool requestTabOpened;
	private bool profileTabOpened;
	private bool giftTabOpened;

	/// <summary>
	/// Set in Start; null before the dialog's first Start.
	/// </summary>
	public static FriendsDialog instance;

	private Color purpleColor 	= 	new Color32 (189,140,191,255);
	private Color coralColor 	=  	new Color32 (122,204,200,255);
	private Color greenColor 	=  	new Color32 (142,209,84,255);

	public UILabel friendsTabText;
	public UILabel communityTabText;
	public UILabel requestTabText;

	public UISprite giftCountContainer;
	public UILabel giftCount;

	public UISprite requestNotification;	
	public UILabel requestNotificationSign;

	public enum FriendMode
	{
		profile,
		friends,
		community,
		request,
		gift

	};

	public FriendMode CurrentMode {get; set;}

	public void ShowRequestNotificationSign()
	{
		// Update calls this every frame; the badge punches only when it turns on.
		if (requestNotification.gameObject.activeSelf)
		{
			return;
		}
		requestNotification.gameObject.SetActive(true);
        Util.PunchScaleGO(requestNotificationSign.gameObject);
	}

	public void HideRequestNotificationSign()
	{
		requestNotification.gameObject.SetActive(false);
	}

	public override void InitDialogMode ()
	{
		dialogModes.Add (MODE_TYPE_QUEUE_LAST);
	}

	public void ShowGiftCountContainer()
	{
		giftCountContainer.gameObject.SetActive(true);
	}

	public void HideGiftCountContainer()
	{
		giftCountContainer.gameObject.SetActive(false);
	}

	void Start () 
	{
		gameScene = GameScene.instance;
		
		EventDelegate.Add(closeBtn.onClick, Hide);

		// Assigned before ProfileTabSelected, which assigns it again on its first branch.
		profileTab = profileTabScript.gameObject;
		instance = this;
		// currentTab is public and may already hold an object, so the first branch hides it if it
		// is set.
		ProfileTabSelected ();
	}
	
	void Update () 
	{
		if(FriendsManager.GetInstance().receivedRequestsList.Count > 0 )
		{
			GameScene.instance.friendsDialogScript.ShowRequestNotificationSign();
		}
		else
		{
			GameScene.instance.friendsDialogScript.HideRequestNotificationSign();
		}
	}
	
	public override void Show()
	{
		base.Show ();

		friendsTabText.text = StringsConstants.FRIENDS;
		communityTabText.text = StringsConstants.COMMUNITY;
		requestTabText.text = StringsConstants.REQUEST;
		requestNotificationSign.text = StringsConstants.EXCLAMATION_SIGN;

		InitGiftsNotification();
	}
	
	public override void Hide()
	{
		base.Hide();
		DialogManager.GetInstance().HideFriendPopupDialog();
		DialogManager.GetInstance().HideGiftPopupDialog();
		friendsTabScript.isInfoOpened = false;
		friendsTabScript.isGiftInfoOpened = false;
	}
	
	public void ResetToggleButtons()
	{
		// optionCanBeNone lets each toggle be set to false; ResetToggleButtons is called only from
		// ProfileTabSelected.
		giftToggle.optionCanBeNone = true;
		giftToggle.value = false;

		profileToggle.optionCanBeNone = true;
		profileToggle.value = false;
		
		friendsToggle.optionCanBeNone = true;
		friendsToggle.value = false;
		
		requestToggle.optionCanBeNone = true;
		requestToggle.value = false;
		
		communityToggle.optionCanBeNone = true;
		communityToggle.value = false;
	}
	
	public void ProfileTabSelected()
	{
		ResetToggleButtons();
		DialogManager.GetInstance().HideFriendPopupDialog();
		DialogManager.GetInstance().HideGiftPopupDialog();

		if (!profileTabOpened)
		{
			profileTabOpened = true;
			profileToggle.value = true;
			
			profileTab = profileTabScript.gameObject;
			profileTab.SetActive(true);
			
			if (currentTab != null)
			{
				currentTab.SetActive(false);
			}
			
			currentTab = profileTab;
			CurrentMode = FriendMode.profile;
		}
		else
		{
			profileTabScript.UpdateProfile();
			profileToggle.value = true;
			// The else branch needs currentTab to be set already; the first opening of any tab
			// does that.
			currentTab.SetActive(false);
			profileTab.SetActive(true);
			currentTab = profileTab;
		}
	}
	
	public void GiftTabSelected()
	{
		
		// The gift panel is cleared and rebuilt from giftsList on every selection, before the
		// opened check.
		giftPanelScript.ClearView();
		giftPanelScript.InitGiftDialog(DataManager.GetInstanse().userData.giftsList);
		
		DialogManager.GetInstance().HideFriendPopupDialog();
		DialogManager.GetInstance().HideGiftPopupDialog();
		
		
		if (!giftTabOpened)
		{
			giftTabOpened = true;
			giftToggle.value = true;
			
			giftTab = giftPanelScript.gameObject;
			giftTab.SetActive(true);
			
			if (currentTab != null)
			{
				currentTab.SetActive(false);
			}
			
			currentTab = giftTab;
			CurrentMode = FriendMode.gift;
		}
		else
		{
			InitGiftsNotification();
			giftToggle.value = true;
			currentTab.SetActive(false);
			giftTab.SetActive(true);
			currentTab = giftTab;
			// On later visits the badge is refreshed and the grid is laid out and scrolled back to
			// its start.
			giftPanelScript.RepositionGrid();
			giftPanelScript.ResetGridPosition();
		}


	}
	
	public void RequestTabSelected()
	{
		DialogManager.GetInstance().HideFriendPopupDialog();
		DialogManager.GetInstance().HideGiftPopupDialog();
		
		// The friends tab's remove buttons are hidden before leaving that tab.
		if(friendsTabScript.removeBtnsVisible)
		{
			friendsTabScript.HideRemoveBtns();
		}
		
		if (!requestTabOpened)
		{
			requestTabOpened = true;
			requestToggle.value = true;
			
			requestTab = requestPanelScript.gameObject;
			requestTab.SetActive(true);
			
			if (currentTab != null)
			{
				currentTab.SetActive(false);
			}
			
			currentTab = requestTab;
			CurrentMode = FriendMode.request;
			//init requasts
			requestPanelScript.InitRequestView(FriendsManager.GetInstance().allRequestsList);
		}
		else
		{
			requestToggle.value = true;
			communityTabOpened = false;
			currentTab.SetActive(false);
			requestTab.SetActive(true);
			currentTab = requestTab;
		}
	}
	
	public void FriendTabSelected()
	{

		DialogManager.GetInstance().HideFriendPopupDialog();
		DialogManager.GetInstance().HideGiftPopupDialog();
		
		if(friendsTabScript.removeBtnsVisible)
		{
			friendsTabScript.HideRemoveBtns();
		}
		
		if (!friendsTabOpened)
		{
			friendsTabOpened = true;
			friendsToggle.value = true;
			
			friendsTab = friendsTabScript.gameObject;
			friendsTab.SetActive(true);
			currentLabel = frTabLabel;
			
			if (currentTab != null)
			{
				currentTab.SetActive(false);
			}

			currentTab = friendsTab;
			CurrentMode = FriendMode.friends;

			// First opening asks FacebookManager for friends and builds the view from the stored
			// friends list.
			FacebookManager.GetInstance().GetFBFriends();
			friendsTabScript.InitFriendView(DataManager.GetInstanse().userData.friendsDataList);
			friendsTabScript.EnableTouches();
		}
		else
		{
			// Later visits refresh visited friends and the view instead of rebuilding them.
			friendsTabScript.InitVisitedFriends();

			friendsToggle.value = true;
			requestTabOpened = false;
			communityTabOpened = false;
			currentLabel = frTabLabel;
			currentTab.SetActive(false);
			friendsTab.SetActive(true);
			currentTab = friendsTab;
			friendsTabScript.UpdateView();
			
			friendsTabScript.EnableTouches();
		}
	}
	
	public void CommunityTabSelected(string friendName = null)
	{		
		DialogManager.GetInstance().HideFriendPopupDialog();
		DialogManager.GetInstance().HideGiftPopupDialog();
		friendsTabScript.isInfoOpened = false;
		friendsTabScript.isGiftInfoOpened = false;

		// friendName reaches InitCommunityView only when the tab is being set up; if it is already
		// open, the argument has no effect.
		if (!communityTabOpened)
		{
			communityTabOpened = true;
			
			communityTab = communityTabScript.gameObject;
			communityTabScript.InitCommunityView(friendName);
		}
		
		// Reselecting community hides and then shows the same object, so it ends up active.
		if (currentTab != null)
		{
			currentTab.SetActive(false);
		}
		
		communityToggle.value = true;
		requestTabOpened = false;
		currentLabel = comTabLabel;
		communityTab.SetActive(true);
		currentTab = communityTab;
		
		CurrentMode = FriendMode.community;
	}
	
	public void InitGiftsNotification()
	{
		
		int giftCnt = DataManager.GetInstanse().userData.giftsList.Count;
		
		// The badge shows the number of gifts; for zero gifts it is hidden.
		if (giftCnt > 0)
		{
			ShowGiftCountContainer();
			giftCount.text = giftCnt.ToString();
		}
		else
		{
			HideGiftCountContainer();
		}
	}
}
