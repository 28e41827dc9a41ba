// Stand-in for NGUI's controls and layout helpers (UIButton, UIToggle, UISlider, UIGrid, UIRoot, UIPlayTween, UIPlaySound): they keep their state.
using UnityEngine;

// The root of an NGUI interface.
public class UIRoot : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;

	private bool mEnabled = true;

	public bool isEnabled
	{
		get
		{
			return mEnabled;
		}
		set
		{
			mEnabled = value;
		}
	}
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UISlider : MonoBehaviour
{
	private float mValue;

	// 0..1
	public float value
	{
		get
		{
			return mValue;
		}
		set
		{
			mValue = Mathf.Clamp01(value);
		}
	}
}

// Lays its children out in a row of cells.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public float cellHeight = 200f;

	public bool hideInactive;

	public bool animateSmoothly;

	public void Reposition()
	{
		int index = 0;
		foreach (Transform child in transform)
		{
			if (hideInactive && !child.gameObject.activeSelf)
			{
				continue;
			}
			child.localPosition = new Vector3(index * cellWidth, 0f, child.localPosition.z);
			index++;
		}
	}
}

// Plays the UITweeners of tweenGroup on this object (and its children when includeChildren is set).
public class UIPlayTween : MonoBehaviour
{
	public int tweenGroup;

	public bool includeChildren;

	public void Play(bool forward)
	{
		UITweener[] tweens = includeChildren ? GetComponentsInChildren<UITweener>(true) : GetComponents<UITweener>();
		foreach (UITweener tween in tweens)
		{
			if (tween.tweenGroup == tweenGroup)
			{
				tween.Play(forward);
			}
		}
	}
}

// Plays a sound (state only).
public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;

	public float volume = 1f;

	public void Play()
	{
	}
}
