/*
 * Shows the language popup and waits until the popup invokes StopEvent, which clears IsActive. The
 * coroutine then calls OnFinish. The popup's first argument is passed as null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LoginPageSpace;
using SimpleJSON;

namespace LoginPageSpace
{
    class SelectLanguageEvent : GameEvent
    {
        public SelectLanguageEvent()
            : base()
        {
        }

        public override IEnumerable NextFrame()
        {
            System.Action languageChanged = StopEvent;
            PopupsManager.ShowSelectLanguagePopup(null, languageChanged);


            while (IsActive)
            {
                yield return null;
            }
            OnFinish();

        }

        void StopEvent()
        {
            IsActive = false;
        }
    }
}
