/*
 * Adds nothing to WinGlow; NFL drawers look up their glows by this type.
 */
using UnityEngine;

public class NFLWinGlow : WinGlow
{
    public NFLWinGlow()
    {
    }
}
