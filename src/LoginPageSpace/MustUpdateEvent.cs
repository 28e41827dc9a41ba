/*
 * Two blocking events. One shows the mandatory update popup, and the other shows the maintenance
 * popup with MaintenanceTimestamp. Both poll IsActive each frame, nothing in them clears it, and
 * neither calls OnFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LoginPageSpace;

namespace LoginPageSpace
{
    class MustUpdateEvent : GameEvent
    {
        public MustUpdateEvent()
            : base()
        {
        }

        public override IEnumerable NextFrame()
        {
            PopupsManager.ShowNewUpdatePopup();

            while (IsActive)
            {
                yield return null;
            }
        }
    }

    class MaintenanceWaitEvent : GameEvent
    {
        /// <summary>
        /// Must be set before NextFrame runs, because it is passed unchanged to the popup. The
        /// default is 0.
        /// </summary>
        public int MaintenanceTimestamp = 0;
        public MaintenanceWaitEvent()
            : base()
        {
        }

        public override IEnumerable NextFrame()
        {
            PopupsManager.ShowMaintenancePopup(MaintenanceTimestamp);

            while (IsActive)
            {
                yield return null;
            }
        }
    }
}
