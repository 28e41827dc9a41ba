/*
 * Odissey icon drawer with no behaviour beyond IconDrawerBase.
 */
using UnityEngine;


public class OdisseyIconDrawer : IconDrawerBase
{
    public OdisseyIconDrawer()
    {
    }
}
