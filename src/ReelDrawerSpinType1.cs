/*
 * Spins a reel by sliding every icon down at Speed each frame. An icon that drops below the lowest
 * rest position wraps to one step above the last wrapped icon, so the icons form a loop. While
 * CanRotate is set, wrapped icons get random ids. Afterwards each wrapped icon takes the next
 * queued final id and the next slot number. When no icon is above its slot, all icons snap into
 * place and OnStopReel runs.
 */
using UnityEngine;

public class ReelDrawerSpinType1 : ReelDrawerBase 
{
	public float[] YPositions;

	private int _stopPositionCounter;

	private IconDrawerBase _previousIcon;

	protected override void Start()
	{
		base.Start();
		// Rest positions are read once from the scene layout. The wrap test treats YPositions[0]
		// as the lowest and uses the gap to YPositions[1] as one step, so at least two icons are
		// needed.
		YPositions = new float[IconDrawers.Length];
		for (int i = 0; i < IconDrawers.Length; i++)
		{
			YPositions[i] = IconDrawers[i].gameObject.transform.localPosition.y;
		}

		// The first icon to wrap is stacked above the last drawer in the array.
		_previousIcon = IconDrawers[IconDrawers.Length - 1];
	}

	protected override void Update()
	{
		base.Update();
		if (CanRotate || IsRotating)
		{
			foreach (IconDrawerBase iconDrawer in IconDrawers)
			{
				iconDrawer.gameObject.transform.Translate(Vector3.down * Speed * Time.deltaTime);
			}
			if (CanRotate)
			{
				
				foreach (IconDrawerBase iconDrawer in IconDrawers)
				{
					Vector3 pos = iconDrawer.gameObject.transform.localPosition;
					if (pos.y < YPositions[0])
					{
						Vector3 previosPos = _previousIcon.transform.localPosition;
						// Example: with rest positions 0, 1.5, 3 the step is 1.5, so an icon
						// wrapping after one now at 2.9 lands at 4.4.
						float diff = YPositions[1] - YPositions[0];
						previosPos.y = previosPos.y + diff;
						iconDrawer.gameObject.transform.localPosition = previosPos;
						_previousIcon = iconDrawer;
						// The integer overload excludes the upper bound, so ids are 0 to 8.
						iconDrawer.SetIcon(Random.Range(0, 9));
						
					}
				}
			}
			else
			{
				foreach (IconDrawerBase iconDrawer in IconDrawers)
				{
					if (iconDrawer.IsSetFinalIcon)
					{
						continue;
					}
					Vector3 pos = iconDrawer.gameObject.transform.localPosition;
					if (pos.y < YPositions[0])
					{
						Vector3 previosPos = _previousIcon.transform.localPosition;
						float diff = YPositions[1] - YPositions[0];
						previosPos.y = previosPos.y + diff;
						iconDrawer.gameObject.transform.localPosition = previosPos;
						_previousIcon = iconDrawer;
						// If the queue is empty the icon keeps its current image but is still
						// counted as final.
						if (IconsToLoad.Count > 0)
						{
							iconDrawer.SetIcon(IconsToLoad.Dequeue());
						}
						iconDrawer.IsSetFinalIcon = true;
						// Slots are handed out in wrap order, so the first three icons to wrap
						// after the stop rest at YPositions[0], [1] and [2].
						iconDrawer.Number = _stopPositionCounter;
						_stopPositionCounter++;
					}
				}
				bool isSet = false;
				foreach (IconDrawerBase iconDrawer in IconDrawers)
				{
					// The reel keeps moving while any icon is still above its assigned rest
					// height.
					if (iconDrawer.gameObject.transform.localPosition.y > YPositions[iconDrawer.Number])
					{
						isSet = true;
					}
				}

				// This branch drives IsRotating itself, and at the frame it turns false all icons
				// are snapped exactly onto their rest heights.
				IsRotating = isSet;
				if (!IsRotating)
				{
					foreach (IconDrawerBase iconDrawer in IconDrawers)
					{
						Vector3 pos = iconDrawer.gameObject.transform.localPosition;
						pos.y = YPositions[iconDrawer.Number];
						iconDrawer.gameObject.transform.localPosition = pos;
					}
					OnStopReel();
				}





			}
		}
	}

	public override void StartRotate()
	{
		base.StartRotate();
		_stopPositionCounter = 0;
		foreach (IconDrawerBase iconDrawer in IconDrawers)
		{
			iconDrawer.IsSetFinalIcon = false;
		}
		// The Type1_Roll clip is played on this drawer's own Animation component.
		PlayRollAnimation();
	}

	public override void StopRotate()
	{
		base.StopRotate();
		
	}

	public void PlayRollAnimation()
	{
		 GetComponent<Animation>().Play("Type1_Roll");
	}
}
