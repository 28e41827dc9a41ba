/*
 * Zombie reels use the type 1 scrolling spin behavior unchanged.
 */
using UnityEngine;

public class ZombieReelDrawer : ReelDrawerSpinType1 
{
}
