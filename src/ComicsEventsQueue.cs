/*
 * Runs queued comic events as a coroutine that steps every running event's Update enumerator once
 * per frame and never ends on its own. When a running event turns inactive but is not yet
 * complete, the next queued event is started, so one frame can fade out while the next fades in.
 * CurrentEvents and UpdateEnumerators are parallel lists and must stay index-aligned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class ComicsEventsQueue
{
  public Queue<IComicsEvent> Events = new Queue<IComicsEvent>();
  public List<IEnumerator> UpdateEnumerators;
  public List<IComicsEvent> CurrentEvents = new List<IComicsEvent>();
    

  public ComicsEventsQueue()
  {

  }
    

  public void AddEvent(IComicsEvent comicsEvent)
  {
    Events.Enqueue(comicsEvent);
  }


  public IEnumerator ProcessComicsQueue(bool loop)
  {
    UpdateEnumerators = new List<IEnumerator>();

    IComicsEvent ev = StartNextVisualEvent();

    CurrentEvents.Add(ev);
    UpdateEnumerators.Add(ev.Update().GetEnumerator());
    ev.StartEvent();


    while(true)
    {
      List<int> removeIndexes = new List<int>();
      List<IComicsEvent> addEvents = new List<IComicsEvent>();

        
      // Finished entries are only collected here so indices stay valid during the loop; setting
      // IsComplete makes each event start at most one successor.
      for(var i = 0; i < UpdateEnumerators.Count; i++)
      {
        if(UpdateEnumerators[i].MoveNext())
        {
          //currentEvent is deactivated
          //start Next
          if(!CurrentEvents[i].IsActive && !CurrentEvents[i].IsComplete)
          {
            addEvents.Add(StartNextVisualEvent());
            CurrentEvents[i].IsComplete = true;
          }
        }
        else    
        {
          if(!CurrentEvents[i].IsActive && !CurrentEvents[i].IsComplete)
          {
            addEvents.Add(StartNextVisualEvent());
            CurrentEvents[i].IsComplete = true;
          }
          removeIndexes.Add(i);
        }
      }

      // Removing from the highest index down keeps the remaining collected indices pointing at the
      // right items.
      removeIndexes.Reverse();
      foreach(int index in removeIndexes)
      {
        UpdateEnumerators.RemoveAt(index);
        CurrentEvents.RemoveAt(index);
      }

      // New events are stepped from the next frame on. StartEvent may run after GetEnumerator
      // because an iterator body only runs on the first MoveNext.
      foreach(IComicsEvent e in addEvents)
      {
        CurrentEvents.Add(e);
        UpdateEnumerators.Add(e.Update().GetEnumerator());
        e.StartEvent();
      }

      yield return null;
    }
   
  }


  public IComicsEvent StartNextVisualEvent()
  {
    if(Events.Count > 0)
    {
      return Events.Dequeue();
    }
    // With an empty queue a DefaultComicsEvent is returned; it is never active, so its first step
    // starts the next event, which rechecks the queue each frame.
    return new DefaultComicsEvent();
  }
}
