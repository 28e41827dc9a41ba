// Own blink effect: while BlinkActive is set, the SpriteRenderer on this object fades out and in again and again; clearing it restores full alpha.
using UnityEngine;

public class SpriteBlink : MonoBehaviour
{
	public bool BlinkActive;

	/// <summary>
	/// Seconds of one fade, out or in.
	/// </summary>
	public float BlinkTime = 0.5f;

	private SpriteRenderer _spriteRenderer;
	private bool _blinking;
	private float _timer;

	private void Update()
	{
		if (_spriteRenderer == null)
		{
			_spriteRenderer = GetComponent<SpriteRenderer>();
			if (_spriteRenderer == null)
			{
				return;
			}
		}
		if (BlinkActive)
		{
			_blinking = true;
			_timer += Time.deltaTime;
			// Alpha goes from 1 to 0 over one fade time, then back to 1 over the next.
			float phase = (_timer / BlinkTime) % 2f;
			SetAlpha(phase < 1f ? 1f - phase : phase - 1f);
		}
		else if (_blinking)
		{
			_blinking = false;
			_timer = 0f;
			SetAlpha(1f);
		}
	}

	private void SetAlpha(float alpha)
	{
		Color color = _spriteRenderer.color;
		color.a = alpha;
		_spriteRenderer.color = color;
	}
}
