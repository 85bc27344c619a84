/*
 * A sub-dialog whose Init fills one label with a fixed info text; Show only calls the base Dialog.
 */
using UnityEngine;
using manager;
using util;

public class FriendInfoDialog : Dialog 
{
	public UILabel infoText;

	void Start () 
	{
	}

	public void Show()
	{
		base.Show();
	}

	public void Init()
	{
		infoText.text = StringsConstants.FRIENDINFO_TEXT;
	}

	public override void InitDialogMode ()
	{
		dialogModes.Add (MODE_TYPE_SUB_DIALOG);
	}

	void Update ()
	{

	}


}
