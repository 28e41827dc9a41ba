/*
 * Runs one falling stage of the Pirates reels. StartEvent clears each reel's FallComplete flag,
 * asks each reel how many icons it destroyed, and for those reels queues replacement icon ids and
 * starts the destruction. Reels with nothing destroyed are marked complete at once. NextFrame
 * polls until every reel's flag is true, which the reel drawers must set, and then finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PiratesDestroyIconsEvent : GameEvent
{
	private readonly int _fallingStage;
	private readonly SpinResult _spinResult;
	private readonly PiratesGraphicsDrawer _graphicsDrawer;
    private readonly List<PiratesReelDrawer> _reelDrawers = new List<PiratesReelDrawer>();

	public PiratesDestroyIconsEvent(int fallingStage, SpinResult spinResult)
	{
		_fallingStage = fallingStage;
		_graphicsDrawer = (PiratesGraphicsDrawer)GraphicsDrawerBase.Instance;
		_spinResult = spinResult;                                                                   
	}

	public override void StartEvent()
	{
		OnStart();

        foreach (var reel in _graphicsDrawer.ReelDrawers)
        {
            var reelDrawer = (PiratesReelDrawer)reel;
            reelDrawer.FallComplete = false;
            _reelDrawers.Add(reelDrawer);
        }

        foreach (var reelDrawer in _reelDrawers)
        {
			var indexCount = reelDrawer.GetDestroyedIcons();
         	if (indexCount > 0)
            {
                reelDrawer.IconsToFall = new List<int>();
                for (var i = 0; i < indexCount; i++)
               {
				// Replacement ids come from the next stage's rails while a later stage exists and
				// is not null, and otherwise from the spin's final rails. For example, with 3
				// fallings, stages 0 and 1 read stages 1 and 2, while stage 2 reads rails.
				if (_fallingStage < _spinResult.PiratesFallings - 1 ) {

					if (_spinResult.PiratesRails[_fallingStage + 1] != null)
					{
						reelDrawer.IconsToFall.Add(_spinResult.PiratesRails[_fallingStage + 1][reelDrawer.Number, i]);
					} else
					{
						reelDrawer.IconsToFall.Add(_spinResult.rails[reelDrawer.Number, i]);
					}

				} else {
					reelDrawer.IconsToFall.Add(_spinResult.rails[reelDrawer.Number, i]);
				}

                }
                // The list is reversed before DestroyIcons, so the id read for row 0 ends up last.
                reelDrawer.IconsToFall.Reverse();
                reelDrawer.DestroyIcons();
            }
            else
            {
                reelDrawer.FallComplete = true;
            }
        }
	}

	public override IEnumerable NextFrame()
	{
		while (!ReelsFallComplete())
		{
			yield return null;
		}

		OnFinish();
	}

    /// <summary>
    /// Returns true when the list is empty.
    /// </summary>
    private bool ReelsFallComplete()
    {
        bool result = true;
        foreach (var reelDrawer in _reelDrawers)
        {
            if (!reelDrawer.FallComplete)
            {
                result = false;
            }
        }

        return result;
    }
}
