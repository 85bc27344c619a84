/*
 * Parses one room level from a server map. Each number is read through ToString and Int32.Parse,
 * so it may arrive as text or as a number. The level's upgrade list is built in server order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CageLevelData
{
    public static readonly string TYPE_DIAMOND = "diamond";

    public int level;
    public int price;
    public List<CageUpgrade> cageUpgradeList = new List<CageUpgrade>();

    public CageLevelData(IDictionary map)
    {
        level = Int32.Parse(map["level"].ToString());
        price = Int32.Parse(map["price"].ToString());
        foreach (object upgrade in (IList)map["cageUpgradeList"])
        {
            cageUpgradeList.Add(new CageUpgrade((IDictionary)upgrade));
        }
    }
}
