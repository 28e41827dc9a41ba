/*
 * An empty comic event: StartEvent does nothing and Update yields once. Because IsActive is never
 * set, the queue treats it as finished on its first step and never raises Start or End.
 */
using UnityEngine;
using System.Collections;
using System;



public class DefaultComicsEvent : IComicsEvent
{
  public event Action Start;
  public event Action End;

  public float ShowTime { get; set; }
  public float ActiveTime { get; set; }
  public float HideTime { get; set; }

  public bool IsActive { get; set; }
  public bool IsComplete { get; set; }


    
  public void StartEvent()
  {

  }


  public IEnumerable Update()
  {
    yield return null;
  }
  
}
