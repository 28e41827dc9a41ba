// Own UI effect helpers (static): fade an Image (through UIImageAlphaTween) or a text Graphic between two alphas, and count a number label up; each runs on a component added to the target's object and then calls back.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class VisualEffects
{
	public static void UIImageChangeAlpha(Image image, float from, float to, float duration, Action onComplete)
	{
		UIImageAlphaTween tween = image.gameObject.AddComponent<UIImageAlphaTween>();
		tween.CurrentAlpha = from;
		tween.TargetAlpha = to;
		tween.EffectTime = duration;
		tween.Callback = onComplete;
		tween.StartTween();
	}

	/// <summary>
	/// Fades the alpha of a text (Text or TextMeshPro) like UIImageAlphaTween fades an Image.
	/// </summary>
	public static void UITextChangeAlpha(Graphic text, float from, float to, float duration, Action onComplete = null)
	{
		GraphicAlphaTween tween = text.gameObject.AddComponent<GraphicAlphaTween>();
		tween.Target = text;
		tween.CurrentAlpha = from;
		tween.TargetAlpha = to;
		tween.EffectTime = duration;
		tween.Callback = onComplete;
	}

	/// <summary>
	/// Counts the label from one number to another over the duration, in the game's number format.
	/// </summary>
	public static void UITextChangeValue(TextMeshProUGUI label, int from, int to, float duration)
	{
		TextValueTween tween = label.gameObject.AddComponent<TextValueTween>();
		tween.Target = label;
		tween.From = from;
		tween.To = to;
		tween.EffectTime = duration;
	}

	public class GraphicAlphaTween : MonoBehaviour
	{
		public Graphic Target;
		public float CurrentAlpha, TargetAlpha;
		public float EffectTime;
		public Action Callback;

		private float _timer;

		public void Update()
		{
			Color color = Target.color;
			color.a = EffectTime > 0f ? Mathf.Lerp(CurrentAlpha, TargetAlpha, _timer / EffectTime) : TargetAlpha;
			Target.color = color;
			if (_timer >= EffectTime)
			{
				Destroy(this);
				if (Callback != null)
				{
					Callback();
				}
				return;
			}
			_timer += Time.deltaTime;
		}
	}

	public class TextValueTween : MonoBehaviour
	{
		public TextMeshProUGUI Target;
		public int From, To;
		public float EffectTime;

		private float _timer;

		public void Update()
		{
			_timer += Time.deltaTime;
			int value = _timer >= EffectTime ? To : (int)Mathf.Lerp(From, To, _timer / EffectTime);
			Target.text = value.ToString(UserData.LocalizationType, LocalizationSettings.CurrentLanguage.CultureInfo);
			if (_timer >= EffectTime)
			{
				Destroy(this);
			}
		}
	}
}
