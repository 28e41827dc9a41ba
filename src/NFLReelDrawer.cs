/*
 * Spins one NFL reel and lands it on a server result with a tall wild. LoadIcons queues the result
 * between random fillers and records it in RailIndexes. Update scrolls the icons downward and
 * recycles any that drop below the lowest slot to the top. While CanRotate holds, recycled icons
 * take random icons. Once it is cleared, each recycled icon takes the next queued icon, gets the
 * next _stopPositionCounter as its Number and is framed, with GetWildPosition deciding which
 * Number becomes the wild. When no icon sits above its target slot, all icons are snapped into
 * place and the stop animation plays.
 */
using UnityEngine;
using System.Linq;

using Random = UnityEngine.Random;

public class NFLReelDrawer : ReelDrawerSpinType2
{
    /// <summary>
    /// Holds the result icons in reverse order: index 0 is bottom, 1 middle and 2 top.
    /// </summary>
    public int[] RailIndexes;

    public NFLGraphicsDrawer NflGraphicsDrawer;

    protected override void Start()
    {
        base.Start();
        NflGraphicsDrawer = GraphicsDrawerBase.Instance as NFLGraphicsDrawer;
    }

    /// <summary>
    /// Queues six icons in landing order: a filler from 1 to 8, then top, middle and bottom, then
    /// two more fillers.
    /// </summary>
    public override void LoadIcons(int top, int middle, int bottom)
    {
        RailIndexes = new int[3];
        IconsToLoad.Enqueue(Random.Range(1, 9));
        IconsToLoad.Enqueue(top);
        RailIndexes[2] = top;
        IconsToLoad.Enqueue(middle);
        RailIndexes[1] = middle;
        IconsToLoad.Enqueue(bottom);
        RailIndexes[0] = bottom;
        IconsToLoad.Enqueue(Random.Range(1, 9));
        IconsToLoad.Enqueue(Random.Range(1, 9));
    }

    protected override void Update()
    {
        if (CanRotate || IsRotating)
        {
            if (_updateMove)
            {
                foreach (IconDrawerBase iconDrawer in IconDrawers)
                {
                    iconDrawer.gameObject.transform.Translate((Vector3.down * Speed) * Time.deltaTime);
                }

                if (CanRotate)
                {
                    foreach (IconDrawerBase iconDrawer in IconDrawers)
                    {
                        if (iconDrawer.gameObject.transform.localPosition.y < YPositions[0])
                        {
                            // A recycled icon is placed one slot spacing above the last recycled
                            // one, so the strip stays gapless.
                            Vector3 newPosition = _previousIcon.transform.localPosition;
                            float delta = YPositions[1] - YPositions[0];
                            newPosition.y += delta;
                            iconDrawer.gameObject.transform.localPosition = newPosition;
                            _previousIcon = iconDrawer;
                            iconDrawer.SetRandomIcon();
                        }
                    }
                }
                else
                {
                    foreach (IconDrawerBase iconDrawer in IconDrawers)
                    {
                        if (!iconDrawer.IsSetFinalIcon)
                        {
                            if (iconDrawer.gameObject.transform.localPosition.y < YPositions[0])
                            {
                                NFLIconDrawer nflIconDrawer = iconDrawer as NFLIconDrawer;

                                Vector3 newPosition = _previousIcon.transform.localPosition;
                                float delta = YPositions[1] - YPositions[0];
                                newPosition.y += delta;
                                iconDrawer.gameObject.transform.localPosition = newPosition;
                                _previousIcon = iconDrawer;

                                // Once the queue is empty, the icon keeps its sprite but is still
                                // marked final.
                                if (IconsToLoad.Count > 0)
                                {
                                    iconDrawer.SetIcon(IconsToLoad.Dequeue());
                                }
                                iconDrawer.IsSetFinalIcon = true;

                                // Every landed icon gets the small frame. The icon whose counter
                                // equals wildpos becomes icon 0 with the large frame, and the
                                // icons directly before and after it are cleared with no frame, so
                                // the wild covers three slots centred on wildpos.
                                int wildpos = GetWildPosition(RailIndexes);
                                if (wildpos != -1)
                                {
                                    nflIconDrawer.Frame.GetComponent<SpriteRenderer>().sprite = NflGraphicsDrawer.SmallFrame;
                                    nflIconDrawer.Frame.SetActive(true);
                                    if ((_stopPositionCounter) == wildpos)
                                    {
                                        iconDrawer.SetIcon(0);
                                        nflIconDrawer.Frame.GetComponent<SpriteRenderer>().sprite = NflGraphicsDrawer.LargeFrame;
                                    }
                                    if (_stopPositionCounter == wildpos + 1)
                                    {
                                        iconDrawer.ClearIcon();
                                        nflIconDrawer.Frame.SetActive(false);
                                    }
                                    // With wildpos 0 there is no earlier neighbour to clear.
                                    if (wildpos != 0)
                                    {
                                        if (_stopPositionCounter == wildpos - 1)
                                        {
                                            iconDrawer.ClearIcon();
                                            nflIconDrawer.Frame.SetActive(false);
                                        }
                                    }
                                }
                                else
                                {
                                    nflIconDrawer.Frame.GetComponent<SpriteRenderer>().sprite = NflGraphicsDrawer.SmallFrame;
                                    nflIconDrawer.Frame.SetActive(true);
                                }

                                // Number records the landing order and later indexes YPositions
                                // for the final snap.
                                iconDrawer.Number = _stopPositionCounter;
                                _stopPositionCounter++;
                            }
                        }
                    }

                    // Stopping continues while any icon is still above the slot of its Number.
                    // After that, all icons are snapped exactly and _updateMove turns movement
                    // off.
                    bool toMove = false;
                    foreach (IconDrawerBase iconDrawer in IconDrawers)
                    {
                        if (iconDrawer.gameObject.transform.localPosition.y > YPositions[iconDrawer.Number])
                        {
                            toMove = true;
                        }
                    }
                    if (!toMove)
                    {
                        foreach (IconDrawerBase iconDrawer in IconDrawers)
                        {
                            Vector3 position = iconDrawer.gameObject.transform.localPosition;
                            position.y = YPositions[iconDrawer.Number];
                            iconDrawer.gameObject.transform.localPosition = position;
                        }
                        PlayStopRollAnimation();
                    }
                    _updateMove = toMove;
                }
            }
        }
    }

    /// <summary>
    /// Maps the zeros (wilds) in RailIndexes, ordered bottom, middle, top, to the Number the wild
    /// is centred on. All three zero gives 2, bottom and middle give 3, middle and top give 1,
    /// bottom alone gives 4, middle alone 2 and top alone 0. Example: {7, 0, 0} gives 1, so the
    /// icon landing at Number 1 becomes the wild and Numbers 0 and 2 are cleared. Zeros on top and
    /// bottom only match no case and return -1, as does having no zero.
    /// </summary>
    public int GetWildPosition(int[] indexes)
    {
        if (indexes.Contains(0))
        {
            int count = indexes.Count(t => t == 0);
            if (count == 3)
            {
                return 2;
            }
            if (count == 2)
            {
                if (indexes[0] == 0 && indexes[1] == 0)
                {
                    return 3;
                }
                if (indexes[1] == 0 && indexes[2] == 0)
                {
                    return 1;
                }
            }
            if (count == 1)
            {
                if (indexes[0] == 0)
                {
                    return 4;
                }
                if (indexes[1] == 0)
                {
                    return 2;
                }
                if (indexes[2] == 0)
                {
                    return 0;
                }
            }

        }
        return -1;
    }
}
