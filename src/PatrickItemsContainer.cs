/*
 * Groups the objects of one clover panel slot.
 */
using UnityEngine;

public class PatrickItemsContainer : MonoBehaviour
{
	public AnimationDrawer Clover;
	public GameObject CloverGray;
	public AnimationDrawer Cauldron;
	public ParticleSystem Glow;

	public void Start()
	{
		// The clover starts at framerate zero; PatrickGoldCloverPanel sets it to 24 just before
		// calling Play.
		Clover.framerate = 0;
	}
}
