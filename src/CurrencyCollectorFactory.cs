/*
 * Each frame, sums the whole coins held by the current room's dog collectors into budgetPerCage
 * under that room's index, and gives every collector the room level's rate, reloaded when the
 * current room changes. Collect claims every collector and empties the map; CageCell reads the map
 * to show its collect button.
 */
using System.Collections.Generic;
using UnityEngine;
using data;
using util;

// The room's coin income: each dog's CurrencyCollector earns the room level's coinCap coins a minute; budgetPerCage holds
// the whole coins waiting, by room index (the current room's dogs are the ones earning, in the player's own view only).
public class CurrencyCollectorFactory : MonoBehaviour
{
    public static CurrencyCollectorFactory instance;

    public IDictionary<int, int> budgetPerCage = new Dictionary<int, int>();
    private float coinsPerMinute;
    private CageData cage;

    void Awake()
    {
        instance = this;
    }

    public void InitCageLevelData()
    {
        cage = DataManager.GetInstanse().GetUserCurCage();
        coinsPerMinute = DataManager.GetInstanse().GetCageUpgradeData(cage.level, cage.cageId).coinCap;
    }

    void Update()
    {
        // Cleared every frame, so only the current room can have an entry, and only while it holds
        // whole coins.
        budgetPerCage.Clear();
        if (!DataManager.GetInstanse().cageInited)
        {
            return;
        }
        // A reference check: a new CageData object in the current slot reloads the rate.
        if (cage != DataManager.GetInstanse().GetUserCurCage())
        {
            InitCageLevelData();
        }
        int coins = 0;
        foreach (CurrencyCollector collector in Collectors())
        {
            collector.coinsPerMinute = coinsPerMinute;
            // Each collector's share is truncated on its own, so two dogs holding 0.6 coins each
            // count as 0, not 1.
            coins += (int)collector.collected;
        }
        if (coins > 0)
        {
            budgetPerCage[cage.index] = coins;
        }
    }

    public void Collect()
    {
        foreach (CurrencyCollector collector in Collectors())
        {
            collector.Claim();
        }
        budgetPerCage.Clear();
    }

    private List<CurrencyCollector> Collectors()
    {
        List<CurrencyCollector> collectors = new List<CurrencyCollector>();
        // Outside the home view the list is empty, so Update stores nothing and Collect claims
        // nothing.
        if (Global.currentViewMode != Global.ViewMode.HOME)
        {
            return collectors;
        }
        foreach (GameObject dog in DataManager.GetInstanse().birdObjects)
        {
            CurrencyCollector collector = dog.GetComponent<CurrencyCollector>();
            if (collector != null)
            {
                collectors.Add(collector);
            }
        }
        return collectors;
    }
}
