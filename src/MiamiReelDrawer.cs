/*
 * Spins one reel by moving its icon drawers down and wrapping any that fall below the lowest slot
 * back above the last wrapped one. While the reel can rotate, wrapped icons get random ids. While
 * it is stopping, each wrapped icon takes the next id queued by LoadIcons and a stop index from
 * _stopPositionCounter. A wild (0) or gungster (13) result becomes one tall icon at the index
 * given by GetLockIconPosition, and the cells next to it are cleared. When no icon remains above
 * its target slot, all icons snap into place and the stop animation plays.
 */
using System.Linq;
using UnityEngine;

public class MiamiReelDrawer : ReelDrawerSpinType2
{
    public int[] RailIndexes;
    public GungsterLockDrawer GungsterLock;
    public WildLockDrawer WildLock;
    public GameObject IntrigueEdge;
    public SpriteRenderer CutBG;
    public bool IsReelLocked;

    public override void LoadIcons(int top, int middle, int bottom)
    {
        // RailIndexes stores the result with bottom at index 0, middle at 1 and top at 2.
        // GetLockIconPosition relies on this order.
        RailIndexes = new int[3];

        // Six ids are queued in this order: one random, then top, middle and bottom, then two more
        // random.
        var add = UnityEngine.Random.Range(1, 8);
        IconsToLoad.Enqueue(add);

        if (top == 13)
        {
            IconsToLoad.Enqueue(13);
            RailIndexes[2] = 13;
        }
        else
        {
            IconsToLoad.Enqueue(top);
            RailIndexes[2] = top;
        }

        if (middle == 13)
        {
            IconsToLoad.Enqueue(13);
            RailIndexes[1] = 13;
        }
        else
        {
            IconsToLoad.Enqueue(middle);
            RailIndexes[1] = middle;
        }

        if (bottom == 13)
        {
            IconsToLoad.Enqueue(13);
            RailIndexes[0] = 13;
        }
        else
        {
            IconsToLoad.Enqueue(bottom);
            RailIndexes[0] = bottom;
        }

        add = UnityEngine.Random.Range(1, 8);
        IconsToLoad.Enqueue(add);

        add = UnityEngine.Random.Range(1, 8);
        IconsToLoad.Enqueue(add);


        var debug = string.Empty;
        for (var i = 0; i < 3; i++)
        {
            debug += RailIndexes[i] + "  ";
        }
    }

    protected override void Update()
    {
        // Nothing moves unless the reel may rotate or is still rotating.
        if (CanRotate || IsRotating)
        {
        }
        else
        {
            return;
        }

        if (_updateMove)
        {
            // Handle shifting
            foreach (var icon in IconDrawers)
            {
                icon.gameObject.transform.Translate(Vector3.down*Speed*Time.deltaTime);
            }

            if (CanRotate)
            {
                foreach (var icon in IconDrawers)
                {
                    var position = icon.gameObject.transform.localPosition;
                    // An icon below the lowest slot moves to one slot spacing above the last
                    // wrapped icon, which keeps the strip contiguous.
                    if (position.y < YPositions[0])
                    {
                        var newpos = _previousIcon.transform.localPosition;
                        var shift = YPositions[1] - YPositions[0];
                        newpos.y += shift;
                        icon.gameObject.transform.localPosition = newpos;
                        _previousIcon = icon;
                        icon.SetRandomIcon();
                        // Random filler icons never keep the big glow.
                        icon.GetComponent<MiamiWinGlow>().IsBigGlow = false;
                    }
                }
            }
            else
            {
                foreach (var icon in IconDrawers)
                {
                    // IsSetFinalIcon makes sure each drawer receives only one result id and one
                    // stop index per stop.
                    if (!icon.IsSetFinalIcon)
                    {
                        var position = icon.gameObject.transform.localPosition;
                        if (position.y < YPositions[0])
                        {
                            var newpos = _previousIcon.transform.localPosition;
                            var shift = YPositions[1] - YPositions[0];
                            newpos.y += shift;
                            icon.gameObject.transform.localPosition = newpos;
                            _previousIcon = icon;

                            // Once the queue is empty, later wrapped icons keep their previous id
                            // but still receive stop indexes.
                            if (IconsToLoad.Count > 0)
                                icon.SetIcon(IconsToLoad.Dequeue());

                            icon.IsSetFinalIcon = true;

                            // Example: a wild only at the bottom gives RailIndexes [0, a, b], so
                            // position2 is 4. The icon at stop index 4 becomes the tall wild, and
                            // the icons at 3 and 5 are cleared and given id -1, which Animate
                            // treats as part of the wild.
                            var position2 = GetLockIconPosition(RailIndexes, 0);
                            if (position2 != -1)
                            {
                                if (_stopPositionCounter == position2)
                                {
                                    icon.SetIcon(0);
                                    icon.GetComponent<MiamiWinGlow>().IsBigGlow = true;
                                }
                                // The stop indexes just after and just before the lock index are
                                // cleared. The position2 != 0 test skips the one before when the
                                // lock index is 0.
                                if (_stopPositionCounter == position2 + 1)
                                {
                                    icon.ClearIcon();
                                    icon.IconId = -1;
                                    icon.GetComponent<MiamiWinGlow>().IsBigGlow = false;
                                }
                                else if (position2 != 0 && _stopPositionCounter == position2 - 1)
                                {
                                    icon.ClearIcon();
                                    icon.IconId = -1;
                                    icon.GetComponent<MiamiWinGlow>().IsBigGlow = false;
                                }
                            }

                            // Gungster id 13 is placed the same way, with -2 filler cells. Because
                            // this block runs after the wild block, it overwrites any icon that
                            // both blocks touch.
                            var position3 = GetLockIconPosition(RailIndexes, 13);
                            if (position3 != -1)
                            {
                                if (_stopPositionCounter == position3)
                                {
                                    icon.SetIcon(13);
                                    icon.GetComponent<MiamiWinGlow>().IsBigGlow = true;
                                }
                                if (_stopPositionCounter == position3 + 1)
                                {
                                    icon.ClearIcon();
                                    icon.IconId = -2;
                                    icon.GetComponent<MiamiWinGlow>().IsBigGlow = false;
                                }
                                else if (position3 != 0 && _stopPositionCounter == position3 - 1)
                                {
                                    icon.ClearIcon();
                                    icon.IconId = -2;
                                    icon.GetComponent<MiamiWinGlow>().IsBigGlow = false;
                                }
                            }

                            icon.Number = _stopPositionCounter;
                            _stopPositionCounter++;
                        }
                    }
                }

                // sync stays true while any icon is still above the slot for its stop index, which
                // keeps _updateMove set for the next frame.
                var sync = false;
                foreach (var icon in IconDrawers)
                {
                    if (icon.gameObject.transform.localPosition.y > YPositions[icon.Number])
                        sync = true;
                }
                if (!sync)
                {

                    foreach (var icon in IconDrawers)
                    {
                        var newpos = icon.gameObject.transform.localPosition;
                        // Each icon snaps exactly to its slot, removing any overshoot from the
                        // last frame's movement.
                        newpos.y = YPositions[icon.Number];
                        icon.gameObject.transform.localPosition = newpos;
                    }

                    PlayStopRollAnimation();
                }
                _updateMove = sync;
            }
        }
    }

    public int GetLockIconPosition(int[] indexes, int iconId)
    {
        // Converts where an id sits in indexes into the stop index for the centre of a tall icon.
        // All three matching gives 2, the bottom two give 3 and the top two give 1. A single match
        // at bottom, middle or top gives 4, 2 or 0.
        if (indexes.Contains(iconId))
        {
            var count = indexes.Count(t => t == iconId);
            if (count == 3)
            {
                return 2;
            }

            // Two matches at bottom and top only fit neither case and fall through to -1.
            if (count == 2)
            {
                if (indexes[0] == iconId && indexes[1] == iconId)
                {
                    return 3;
                }
                if (indexes[1] == iconId && indexes[2] == iconId)
                {
                    return 1;
                }
            }

            if (count == 1)
            {
                if (indexes[0] == iconId)
                {
                    return 4;
                }
                if (indexes[1] == iconId)
                {
                    return 2;
                }
                if (indexes[2] == iconId)
                {
                    return 0;
                }
            }
        }
        return -1;
    }
}
