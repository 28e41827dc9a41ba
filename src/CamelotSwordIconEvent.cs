/*
 * For every reel named in the helper list, hides all of that reel's icon drawers when the event
 * starts. On its first frame it shows each chosen reel's child object named "sword", plays a sound
 * and starts that object's animation, then waits just over one second before finishing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamelotSwordIconEvent : GameEvent
{
	private BoxCollider _swordInstanse;
	private BoxCollider _bigSword;
	private List<Sprite> _escaliburSequence;
	private readonly List<CamelotSwordIconHelper> _iconVo;

	private List<ReelDrawerBase> _currentReelDrawers;
	private CamelotSwordAnimator _sword;
	private List<IconDrawerBase> _iconsWillDraw;

	public CamelotSwordIconEvent(List<CamelotSwordIconHelper> iconVo)
	{
		this._iconVo = iconVo;
	}

	public override void StartEvent()
	{
		OnStart();

		_currentReelDrawers = new List<ReelDrawerBase>();
		for(int i = 0; i < _iconVo.Count; ++i)
		{
			// reelPos from each helper indexes the shared drawer's reel array, so a position
			// outside that array throws here.
			ReelDrawerBase reelDrawer = GraphicsDrawerBase.Instance.ReelDrawers[_iconVo[i].reelPos];

			_iconsWillDraw = new List<IconDrawerBase>();
			for (int j = 0; j < reelDrawer.IconDrawers.Length; j++)
			{
				_iconsWillDraw.Add(reelDrawer.IconDrawers[j]);
				reelDrawer.IconDrawers[j].gameObject.SetActive(false);
			}

			_currentReelDrawers.Add(reelDrawer);
		}
	}

	public override IEnumerable NextFrame()
	{
		for (int j = 0; j < _currentReelDrawers.Count; j++)
		{
			_sword = _currentReelDrawers[j].transform.Find("sword").GetComponent<CamelotSwordAnimator>();

			if (!_sword.isActiveAndEnabled)
			{
				_sword.gameObject.SetActive(true);

				SlotSoundManager.Instance.PlayRespinSound(2.4f);

				// The coroutine is started on the reel drawer rather than on this event, so it
				// keeps running after OnFinish.
				_currentReelDrawers[j].StartCoroutine(_sword.PlayAnimation());
			}
		}

		// DateTime.Now measures wall-clock time, so the one-second wait ignores Time.timeScale.
		System.DateTime start = System.DateTime.Now;
		while (true)
		{
			if ((System.DateTime.Now - start).TotalSeconds > 1d) break;
			yield return null;
		}

		OnFinish();
	}
}
