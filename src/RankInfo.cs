/*
 * Holds a ranking entry pairing a name with its coin count.
 */
using UnityEngine;

public class RankInfo
{
    public string name;
    public int coin;
    public RankInfo(string name,int coin)
    {
        this.name = name;
        this.coin = coin;
    }
}
