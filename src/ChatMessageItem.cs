/*
 * Draws one chat row: the sender, their role, how long ago they posted and a message whose text
 * and colour depend on its type, and sets the row's height to fit. Two static fields remember the
 * visit and add-friend buttons last shown, so opening one row hides the buttons of the row opened
 * before. Adding a friend sends a request, and the reply is handled on the main thread through
 * GameScene, where the friends list and dialogs are updated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using DataParser;
using manager;
using util;
using data;


public class ChatMessageItem : MonoBehaviour {

	public UILabel name;
	public UILabel message;
	public UILabel grade;
	public UILabel time;
	public UISprite bg;
	public UIButton visitButton;
	public UIButton addFriendBtn;
	public BoxCollider boxCollider;
	public Color messageColor;
	public Color greenColor;
	public Color redColor;
	private int additionalHeight = -20;
	private int messageAdditionalHeight = 50;
	private ChatItemData chatItemData;

	private Vector2 namePosition = new Vector2();
	private float borderHeight;
	/// <summary>
	/// Shared by every row, so that only one row at a time shows its visit and add-friend buttons.
	/// </summary>
	private static UIButton currentButton;
	private static UIButton currentFriendButton;
	private FriendData friendData;
	private GameScene gameScene;
	public ChatMessageItem(ChatItemData chatItemData) {
		this.chatItemData = chatItemData;
	}

	public void InitRowHeight() {
		// The gap between the top of the background and the top of the name. With a background
		// height of 100, a name y of 30 and a name height of 20, it is 50 - 30 - 10 = 10.
		borderHeight = bg.height / 2 - name.transform.localPosition.y-name.height/2;

		// Continuing the example, a message height of 40 gives 20 + 40 + 30 = 90: the gap above
		// the name, between name and message, and below the message.
		bg.height =  name.height +
			message.height+(int)( 3 * borderHeight);
		namePosition.x = bg.width;
		namePosition.y = bg.height;
		// The collider is sized to the whole new background, so taps hit anywhere on the row.
		boxCollider.size = namePosition;
		namePosition.x = name.transform.localPosition.x;
		// The name is moved to keep the same top gap: 45 - 10 - 10 = 25.
		namePosition.y = bg.height / 2 - borderHeight - name.height / 2;
		name.transform.localPosition = namePosition;
	}
		
	public ChatItemData getChatItemData() {
		return chatItemData;
	}
	public void setChatItemData(ChatItemData chatItemData) {
		this.chatItemData = chatItemData;
	}
	public void drawMessage () {
		gameScene = GameScene.instance;
		name.text = chatItemData.userName;

		// The role on the data item is replaced with its display string, so the label shows that
		// text.
		if (chatItemData.role.Equals(ClanMemberData.ROLE_CO_OWNER)) {
			chatItemData.role = StringsConstants.CO_OWNER;	
		}
		grade.text = chatItemData.role;

		// The timestamp is parsed as a double and truncated; a timestamp at or after the server
		// time shows "just now".
		long timeSecondsCount = DataManager.GetInstanse().userData.serverTime -
			(long)double.Parse(chatItemData.timestamp);

		if (timeSecondsCount <= 0) {
			time.text = StringsConstants.JUST_NOW;
		} else {
			time.text = Util.convertTimeInSecondsToString(
				timeSecondsCount) + " " + StringsConstants.AGO;
		}


		if (chatItemData.messageType.Equals(ChatItemData.TYPE_MESSAGE)) {
			message.color = messageColor;
			message.text = chatItemData.message;
		} else if (chatItemData.messageType
			.Equals(ChatItemData.TYPE_PROMOTE)) {
			message.color = greenColor;
			message.text = string.Format (StringsConstants.WAS_PROMOTED_BY, chatItemData.targetName);
		} else if (chatItemData.messageType.Equals(ChatItemData.TYPE_DEMOTE)) {
			message.color = redColor;
			message.text = string.Format(StringsConstants.WAS_DEMOTED_BY, chatItemData.targetName);
		} else if (chatItemData.messageType.Equals(ChatItemData.TYPE_KICK)) {
			message.color = redColor;
			message.text = string.Format(StringsConstants.WAS_KICKED_OUY_BY, chatItemData.targetName);
		} else if (chatItemData.messageType.Equals(ChatItemData.TYPE_BAN)) {
			message.color = redColor;
			message.text = string.Format(StringsConstants.WAS_BANNED_BY, chatItemData.targetName);
		} else if (chatItemData.messageType.Equals(ChatItemData.TYPE_DONATE_MONEY)) {
			message.color = greenColor;
			message.text = string.Format(StringsConstants.HAS_DONATED_CONS, chatItemData.userName);
		} else {
			message.color = messageColor;
			message.text = string.Empty;
		}

		EventDelegate.Add(addFriendBtn.onClick, AddUser);
	}



	public void InitListener() {
		HideAddFriendButton();
		// For another user's row, a second tap on a row whose visit button is already shown hides
		// it and stops there.
		if (!chatItemData.userId.Equals(DataManager.GetInstanse().userData.id)) {
			if(visitButton.gameObject.activeSelf) {
				visitButton.gameObject.SetActive(false);
				return;
			}
			// The previous row's visit button is hidden before this row's buttons become the
			// shared ones.
			HideVisitButton();
			visitButton.gameObject.SetActive(true);
			currentButton = visitButton;
			currentFriendButton = addFriendBtn;
		} else {
			HideVisitButton();
		}

		HideAddFriendButton();
		InitFriendButton();
	}

	/// <summary>
	/// The button is hidden when the user is already a friend, and shown for any other user,
	/// even with an empty friends list.
	/// </summary>
	public void InitFriendButton() {
		int neighborCount = DataManager.GetInstanse().userData.friendsDataList.Count;
		for (int i = 0; i < neighborCount; i++) {
			if (DataManager.GetInstanse().userData.friendsDataList[i].Id.Equals(chatItemData.userId)) {
				addFriendBtn.gameObject.SetActive(false);
				HideAddFriendButton();
				return;
			}
		}
		if (!chatItemData.userId.Equals(DataManager.GetInstanse().userData.id)) {
			addFriendBtn.gameObject.SetActive(true);
		}
	}

	public void AddUser() {
		// The friends count minus one is compared with the limit: with a limit of 50, a list of 51
		// is refused and a list of 50 may still add.
		if ((DataManager.GetInstanse().userData.friendsDataList.Count - 1) >= DataManager.GetInstanse().userData.configData.friendsLimit) {
			Util.ShowToastMassage(string.Format(StringsConstants.friendsLimit), Color.white, UtilConstants.TOAST_TIME);
		} else {
			DialogManager.GetInstance().ShowLoadingScreen();
			HttpClientManager.RequestObject request =
				new HttpClientManager.RequestObject ();
			request.onSuccess += new HttpClientManager.RequestOnSuccess(AddUserSuccess);
			HttpClientManager.getInstance().AddNeighbor(
				chatItemData.userId, request);
		}
	}

	public void AddUserSuccess(object jsonObject) {
		// The request reply is moved to the main thread before any UI is touched.
		gameScene.RunOnMainThread(() => AddUserFromChat (jsonObject));
	}

	public void AddUserFromChat(object jsonObject) {
		IDictionary jsonData = (IDictionary)jsonObject;
		// The reply must be a dictionary holding a "neighbor" dictionary, or the casts fail.
		IDictionary neighborNode = (IDictionary)jsonData ["neighbor"];
		friendData = new FriendData (neighborNode);
		gameScene.friendsDialogScript.friendsTabScript.AddFriend (friendData);
		GoalManager.getInstance().HandleGoal(25);

		DialogManager.GetInstance().HideLoadingScreen();
		gameScene.friendsDialogScript.communityTabScript.EnableTouches();
		gameScene.chatScript.Close();
		InputController.GetInstance().EnableUITouches();
	}

	public void Visit() {
		currentButton.gameObject.SetActive(false);
		HttpClientManager.getInstance().cageOwnerId =
			chatItemData.userId;
		FriendData friend = new FriendData();
		friend.FirstName = chatItemData.userName;
		friend.Id = chatItemData.userId;
		// The FriendData is built here with only a name and an id, and the cage is chosen from its
		// Cages list when that list is set.
		if (friend.Cages == null) {
			GameScene.instance.setCage (friend, null);
		} else {
			GameScene.instance.setCage (friend, friend.Cages [0].userCageId);
		}
		try {
			if (!friend.Id.Equals(DataManager.GetInstanse().userData.id)) {
			}
		} catch (Exception ex) {
			Debug.Log(ex.Message);
			Debug.Log(ex.StackTrace);
			throw ex;
		}
	}

	public void HideVisitButton() {
		if (currentButton != null) {
			currentButton.gameObject.SetActive(false);
		}
	}

	public void HideAddFriendButton() {
		if (currentFriendButton != null) {
			currentFriendButton.gameObject.SetActive(false);
		}
	}
}
