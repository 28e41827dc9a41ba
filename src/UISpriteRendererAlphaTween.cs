/*
 * Once StartTween is called, fades this object's SpriteRenderer alpha from CurrentAlpha to
 * TargetAlpha over EffectTime seconds, then invokes Callback and removes itself.
 */
using UnityEngine;
using System;

public class UISpriteRendererAlphaTween : MonoBehaviour {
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
				// The removal lands after this frame, so alpha is set once more; Lerp clamps t to
				// 1, leaving TargetAlpha.
				Destroy(this);
			}
			Color tmpColor = gameObject.GetComponent<SpriteRenderer>().color;
			tmpColor.a = Mathf.Lerp (CurrentAlpha,TargetAlpha,_timer/EffectTime);
			gameObject.GetComponent<SpriteRenderer>().color = tmpColor;
			_timer += Time.deltaTime;
		}
	}
}
