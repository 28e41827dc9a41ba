/*
 * Handles a spin for this slot by parsing the response with the zombie-specific parser and
 * building the visual event queue in a fixed order. A null response goes to ExecuteIfRequestIsNull
 * and nothing else runs. Otherwise the reels are given their stop result first. After that come
 * the virus mutation, level-up, achievements, notifications, winlines, free-spin start and end,
 * bonus checks and the spin-over step, then labels are refreshed. SpinOver queues an event that
 * unlocks the spin button when it starts and calls SpinOverEnd when it finishes. It then adds
 * popups and resets the line multiplier squares.
 */
using System;
using SimpleJSON;
using UnityEngine;
namespace assets.Scripts
{
    public class ZombieSlot : SlotBase
    {
        #region public
        public ZombieSlot()
        {
        }
        #endregion
        #region MonoBehaviour
        public override void Start()
        {
            base.Start();
            SlotManager.CurrentSlot = 12;
            DebugConsole.Log("My uID:" + UserData.Uid);
        }
        #endregion // MonoBehaviour
        #region Slotbehaviour implementation

        /// <summary>
        /// Parse JSON spin result.
        /// </summary>
        /// <param name="requestResult">Request result.</param>
        public override void ParseSpinResult(JSONNode requestResult)
        {
            SpinResult.ParseZombie(requestResult);
            // Publishes the parsed result globally so other code reading
            // GameManager.CurrentSpinResult sees this spin.
            GameManager.CurrentSpinResult = SpinResult;
        }

        public override void CreateResultQueue(JSONNode requestResult)
        {
            Debug.Log("CreateResultQueue!");
            if (requestResult == null)
            {
                ExecuteIfRequestIsNull();
                return;
            }
            RequestResult = requestResult;
            ParseSpinResult(RequestResult);
            SlotGui.Instance.GUI_BoosterPanel.SetActive(false);
            SlotGui.Instance.LockButtons(false);
            // Runs before any other event is queued, so the reel stop result is set before the
            // virus and later events are added.
            SpinLogic();

            if (SpinResult.IsZombieVirus)
            {
                Debug.Log("Add mutation event and show multipliers");
                // Queued only when the parsed result reports the virus; it receives the changed
                // rails together with the whole result.
                VisualEventsQueue.AddEvent(new ZombieVirusEvent(SpinResult.ChangedRails, SpinResult));
            }

            AddLevelupPopup();
            VisualEventsQueue.AddEvent(new AddAchievementsEvent(VisualEventsQueue));
            CheckNotifications();
            if (SpinResult.totalWinlines > 0)
            {
                HighlightWinlines();
            }

            // The begin event is queued only when free spins were granted and are not yet running,
            // while the end event below is queued on every spin.
            if (!UserData.FreeSpinsActive && UserData.FreeSpins > 0)
            {
                VisualEventsQueue.AddEvent(new FreeSpinsBeginEvent());
            }
            VisualEventsQueue.AddEvent(new FreeSpinsEndEvent());
            
            CheckBonusGame();

            SpinOver();

            UpdateLabels(false);
            // Clears the error counter once a non-null response has been handled.
            _errorCount = 0;
        }

        public override void SpinLogic()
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
        #endregion

        public override void SpinOver()
        {
            Debug.Log("Spin over called, events: " + VisualEventsQueue.Events.Count);
            var spinOver = new SpinOver(SpinResult);
            spinOver.Finish += SpinOverEnd;
            // Runs when the queued event starts, which can be later, so the GUI instance is
            // checked for null first.
            spinOver.Start += () =>
            {
                if (SlotGui.Instance != null)
                {
                     SlotGui.Instance.UnlockSpinButton();
                }
            };
            VisualEventsQueue.AddEvent(spinOver);

		Debug.Log("Adding popups");
		AddPopups();
		Debug.Log("Add popups end");

            // Resets every line multiplier sprite to the same fixed color parsed from the hex
            // string.
            if (GraphicsDrawerBase.Instance.LineMultiplier != null)
            {
                for (var i = 0; i < GraphicsDrawerBase.Instance.LineMultiplier.Length; i++)
                {
                    Color squareColor;
                    ColorUtility.TryParseHtmlString("#272727", out squareColor);
                    (GraphicsDrawerBase.Instance.LineMultiplier[i].GetComponent<SpriteRenderer>()).color = squareColor;
                }
            }

        }
    }
}
