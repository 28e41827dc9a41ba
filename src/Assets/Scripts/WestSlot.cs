/*
 * Turns a spin result into queued reel animations for this slot. When the result carries a
 * sequence of intermediate spins, the first one becomes the visible stop. Each spin then queues
 * lock events and a follow-up spin event: a reel whose three cells are all zero is locked as a
 * whole, and single zero cells on other reels are locked one by one. Without that sequence, the
 * final rails are set directly, with intrigue timing when the condition holds. SpinOverEnd clears
 * the full-wild overlays, glows and cut wilds on all five reels, and ShowWildCut turns on one cut
 * wild.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using SimpleJSON;

namespace assets.Scripts
{
    public class WestSlot : SlotBase
    {

        private WestGraphicsDrawer _westGraphicsDrawer; 

        #region public
        public WestSlot()
        {
        }
        #endregion
        #region MonoBehaviour
        public override void Start()
        {
            base.Start();
            SlotManager.CurrentSlot = 3;
            DebugConsole.Log("My uID:" + UserData.Uid);
            // Direct cast, so this throws if the shared drawer instance is not a
            // WestGraphicsDrawer; SpinOverEnd and ShowWildCut depend on this field being set.
            _westGraphicsDrawer = (WestGraphicsDrawer)WestGraphicsDrawer.Instance;
        }
        #endregion // MonoBehaviour
        #region Slotbehaviour implementation


        public override void SpinLogic()
        {
            if (SpinResult.Spins != null)
            {
                // Remembers which of the five reels already got a whole-reel lock event across the
                // whole spin sequence, so a reel that stays all-zero in later spins is announced
                // once.
                var handledReels = new[] { false, false, false, false, false };
                CurrentSpinAsyncEvent.SetSpinResult(SpinResult.Spins[0], false);

                for (int i = 0; i < SpinResult.Spins.Length; i++)
                {
                    int[,] nextRails = SpinResult.Spins[i];

                    // Example: if reel 2 is all zeros in Spins[0] and again in Spins[1], the lock
                    // event for reel 2 is queued only on the first pass.
                    foreach (int lockingReel in FindLockReels(nextRails))
                    {
                        if (!handledReels[lockingReel])
                        {
                            VisualEventsQueue.AddEvent(new WestWildSpecialLockReelEvent(lockingReel, 2.0f));
                            handledReels[lockingReel] = true;
                        }
                    }

                    // handledReels is updated before this call, so a reel locked whole in this
                    // same iteration is already excluded and gets no per-icon events.
                    foreach (KeyValuePair<int, int> lockingIcon in FindLockIcons(nextRails, handledReels))
                    {
                        VisualEventsQueue.AddEvent(new WestWildSpecialLockIconEvent(lockingIcon.Key, lockingIcon.Value));
                    }

                    // Each spin is followed by a spin to the next one, and the last goes to the
                    // final rails; with three spins this queues spins to Spins[1], Spins[2] and
                    // then rails.
                    if (i + 1 < SpinResult.Spins.Length)
                    {
                        VisualEventsQueue.AddEvent(new SpinEvent(2.0f, SpinResult.Spins[i + 1]));
                    }
                    else
                    {
                        VisualEventsQueue.AddEvent(new SpinEvent(2.0f, SpinResult.rails));
                    }
                }
            }
            else
            {
                bool intrigue = CheckIntrigueCondition(SpinResult.rails);
                if (intrigue)
                {
                    CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false, GraphicsDrawerBase.IntrigueTime, ReelWithBonusOrScatter, IsAdditionalIntriguePresent);
                }
                else
                {
                    CurrentSpinAsyncEvent.SetSpinResult(SpinResult.rails, false);
                }
            }
        }
        #endregion



        /// <summary>
        /// Returns the indexes of reels whose three rows are all 0, reading rails as [reel, row] on
        /// a fixed 5 by 3 grid.
        /// </summary>
        IEnumerable<int> FindLockReels(int[,] rails)
        {
            var result = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                bool emptyRail = true;
                for (int j = 0; j < 3; j++)
                {
                    if (rails[i, j] != 0)
                    {
                        emptyRail = false;
                        break;
                    }
                }
                if (emptyRail)
                {
                    result.Add(i);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns (reel, row + 1) pairs for every zero cell on reels not yet marked in reelState,
        /// so rows are one-based; a zero at rails[1,2] yields (1,3).
        /// </summary>
        IEnumerable<KeyValuePair<int, int>> FindLockIcons(int[,] rails, bool[] reelState)
        {
            var result = new List<KeyValuePair<int, int>>();
            for (int i = 0; i < 5; i++)
            {
                if (!reelState[i])
                {
                    for (int j = 0; j < 3; j++)
                    {
                        if (rails[i, j] == 0)
                        {
                            result.Add(new KeyValuePair<int, int>(i, j + 1));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Resets every reel's wild visuals: it hides the full wild, destroys any glow objects on
        /// it when a WinGlow is present, and deactivates each fixed cut wild.
        /// </summary>
        public override void SpinOverEnd()
        {
            for (int r = 0; r < 5; ++r)
            {
                _westGraphicsDrawer.WildFull[r].IsActive = false;
                WinGlow glow = _westGraphicsDrawer.WildFull[r].GetComponent<WinGlow>();
                if (glow != null)
                {
                    if (glow.ActiveGlowAnimated != null)
                    {
                        Destroy(glow.ActiveGlowAnimated);
                    }

                    if (glow.ActiveGlowStatic != null)
                    {
                        Destroy(glow.ActiveGlowStatic);
                    }
                }

                foreach (WildCutDrawer wildCut in _westGraphicsDrawer.FixedReels[r])
                {
                    wildCut.IsActive = false;
                }
            }
        }

        public void ShowWildCut(int reel, int position)
        {
            Debug.LogWarning("ShowWildCut");

            // The value from InvertIconNum is treated as one-based, so subtracting 1 gives the
            // index into FixedReels[reel].
            int invertedPosition = _westGraphicsDrawer.InvertIconNum(position) - 1;
            // The object is activated explicitly because the IsActive setter does nothing when the
            // cut wild is already marked active.
            _westGraphicsDrawer.FixedReels[reel][invertedPosition].gameObject.SetActive(true);
            _westGraphicsDrawer.FixedReels[reel][invertedPosition].IsActive = true;
        }
    }
}
