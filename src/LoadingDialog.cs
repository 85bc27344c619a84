/*
 * Shows and hides the loading overlay by switching its object on and off. Hide clears onHide
 * before calling it, so each callback runs once.
 */
using System;
using UnityEngine;

public class LoadingDialog : MonoBehaviour
{
    public bool isOpen;
    public Action onHide;

    public void Show()
    {
        isOpen = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        isOpen = false;
        gameObject.SetActive(false);
        Action hidden = onHide;
        onHide = null;
        if (hidden != null)
        {
            hidden();
        }
    }
}
