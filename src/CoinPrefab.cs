using UnityEngine;
using util;

// A coin or diamond icon that flies to its HUD counter (Util.AnimateMoney); on landing it ends the "+N" toast, whose
// OnActionCompleted refreshes the HUD, and may pulse the counter.
public class CoinPrefab : MonoBehaviour
{
    public enum Type { Coin, Diamond }

    public static readonly string PREFAB = "Prefabs/CoinPrefab";
    public static readonly float FLY_TIME = 0.8f;

    public UISprite icon;

    private ToastLabel toast;
    private UILabel counter;
    private bool punch;

    public void Fly(Type type, ToastLabel toast, bool punch)
    {
        this.toast = toast;
        this.punch = punch;
        icon.spriteName = type == Type.Coin ? "coin" : "feather";
        counter = type == Type.Coin ? GameScene.instance.coinsLabel : GameScene.instance.feathersLabel;
        iTween.MoveTo(gameObject, iTween.Hash("position", counter.transform.position, "time", FLY_TIME, "oncomplete", "OnLanded"));
    }

    void OnLanded()
    {
        if (toast != null)
            toast.OnActionCompleted();
        if (punch)
            Util.PunchScaleGO(counter.gameObject);
        Destroy(gameObject);
    }
}
