/*
 * Reel drawer that uses ReelDrawerSpinType2 behaviour unchanged for this slot.
 */
using UnityEngine;

public class WestReelDrawer : ReelDrawerSpinType2
{

}
