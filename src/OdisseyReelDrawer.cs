/*
 * Odissey reel drawer that spins exactly as ReelDrawerSpinType2 does.
 */
using UnityEngine;


public class OdisseyReelDrawer : ReelDrawerSpinType2
{
    public OdisseyReelDrawer()
    {
    }
}
