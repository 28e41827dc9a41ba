/*
 * Reactivates every icon on each sword helper's reel, moves the reel's "sword" child under icon 3,
 * and blanks icons 1 to 3. NextFrame does this once and then yields a single frame.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class InterruptCamelotRespin : GameEvent
{
	List<CamelotSwordIconHelper> _swordhelpers;
	
	public InterruptCamelotRespin(List<CamelotSwordIconHelper> swordhelpers)
	{
		_swordhelpers = swordhelpers;
	}

	public override void StartEvent()
	{
		var drawers = GraphicsDrawerBase.Instance;
		
		foreach (var helper in _swordhelpers)
		{
			var reelDrawer = drawers.ReelDrawers[helper.reelPos];
			
			foreach (var drawer in reelDrawer.IconDrawers)
			{
				drawer.gameObject.SetActive(true);

				if (drawer.Number == 3)
				{
					var sword = reelDrawer.transform.Find("sword");
					if (sword != null)
					{
						sword.parent = drawer.transform;
					}
				}
				
				if (1 <= drawer.Number && drawer.Number <= 3)
				{
					drawer.SetIcon();
					// A zero-alpha color hides the sprite even after SetIcon has filled it.
					drawer.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
					drawer.DontCreate = true;
					drawer.ClearIcon();
				}
					
			}
		}
	}

	public override IEnumerable NextFrame()
	{
		StartEvent();
		yield return null;
	}
}
