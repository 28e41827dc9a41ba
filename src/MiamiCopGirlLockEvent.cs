/*
 * Finds each Miami reel that is not yet locked and for which GetLockIconPosition with argument 0
 * returns a row other than -1. StartEvent fills four parallel lists with one entry per found reel,
 * fades in the reel's cut background and shows its WildLock at that row. NextFrame then slides
 * every lock to row index 2 over one second and marks its reel locked.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


public class MiamiCopGirlLockEvent : GameEvent
{
	public const float MoveTime = 1f;
	public readonly MiamiGraphicsDrawer MiamiGraphicsDrawer;

	public List<int> Reels;
	public List<int> PositionsIndexes;

	public List<Vector3> StartPositions;
	public List<Vector3> TargetPositions;

	/// <summary>
	/// Local y for each row index; the values step by 3 units, and index 2 (-0.67) is the target
	/// every lock moves to.
	/// </summary>
	public List<float> CopgirlYPositions = new List<float> {-6.67f, -3.67f, -0.67f, 2.33f, 5.33f, 8.33f};

	/// <summary>
	/// Accumulates frame time starting from 0; StartEvent does not reset it.
	/// </summary>
	public float MoveTimer;

	public MiamiCopGirlLockEvent()
	{
		MiamiGraphicsDrawer = (MiamiGraphicsDrawer) GraphicsDrawerBase.Instance;
	}

	public override void StartEvent()
	{
		OnStart();

		Reels = new List<int>();
		PositionsIndexes = new List<int>();

		StartPositions = new List<Vector3>();
		TargetPositions = new List<Vector3>();

		int LockIconFoundedOnReels = 0;
		foreach (ReelDrawerBase reelDrawer in MiamiGraphicsDrawer.ReelDrawers)
		{
			MiamiReelDrawer mreel = reelDrawer as MiamiReelDrawer;
			if (mreel != null && !mreel.IsReelLocked)
			{
				int PositionIndex = mreel.GetLockIconPosition(mreel.RailIndexes, 0);
				if (PositionIndex != -1)
				{
					Reels.Add(mreel.Number);
					PositionsIndexes.Add(PositionIndex);
					LockIconFoundedOnReels++;
				}
			}
		}
	    
		// With no lock icon found, IsActive is false, so NextFrame skips its loop and finishes at
		// once.
		if (LockIconFoundedOnReels > 0)
		{
			IsActive = true;
            
			for (int i = 0; i < Reels.Count; i++)
			{
				foreach (var icon in MiamiGraphicsDrawer.ReelDrawers[Reels[i]].IconDrawers)
				{
					var miamiRD = MiamiGraphicsDrawer.ReelDrawers[Reels[i]] as MiamiReelDrawer;
					
					if (miamiRD != null)
					{
						miamiRD.CutBG.gameObject.SetActive(true);
						miamiRD.CutBG.DOFade(1f, MoveTime);
					}
				}

				var mreel = MiamiGraphicsDrawer.ReelDrawers[Reels[i]] as MiamiReelDrawer;
				
				if (mreel != null)
				{
					Vector3 position = mreel.WildLock.gameObject.transform.localPosition;
					// Example: a lock found at row index 5 starts at y 8.33 and targets -0.67; x
					// and z keep the object's current values.
					position.y = CopgirlYPositions[PositionsIndexes[i]];
					mreel.WildLock.gameObject.transform.localPosition = position;
					
					mreel.WildLock.gameObject.SetActive(true);

					StartPositions.Add(position);

					position.y = CopgirlYPositions[2];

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
					// Lerp clamps t to 1. At MoveTimer 0.5 the row-5 example sits at y 3.83.
					Vector3 pos = new Vector3(newPos.x, Mathf.Lerp(StartPositions[i].y, TargetPositions[i].y, MoveTimer / MoveTime), TargetPositions[i].z);
					mreel.WildLock.transform.localPosition = pos;
				}
			}
			
			IsActive = (MoveTimer < MoveTime);
            
			if (!IsActive)
			{
				// On the last frame each lock snaps exactly to its target, and the reel is flagged
				// so later searches skip it.
				for (int i = 0; i < Reels.Count; i++)
				{
					var mreel = MiamiGraphicsDrawer.ReelDrawers[Reels[i]] as MiamiReelDrawer;
					if (mreel != null)
					{
						mreel.WildLock.transform.localPosition = TargetPositions[i];
						mreel.IsReelLocked = true;
					}
				}
			}
			
			yield return null;
		}

		OnFinish();
	}
}
