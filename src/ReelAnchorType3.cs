using UnityEngine;
/// <summary>
/// Anchor for rotation type 3 - reels, in which icons are falling down
/// </summary>
public class ReelAnchorType3 : ReelAnchorBase 
{
	public ReelDrawerSpinType3 ReelDrawer;

}
