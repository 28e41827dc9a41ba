/*
 * Runs game events one after another: ProcessQueue is an endless coroutine that steps the current
 * event's NextFrame once per frame and, when it ends, starts the next queued event.
 */
using System.Collections;
using System.Collections.Generic;

public class GameEventsQueue {
    public GameEvent CurrentEvent = new DefaultGameEvent();
    public Queue<GameEvent> Events = new Queue<GameEvent>();

    public GameEventsQueue() {
    }

    public void AddEvent(GameEvent visualEvent) {
        Events.Enqueue(visualEvent);
    }

    /// <summary>
    /// Moves the new event to the front of the pending queue by draining it, enqueuing the event,
    /// then restoring the rest in order; e.g. pending [A, B] becomes [X, A, B].
    /// </summary>
    public void AddEventAfterCurrent(GameEvent visualEvent) {
        List<GameEvent> tempList = new List<GameEvent>();
        while (Events.Count != 0) {
            tempList.Add(Events.Dequeue());
        }
        Events.Enqueue(visualEvent);
        while (tempList.Count != 0) {
            Events.Enqueue(tempList[0]);
            tempList.RemoveAt(0);
        }
    }

    public IEnumerator ProcessQueue() {
        IEnumerator updateEnumerator = StartNextVisualEvent();
        while (true) {
            // The next event is started in the same frame the current one ends, but its first step
            // runs only on the next pass.
            bool isUpdateEnumeratorFinished = !updateEnumerator.MoveNext();
            if (isUpdateEnumeratorFinished) {
                updateEnumerator = StartNextVisualEvent();
            }
            yield return null;
        }
    }

    public IEnumerator StartNextVisualEvent() {
        // An empty queue gives a DefaultGameEvent, so the loop always has an event to advance.
        CurrentEvent = Events.Count > 0 ? Events.Dequeue() : new DefaultGameEvent();
        CurrentEvent.StartEvent();
        return CurrentEvent.NextFrame().GetEnumerator();
    }
}
