/*
 * Anchor that links to its type 1 reel drawer.
 */
using UnityEngine;

public class ReelAnchorType1 : ReelAnchorBase 
{
	public ReelDrawerSpinType1 ReelDrawer;

}
