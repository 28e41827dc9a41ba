/*
 * Game event that, on start, fills a fresh queue with one AchievementsEvent per achieved entry.
 * Each frame it starts the queue's next visual event, but only while no popup is showing.
 */
using System.Collections;
using System.Collections.Generic;

public class AddAchievementsEvent: GameEvent {
    public GameEventsQueue Queue;

    public AddAchievementsEvent (GameEventsQueue queue) {
    }

    public override void StartEvent () {
        OnStart();
        Queue = new GameEventsQueue();
        if (AchievementsManager.Achieved.Count > 0) {
            foreach (var achievement in AchievementsManager.Achieved) {
                Queue.AddEvent(new AchievementsEvent(achievement.Type, achievement.Level));
            }
        }
    }

    public override IEnumerable NextFrame () {
        var updateEnumerator = Queue.StartNextVisualEvent();

        while (true) {
            if (!PopupsManager.IsPopupShown) {
                updateEnumerator = Queue.StartNextVisualEvent();
            }
            // Both conditions must hold, so an open popup keeps the event running even after the
            // queue is empty.
            if ((Queue.Events.Count == 0) && (!PopupsManager.IsPopupShown)) {
                break;
            }
            yield return null;
        }
        OnFinish();
    }
}
