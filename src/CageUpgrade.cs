using System;
using System.Collections;

public class CageUpgrade
{
    public int level;
    public int petCount;

    public CageUpgrade(IDictionary map)
    {
        level = Int32.Parse(map["level"].ToString());
        petCount = Int32.Parse(map["petCount"].ToString());
    }
}
