/*
 * Decides when each dialog may appear, and wraps GameScene's loading and alert dialogs.
 * openDialogs holds the dialogs allowed to show, in the order they were allowed, and dialogQueue
 * holds those waiting. RequestShow answers whether a dialog may show now and queues it if not.
 * DialogHidden shows the queue's first dialog once an open dialog closes and no main dialog is
 * left. A main dialog is any dialog without the sub-dialog mode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace manager
{
    public partial class DialogManager
    {
        private static DialogManager instance;

        /// <summary>
        /// The last entry counts as the topmost dialog for CloseOnEscape.
        /// </summary>
        private List<Dialog> openDialogs = new List<Dialog>();
        private List<Dialog> dialogQueue = new List<Dialog>();
        /// <summary>
        /// Frame of the last escape close; -1 matches no frame.
        /// </summary>
        private int escapeFrame = -1;

        private DialogManager() { }

        public static DialogManager GetInstance()
        {
            if (instance == null)
            {
                instance = new DialogManager();
            }
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
        }

        public void ShowLoadingScreen()
        {
            GameScene.instance.loadingDialog.Show();
        }

        public void HideLoadingScreen()
        {
            GameScene.instance.loadingDialog.Hide();
        }

        public void ShowLoadingBlackScreen()
        {
            GameScene.instance.loadingBlackDialog.Show();
        }

        public void HideLoadingBlackScreen()
        {
            GameScene.instance.loadingBlackDialog.Hide();
        }

        // A question with OK and Cancel (the last two arguments are null and false in every call and change nothing)
        public void ShowAlertDialog(string title, string text, string okText, string cancelText, bool oneButton,
            EventDelegate.Callback onOk, EventDelegate.Callback onCancel, object unused = null, bool unusedFlag = false)
        {
            GameScene.instance.alertDialogScript.Init(title, text, okText, cancelText, oneButton, onOk, onCancel);
            GameScene.instance.alertDialogScript.Show();
        }

        public void HideAlertDialog()
        {
            GameScene.instance.alertDialogScript.Hide();
        }

        public bool RequestShow(Dialog dialog)
        {
            if (openDialogs.Contains(dialog))
            {
                return true;
            }
            // Sub dialogs and force-show dialogs open over a main dialog; other dialogs open only
            // when no main dialog is open. A dialog shown from the queue is taken out of it here.
            if (!IsMainDialogOpen() || dialog.HasDialogMode(Dialog.MODE_TYPE_SUB_DIALOG) || dialog.HasDialogMode(Dialog.MODE_TYPE_FORCE_SHOW))
            {
                dialogQueue.Remove(dialog);
                openDialogs.Add(dialog);
                return true;
            }
            if (!dialogQueue.Contains(dialog))
            {
                // A QUEUE_LAST dialog waits behind the others, and any other mode goes first. For
                // example, queue [A] plus B without QUEUE_LAST gives [B, A].
                if (dialog.HasDialogMode(Dialog.MODE_TYPE_QUEUE_LAST))
                {
                    dialogQueue.Add(dialog);
                }
                else
                {
                    dialogQueue.Insert(0, dialog);
                }
            }
            return false;
        }

        public void DialogHidden(Dialog dialog)
        {
            dialogQueue.Remove(dialog);
            // Only closing an open dialog starts the next one; a queued dialog that is hidden just
            // leaves the queue.
            if (openDialogs.Remove(dialog) && !IsMainDialogOpen() && dialogQueue.Count > 0)
            {
                Dialog next = dialogQueue[0];
                dialogQueue.RemoveAt(0);
                next.Show();
            }
        }

        public bool IsMainDialogOpen()
        {
            foreach (Dialog dialog in openDialogs)
            {
                if (!dialog.HasDialogMode(Dialog.MODE_TYPE_SUB_DIALOG))
                {
                    return true;
                }
            }
            return false;
        }

        public bool CloseOnEscape(Dialog dialog)
        {
            // Only the topmost open dialog may close, and only one per frame, so a single escape
            // press closes one dialog even if several dialogs check it in that frame.
            if (escapeFrame == Time.frameCount || openDialogs.Count == 0 || openDialogs[openDialogs.Count - 1] != dialog)
            {
                return false;
            }
            escapeFrame = Time.frameCount;
            return true;
        }
    }
}
