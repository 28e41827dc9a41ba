/*
 * Odissey graphics drawer, adding only a StaticReels list to GraphicsDrawerBase.
 */
using System.Collections.Generic;
using UnityEngine;

public class OdisseyGraphicsDrawer : GraphicsDrawerBase
{
    public List<ReelDrawerBase> StaticReels;

    public OdisseyGraphicsDrawer()
    {
    }
}
