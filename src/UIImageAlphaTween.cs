/*
 * Once StartTween is called, fades this object's Image alpha from CurrentAlpha to TargetAlpha over
 * EffectTime seconds, then invokes Callback and removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIImageAlphaTween : MonoBehaviour {
	public float CurrentAlpha, TargetAlpha;
	public float EffectTime;
	public Action Callback;
	
	private bool _start;
	private float _timer;
	public void StartTween(){
		_start = true;
	}
	public void Update(){
		if(_start){
			if(_timer >= EffectTime){
				if(Callback != null){
					Callback();
				}
				// Destroy takes effect after this frame, so the color is still written once more,
				// with Lerp clamping t to 1.
				Destroy(this);
			}
			Color tmpColor = gameObject.GetComponent<Image>().color;
			tmpColor.a = Mathf.Lerp (CurrentAlpha,TargetAlpha,_timer/EffectTime);
			gameObject.GetComponent<Image>().color = tmpColor;
			_timer += Time.deltaTime;
		}
	}
}
