/// <summary>
/// A dialog with a title, a message, and OK and Cancel buttons, registered in the force-show mode.
/// Init replaces both buttons' click handlers on every call, so handlers from an earlier use do not
/// linger. A null title shows as empty text.
/// </summary>
public class AlertDialog : Dialog
{
    public UILabel title;
    public UILabel text;
    public UIButton okBtn;
    public UILabel okLabel;
    public UIButton cancelBtn;
    public UILabel cancelLabel;

    public override void InitDialogMode()
    {
        dialogModes.Add(MODE_TYPE_FORCE_SHOW);
    }

    // Each button runs its callback only (the callbacks hide the dialog); oneButton leaves only OK.
    public void Init(string title, string text, string okText, string cancelText, bool oneButton, EventDelegate.Callback onOk, EventDelegate.Callback onCancel)
    {
        this.title.text = title ?? string.Empty;
        this.text.text = text;
        okLabel.text = okText;
        cancelLabel.text = cancelText;
        EventDelegate.Set(okBtn.onClick, onOk);
        EventDelegate.Set(cancelBtn.onClick, onCancel);
        cancelBtn.gameObject.SetActive(!oneButton);
    }
}
