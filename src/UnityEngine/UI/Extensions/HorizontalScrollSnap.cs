/*
 * Turns a horizontal ScrollRect into a pager that snaps to whole pages. Start lays out the
 * content's children, records the content position for each page and wires the bullets and
 * buttons. On drag release, either a fast swipe steps one page or Update lerps the content to the
 * nearest recorded page. CurrentScreen derives the page index from the content's left offset and
 * the width DistributePages set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(ScrollRect))]
    [AddComponentMenu("UI/Extensions/Horizontal Scroll Snap")]
    public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        private Transform _screensContainer;

        private int _screens = 5;
        private int _startingScreen;
        /// <summary>
        /// Frame limit for a fast swipe; a drag lasting more frames than this always snaps to the
        /// nearest page.
        /// </summary>
        private int _fastSwipeTarget = 30;
        private bool _fastSwipeTimer;
        /// <summary>
        /// Counts Update frames while _fastSwipeTimer is on, from drag start to drag end.
        /// </summary>
        private int _fastSwipeCounter;

        /// <summary>
        /// Content localPosition for each page in page order, recorded once in Start.
        /// </summary>
        private List<Vector3> _positions;
        ScrollRect _scroll_rect;
        private Vector3 _lerp_target;

        private bool _lerp;

        /// <summary>
        /// The content's offsetMax.x after layout, which is the last page's x; CurrentScreen
        /// divides by it.
        /// </summary>
        private int _containerSize;

        [Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
        public GameObject Pagination;
        [Tooltip("Button to go to the next page. (optional)")]
        public GameObject NextButton;
        [Tooltip("Button to go to the previous page. (optional)")]
        public GameObject PrevButton;

        private int _currentScreen;

        bool fastSwipe = false;                 //to determine if a fast swipe was performed
        int moveto = 0;

        //User Options
        public bool UseFastSwipe = true;
        /// <summary>
        /// Minimum horizontal travel, in content local units, for a fast swipe.
        /// </summary>
        public int FastSwipeThreshold = 100;

        void Start()
        {
            _scroll_rect = gameObject.GetComponent<ScrollRect>();
            _screensContainer = _scroll_rect.content;
            // Runs first so the positions recorded below and the width read after them reflect the
            // laid-out pages.
            DistributePages();

            _screens = _screensContainer.childCount;
            _lerp = false;

            //get the positions of each screen
            _positions = new List<Vector3>();
            if (_screens > 0)
            {
                for (int i = 0; i < _screens; ++i)
                {
                    // Drives the ScrollRect to each page and records where the content lands.
                    // Example: 5 pages give normalized positions 0, 0.25, 0.5, 0.75 and 1.
                    _scroll_rect.horizontalNormalizedPosition = ((float)i) / ((float)(_screens - 1));
                    _positions.Add(_screensContainer.localPosition);
                }
            }

            _scroll_rect.horizontalNormalizedPosition = ((float)_startingScreen) / ((float)(_screens - 1));
            _containerSize = (int)_screensContainer.gameObject.GetComponent<RectTransform>().offsetMax.x;

            ChangeBulletsInfo(CurrentScreen());

            if (NextButton)
            {
                NextButton.GetComponent<Button>().onClick.AddListener(() => { NextScreen(); });
            }

            if (PrevButton)
            {
                PrevButton.GetComponent<Button>().onClick.AddListener(() => { PreviousScreen(); });
            }
        }

        bool _startDrag = true;
        private Vector3 _startPosition = new Vector3();
        void Update()
        {
            if (_lerp)
            {
                // Moves 7.5·deltaTime of the remaining distance each frame, so motion slows near
                // the target; lerping stops within 0.005 units.
                _screensContainer.localPosition = Vector3.Lerp(_screensContainer.localPosition, _lerp_target, 7.5f * Time.deltaTime);
                if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 0.005f)
                {
                    _lerp = false;
                }
                //change the info bullets at the bottom of the screen. Just for visual effect
                if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 10f)
                {
                    ChangeBulletsInfo(CurrentScreen());
                }
            }

            // Counted per frame, so the fast-swipe limit depends on frame rate.
            if (_fastSwipeTimer)
            {
                _fastSwipeCounter++;
            }
        }

        #region public
        /// <summary>
        /// Used for some external call to get to the next screen (right)
        /// </summary>
        public void NextScreen()
        {
            // if we are on a screen less than the total amount of screens, 
            //then go to the next screen (via lerping)
            if (CurrentScreen() < _screens - 1)
            {
                // The target is one page past the index CurrentScreen computes from the content's
                // current offset, and that page's bullet turns on at once.
                _lerp = true;
                _lerp_target = _positions[CurrentScreen() + 1];

                ChangeBulletsInfo(CurrentScreen() + 1);
            }
        }
        /// <summary>
        /// Used for some external call to get to the previous screen (left)
        /// </summary>
        public void PreviousScreen()
        {
            // if we are on a screen greater than 0 (the first page), then go the previous page (via lerping)
            if (CurrentScreen() > 0)
            {
                _lerp = true;
                _lerp_target = _positions[CurrentScreen() - 1];

                ChangeBulletsInfo(CurrentScreen() - 1);
            }
        }
        /// <summary>
        /// Used for some external call to get to a screen indicated by a passed screen number)
        /// </summary>
        /// <param name="screennum">The screen you want to go to</param>
        public void MoveToScreen(int screennum)
        {
            // A request for the page already shown returns before touching bullets or motion.
            moveto = screennum - CurrentScreen();
            if (moveto == 0)
            {
                return;
            }
            TurnOffCurrentBullet();

            // The requested page must be within the recorded positions; no bullet is turned on here.
            if (screennum >= 0 && screennum < _screens)
            {
                _lerp = true;
                _lerp_target = _positions[screennum];
            }

        }
        #endregion

        /// <summary>
        /// Steps from _currentScreen, captured at drag start, so the step is counted from the page
        /// where the drag began. Example: a drag begun on page 2 goes to page 3 however far it
        /// moved.
        /// </summary>
        private void NextScreenCommand()
        {
            if (_currentScreen < _screens - 1)
            {
                _lerp = true;
                _lerp_target = _positions[_currentScreen + 1];

                ChangeBulletsInfo(_currentScreen + 1);
            }
        }

        private void PrevScreenCommand()
        {
            if (_currentScreen > 0)
            {
                _lerp = true;
                _lerp_target = _positions[_currentScreen - 1];

                ChangeBulletsInfo(_currentScreen - 1);
            }
        }

        /// <summary>
        /// Linear search for the smallest distance; an empty list returns Vector3.zero.
        /// </summary>
        private Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
        {
            Vector3 closest = Vector3.zero;
            float distance = Mathf.Infinity;

            foreach (Vector3 position in _positions)
            {
                if (Vector3.Distance(start, position) < distance)
                {
                    distance = Vector3.Distance(start, position);
                    closest = position;
                }
            }

            return closest;
        }

        public int CurrentScreen()
        {
            // The page is |offsetMin.x| as a fraction of _containerSize, times the page count,
            // truncated; the clamp keeps it within 0 to _screens - 1. Example: 5 pages, width
            // 10000, offset -6000 gives 6000/10000·5 = 3; offset -10000 clamps to 9999 and gives
            // 4.
            float pos = (float)Math.Abs(_screensContainer.gameObject.GetComponent<RectTransform>().offsetMin.x);
            pos = Mathf.Clamp(pos, 1, _containerSize - 1);// fix begin and end

            float realPos = (pos / _containerSize) * _screens;

            return (int)realPos;
        }

        /// <summary>
        /// changes the bullets on the bottom of the page
        /// </summary>
        /// <param name="currentScreen"></param>
        private void ChangeBulletsInfo(int currentScreen)
        {
            if (this.Pagination)
            {
                //check to make sure a toggle object was added to hook up
                for (int i = 0; i < Pagination.transform.childCount; i++)
                {
                    // Only the toggle whose child index equals currentScreen is on; an
                    // out-of-range index turns them all off.
                    Pagination.transform.GetChild(i).GetComponent<Toggle>().isOn = (currentScreen != i ? false : true);
                }
            }
        }
        /// <summary>
        /// Makes the current Bullet item (for the pagination) be shown as "off", so that another can be turned "on"
        /// </summary>
        private void TurnOffCurrentBullet()
        {
            if (this.Pagination)
            {
                //check to make sure a toggle object was added to hook up
                for (int i = 0; i < Pagination.transform.childCount; i++)
                {
                    Pagination.transform.GetChild(CurrentScreen()).GetComponent<Toggle>().isOn = false;
                }
            }
        }

        private void DistributePages()
        {
            int _offset = 0;
            // Pages sit 2500 units apart from x 0, each sized to this scroller's sizeDelta, and
            // offsetMax.x is set to the last page's x. Example: 5 pages land at 0, 2500, 5000,
            // 7500 and 10000, giving offsetMax.x 10000.
            int _step = 2500;
            int currentX = 0;
            int maxX = 0;
            for (int i = 0; i < _screensContainer.transform.childCount; i++)
            {
                var rt = _screensContainer.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
                currentX = _offset + (i * _step);
                rt.anchoredPosition = new Vector2(currentX, 0);
                rt.sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, gameObject.GetComponent<RectTransform>().sizeDelta.y);
            }

            maxX = currentX + _offset * -1;
            _screensContainer.GetComponent<RectTransform>().offsetMax = new Vector2(maxX, 0);
        }

        #region Interfaces	
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Recorded so OnEndDrag can measure travel and choose between a swipe and a snap.
            _startPosition = _screensContainer.localPosition;
            _fastSwipeCounter = 0;
            _fastSwipeTimer = true;
            _currentScreen = CurrentScreen();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _startDrag = true;
            if (_scroll_rect.horizontal)
            {
                if (UseFastSwipe)
                {
                    //horizontal
                    fastSwipe = false;
                    _fastSwipeTimer = false;
                    // A fast swipe needs both a short drag (at most _fastSwipeTarget frames) and
                    // travel over FastSwipeThreshold. Example: 20 frames and 150 units is a swipe;
                    // 40 frames is a snap whatever the distance.
                    if (_fastSwipeCounter <= _fastSwipeTarget)
                    {
                        if (Math.Abs(_startPosition.x - _screensContainer.localPosition.x) > FastSwipeThreshold)
                        {
                            fastSwipe = true;
                        }
                    }
                    if (fastSwipe)
                    {
                        // Content moving left (x decreasing) means a swipe toward the next page.
                        if (_startPosition.x - _screensContainer.localPosition.x > 0)
                        {
                            NextScreenCommand();
                        }
                        else
                        {
                            PrevScreenCommand();
                        }
                    }
                    else
                    {
                        _lerp = true;
                        _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                    }
                }
                else
                {
                    _lerp = true;
                    _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
                }
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Stops any running lerp so Update does not pull against the drag.
            _lerp = false;
            // _startDrag is reset only in OnEndDrag, so the first OnDrag of each drag re-runs
            // OnBeginDrag and restarts the start position and frame counter.
            if (_startDrag)
            {
                OnBeginDrag(eventData);
                _startDrag = false;
            }
        }

        #endregion
    }

}
