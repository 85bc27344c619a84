using UnityEngine;

/// <summary>
/// A dog's coin earnings: they build up while collection runs and go to the player's balance when claimed.
/// Blocked while the dog is away breeding.
/// </summary>
public class CurrencyCollector : MonoBehaviour
{
    public float coinsPerMinute = 1f;
    public float collected;
    public bool blocked;

    void Update()
    {
        if (!blocked)
        {
            collected += coinsPerMinute * Time.deltaTime / 60f;
        }
    }

    public int Claim()
    {
        int coins = (int)collected;
        if (coins > 0)
        {
            collected -= coins;
            DataManager.GetInstanse().userData.coin += coins;
            GameScene.instance.SetCoins(DataManager.GetInstanse().userData.coin);
            GameScene.instance.callSyncCage();
        }
        return coins;
    }

    public void ClaimAndBlock()
    {
        Claim();
        blocked = true;
    }

    public void ClaimAndStart()
    {
        Claim();
        blocked = false;
    }
}
