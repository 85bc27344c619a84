/*
 * Parses one room upgrade step from a server map. A missing key or a value that is not a whole
 * number makes the constructor throw, and priceCurrency is kept as text.
 */
using System;
using System.Collections;

public class CageUpgrade
{
    public int level;
    public int petCount;
    public int coinCap;
    public int userLevel;
    public int levelUpgradeCoin;
    public string priceCurrency;

    public CageUpgrade(IDictionary map)
    {
        level = Int32.Parse(map["level"].ToString());
        petCount = Int32.Parse(map["petCount"].ToString());
        coinCap = Int32.Parse(map["coinCap"].ToString());
        userLevel = Int32.Parse(map["userLevel"].ToString());
        levelUpgradeCoin = Int32.Parse(map["levelUpgradeCoin"].ToString());
        priceCurrency = map["priceCurrency"].ToString();
    }
}
