/*
 * Finds each Miami reel that is not yet locked and for which GetLockIconPosition with argument 13
 * returns a row other than -1. StartEvent records one entry per found reel in parallel lists,
 * fades in the reel's cut background and shows its GungsterLock at that row. NextFrame moves every
 * lock to row index 2 over one second. At the end each lock snaps to its target, plays its
 * animation and has its reel marked locked.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


public class MiamiGungsterLockEvent : GameEvent
{
	public const float MoveTime = 1f;
	public readonly MiamiGraphicsDrawer MiamiGraphicsDrawer;

	public List<int> Reels;
	public List<int> PositionsIndexes;

	public List<Vector3> StartPositions;
	public List<Vector3> TargetPositions;

	/// <summary>
	/// Local y for each row index, 3 units apart; index 2 (-0.67) is the shared target.
	/// </summary>
	public List<float> GungsterYPositions = new List<float> { -6.67f, -3.67f, -0.67f, 2.33f, 5.33f, 8.33f };

	/// <summary>
	/// Accumulates frame time starting from 0; StartEvent does not reset it.
	/// </summary>
	public float MoveTimer;

	public MiamiGungsterLockEvent()
	{
		MiamiGraphicsDrawer = (MiamiGraphicsDrawer)GraphicsDrawerBase.Instance;
	}

	public override void StartEvent()
	{
		OnStart();

		Reels = new List<int>();
		PositionsIndexes = new List<int>();

		StartPositions = new List<Vector3>();
		TargetPositions = new List<Vector3>();

		int lockIconFoundedOnReels = 0;
		foreach (ReelDrawerBase reelDrawer in MiamiGraphicsDrawer.ReelDrawers)
		{
			MiamiReelDrawer mreel = reelDrawer as MiamiReelDrawer;
			if (mreel != null && !mreel.IsReelLocked)
			{
				int positionIndex = mreel.GetLockIconPosition(mreel.RailIndexes, 13);
				if (positionIndex != -1)
				{
					Reels.Add(mreel.Number);
					PositionsIndexes.Add(positionIndex);
					lockIconFoundedOnReels++;
				}
			}
		}

		// With no lock icon found, IsActive is false, so NextFrame skips its loop and calls
		// OnFinish on its first frame.
		if (lockIconFoundedOnReels > 0)
		{
			IsActive = true;
            
			for (int i = 0; i < Reels.Count; i++)
			{
				foreach (var icon in MiamiGraphicsDrawer.ReelDrawers[Reels[i]].IconDrawers)
				{
					var mreel = MiamiGraphicsDrawer.ReelDrawers[Reels[i]] as MiamiReelDrawer;
					
					if (mreel != null)
					{
						mreel.CutBG.gameObject.SetActive(true);
						// DOFade tweens the background's alpha to 1 over MoveTime, so the fade
						// ends together with the slide.
						mreel.CutBG.DOFade(1f, MoveTime);
					}
				}

				var miamiReelDrawer = MiamiGraphicsDrawer.ReelDrawers[Reels[i]] as MiamiReelDrawer;
				if (miamiReelDrawer != null)
				{
					Vector3 position = miamiReelDrawer.GungsterLock.gameObject.transform.localPosition;
					// Example: a lock found at row index 0 starts at y -6.67 and moves up to
					// -0.67.
					position.y = GungsterYPositions[PositionsIndexes[i]];
					miamiReelDrawer.GungsterLock.gameObject.transform.localPosition = position;
					
					miamiReelDrawer.GungsterLock.gameObject.SetActive(true);

					StartPositions.Add(position);

					position.y = GungsterYPositions[2];

					TargetPositions.Add(position);
				}
			}
		}
		else
		{
			IsActive = false;
		}
	}

	public override IEnumerable NextFrame()
	{
		while (IsActive)
		{
			MoveTimer += Time.deltaTime;

			for (int i = 0; i < Reels.Count; i++)
			{
				var mreel = MiamiGraphicsDrawer.ReelDrawers[Reels[i]] as MiamiReelDrawer;

				if (mreel != null)
				{
					Vector3 newPos = TargetPositions[i];
					// Lerp clamps t to 1. At MoveTimer 0.5 the row-0 example is at y -3.67.
					Vector3 pos = new Vector3(newPos.x, Mathf.Lerp(StartPositions[i].y, TargetPositions[i].y, MoveTimer / MoveTime), TargetPositions[i].z);
					mreel.GungsterLock.transform.localPosition = pos;
				}
			}

			IsActive = MoveTimer < MoveTime;

			if (!IsActive)
			{
				for (int i = 0; i < Reels.Count; i++)
				{
					var mreel = MiamiGraphicsDrawer.ReelDrawers[Reels[i]] as MiamiReelDrawer;
					if (mreel != null)
					{
						mreel.GungsterLock.transform.localPosition = TargetPositions[i];
						// Play runs only once the lock has reached its target.
						mreel.GungsterLock.Play();
						mreel.IsReelLocked = true;
					}
				}
			}

			yield return null;
		}
		OnFinish();

		// NextFrame yields once more after OnFinish before it ends.
		yield return null;
	}
}
