/*
 * Plays the start and stop roll clips on the reel anchor and hands control to its
 * ReelDrawerSpinType2. OnCompleteStartAnimation lets the drawer move. The stop coroutine waits for
 * the clip to end, then clears IsRotating and calls OnStopReel.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// In start and stop animation the reels are rolled
/// </summary>
public class ReelAnchorType2 : ReelAnchorBase 
{
	public ReelDrawerSpinType2 ReelDrawer;

	public void Play_Type2_StartRollAnimation()
	{
		// Stop comes before Play so the clip restarts from its beginning even if a roll is still
		// playing.
		gameObject.GetComponent<Animation>().Stop();
		gameObject.GetComponent<Animation>().Play("Type2_StartRoll");
	}

	public IEnumerator Play_Type2_StopRollAnimation()
	{
		gameObject.GetComponent<Animation>().Stop();
		gameObject.GetComponent<Animation>().Play("Type2_StopRoll");
		yield return StartCoroutine(WaitForAnimation(gameObject.GetComponent<Animation>()));
		OnCompleteStopAnimation();
	}

	public void OnCompleteStartAnimation()
	{
		ReelDrawer.CanRotate = true;
		ReelDrawer.IsRotating = true;
	}

	public void OnCompleteStopAnimation()
	{
		Debug.Log("On complete stop animation called " + ReelDrawer.Number.ToString());
		ReelDrawer.IsRotating = false;
		ReelDrawer.OnStopReel();
	}

	void Update () 
	{

	}

	private IEnumerator WaitForAnimation ( Animation animation  )
	{
		do
		{
			// Yields at least one frame before checking isPlaying, so the clip that was just
			// started is sampled after it has begun.
			yield return null;
		} while ( animation.isPlaying );
	}
}
