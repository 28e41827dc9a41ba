/*
 * Shows one comic frame: it creates its own sprite object, fades it in, holds it, fades it out and
 * destroys it. StartEvent builds the object and Renderer and must run before the Update enumerator
 * is first stepped, since Update reads Renderer. IsActive drops to false when the hold ends, which
 * lets ComicsEventsQueue start the next event during the fade-out.
 */
using UnityEngine;
using System.Collections;
using System;



public class ComicsFrameEvent: IComicsEvent
{
  public event Action Start;
  public event Action End;

  public float ShowTime { get; set; }
  public float ActiveTime { get; set; }
  public float HideTime { get; set; }

  public bool IsActive { get; set; }
  public bool IsComplete { get; set; }

  public Sprite Sprite { get; set; }
  public Vector3 SpritePosition { get; set; }
  public Vector3 SpriteScale { get; set; }

  public GameObject Parent;
  public GameObject ComicsFrame;
  public SpriteRenderer Renderer;




  public ComicsFrameEvent(float showTime, float activeTime, float hideTime, GameObject parent, Sprite sprite, Vector3 spritePosition, Vector3 spriteScale)
  {
    this.ShowTime = showTime;
    this.ActiveTime = activeTime;
    this.HideTime = hideTime;
    this.Parent = parent;
    this.Sprite = sprite;
    this.SpritePosition = spritePosition;
    this.SpriteScale = spriteScale;
  }


  public void StartEvent()
  {
    IsActive = true;

    ComicsFrame = new GameObject("Frame");
    if(Parent != null)
    {
      ComicsFrame.transform.parent = Parent.transform;
    }
    ComicsFrame.transform.localPosition = SpritePosition;
    ComicsFrame.transform.localScale = SpriteScale;
    
    ComicsFrame.AddComponent<SpriteRenderer>();


    Renderer = ComicsFrame.GetComponent<SpriteRenderer>();
    Renderer.sprite = Sprite;    
    // The frame starts fully transparent so the first Update loop can fade it in.
    Renderer.material.color = new Color(1f, 1f, 1f, 0f);

    if(Start != null)
    { 
      Start();
    }
  }


  public IEnumerable Update()
  {
  
    float showTimer = 0.0f;
    float activeTimer = 0.0f;
    float hideTimer = 0.0f;


    while(showTimer < ShowTime)
    {
      showTimer += Time.deltaTime;
            
      Color color = Renderer.material.color;
      // Mathf.Lerp clamps t to 0..1, so overshoot gives full alpha: ShowTime 0.5 with 0.2 s frames
      // gives 0.4, 0.8, then 1. With ShowTime 0 the loop is skipped, so there is no division by
      // zero and alpha stays 0 until the hide loop sets it.
      color.a = Mathf.Lerp(0f, 1f, showTimer / ShowTime);
    	Renderer.material.color = color;

      yield return null;
    }



    while(activeTimer < ActiveTime)
    {
      activeTimer += Time.deltaTime;
      yield return null;
    }



    // Cleared before the fade-out so the queue can start the next event while this one is still
    // hiding.
    IsActive = false;


    while(hideTimer < HideTime)
    {
      hideTimer += Time.deltaTime;

      Color color = Renderer.material.color;
      // Same clamped fade in reverse; with HideTime 0 the loop is skipped and the object is
      // destroyed at full alpha.
      color.a = Mathf.Lerp(1f, 0f, hideTimer / HideTime);
    	Renderer.material.color = color;
    	yield return null;
    }


    
    if(End != null)
    {  
      End();
    }

    GameObject.Destroy(ComicsFrame);
  }
  
}
