// Stand-in for the iTween tweening library (static iTween.MoveTo/ScaleTo/FadeTo/ColorTo/RotateTo/ValueTo/Stop/Hash...): tweens run in simulated time, land on their end value and then send "oncomplete".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each public tween call builds a job through Launch, which marks any running job of the same kind
/// on the same object as done and, on first use, creates the hidden driver whose Update calls Step
/// once a frame. Step skips jobs whose object is inactive and counts down the delay. Once the delay
/// is over, it runs the job's startup closure to read the start values, then applies the eased
/// fraction of elapsed over time. When the time is up, it sets the end value and sends the
/// completion message. Looping jobs run until they are stopped, replaced or their object is
/// destroyed.
/// </summary>
public static class iTween
{
	// One running tween: the kind ("move", "scale", ...) replaces an older tween of the same kind on the same object.
	private sealed class Job
	{
		public GameObject target;

		public string kind;

		public Hashtable args;

		public float time;

		public float delay;

		public string easeType;

		public string loopType;

		public float elapsed;

		public bool started;

		public bool done;

		// Reads the start values when the delay is over and returns the setter for an eased position.
		public Func<Action<float>> startup;

		public Action<float> apply;
	}

	private static readonly List<Job> s_Jobs = new List<Job>();

	/// <summary>
	/// In this stub, one shared object advances every tween, whereas iTween adds its own iTween
	/// component to each tweened object.
	/// </summary>
	private static Driver s_Driver;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = GetBool(args, "islocal");
		Launch(target, "move", args, () =>
		{
			Transform t = target.transform;
			Vector3 from = local ? t.localPosition : t.position;
			Vector3 to = GetVector(args, "position", from);
			return k =>
			{
				Vector3 p = Vector3.LerpUnclamped(from, to, k);
				if (local)
				{
					t.localPosition = p;
				}
				else
				{
					t.position = p;
				}
			};
		});
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args, () =>
		{
			Transform t = target.transform;
			Vector3 from = t.localScale;
			Vector3 to = GetVector(args, "scale", from);
			return k => t.localScale = Vector3.LerpUnclamped(from, to, k);
		});
	}

	// Sets the given scale at once and tweens back to the scale the object had.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Vector3 to = t.localScale;
		Vector3 from = GetVector(args, "scale", to);
		t.localScale = from;
		Launch(target, "scale", args, () => k => t.localScale = Vector3.LerpUnclamped(from, to, k));
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		bool local = GetBool(args, "islocal");
		Launch(target, "rotate", args, () =>
		{
			Transform t = target.transform;
			Vector3 from = local ? t.localEulerAngles : t.eulerAngles;
			Vector3 end = GetVector(args, "rotation", from);
			Vector3 to = new Vector3(from.x + Mathf.DeltaAngle(from.x, end.x), from.y + Mathf.DeltaAngle(from.y, end.y), from.z + Mathf.DeltaAngle(from.z, end.z));
			return k =>
			{
				Vector3 e = Vector3.LerpUnclamped(from, to, k);
				if (local)
				{
					t.localEulerAngles = e;
				}
				else
				{
					t.eulerAngles = e;
				}
			};
		});
	}

	// Turns the object by "amount" (or "x"/"y"/"z") degrees around its own axes.
	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Launch(target, "rotate", args, () =>
		{
			Transform t = target.transform;
			Vector3 from = t.localEulerAngles;
			Vector3 to = from + GetVector(args, "amount", Vector3.zero);
			return k => t.localEulerAngles = Vector3.LerpUnclamped(from, to, k);
		});
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		FadeTo(target, Hash("alpha", alpha, "time", time));
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		float alpha = GetAlpha(args);
		Launch(target, "color", args, () => ColorSetter(target, c =>
		{
			c.a = alpha;
			return c;
		}));
	}

	// Sets the given alpha at once and fades back to the alpha each renderer had.
	public static void FadeFrom(GameObject target, float alpha, float time)
	{
		FadeFrom(target, Hash("alpha", alpha, "time", time));
	}

	public static void FadeFrom(GameObject target, Hashtable args)
	{
		float alpha = GetAlpha(args);
		LaunchFrom(target, args, c =>
		{
			c.a = alpha;
			return c;
		});
	}

	public static void ColorTo(GameObject target, Color color, float time)
	{
		ColorTo(target, Hash("color", color, "time", time));
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		Launch(target, "color", args, () => ColorSetter(target, c => GetColor(args, c)));
	}

	// Sets the given colour at once and tweens back to the colour each renderer had.
	public static void ColorFrom(GameObject target, Color color, float time)
	{
		ColorFrom(target, Hash("color", color, "time", time));
	}

	public static void ColorFrom(GameObject target, Hashtable args)
	{
		LaunchFrom(target, args, c => GetColor(args, c));
	}

	// Tweens a number (int, float, Vector3 or Color) from "from" to "to" and sends each value to "onupdate".
	public static void ValueTo(GameObject target, Hashtable args)
	{
		object from = Get(args, "from");
		object to = Get(args, "to");
		string onUpdate = Get(args, "onupdate") as string;
		GameObject updateTarget = Get(args, "onupdatetarget") as GameObject ?? target;
		Launch(target, "value", args, () => k =>
		{
			object value = Interpolate(from, to, k);
			if (onUpdate != null && updateTarget != null && value != null)
			{
				updateTarget.SendMessage(onUpdate, value, SendMessageOptions.DontRequireReceiver);
			}
		});
	}

	// Stops every tween running on the object (no callbacks).
	public static void Stop(GameObject target)
	{
		foreach (Job job in s_Jobs)
		{
			if (job.target == target)
			{
				job.done = true;
			}
		}
	}

	public static void Stop()
	{
		foreach (Job job in s_Jobs)
		{
			job.done = true;
		}
	}

	private static void LaunchFrom(GameObject target, Hashtable args, Func<Color, Color> fromColor)
	{
		List<SpriteRenderer> renderers = Renderers(target);
		Color[] to = new Color[renderers.Count];
		Color[] from = new Color[renderers.Count];
		for (int i = 0; i < renderers.Count; i++)
		{
			to[i] = renderers[i].color;
			from[i] = fromColor(to[i]);
			renderers[i].color = from[i];
		}
		Launch(target, "color", args, () => k =>
		{
			for (int i = 0; i < renderers.Count; i++)
			{
				if (renderers[i] != null)
				{
					renderers[i].color = Color.LerpUnclamped(from[i], to[i], k);
				}
			}
		});
	}

	// The sprite renderers a colour tween acts on: the object's and its children's.
	private static List<SpriteRenderer> Renderers(GameObject target)
	{
		// Colour and fade tweens here reach only SpriteRenderers. iTween also tweens the colour of
		// an object's renderer materials, its lights and its GUI text and textures.
		return new List<SpriteRenderer>(target.GetComponentsInChildren<SpriteRenderer>(true));
	}

	private static Action<float> ColorSetter(GameObject target, Func<Color, Color> endColor)
	{
		List<SpriteRenderer> renderers = Renderers(target);
		Color[] from = new Color[renderers.Count];
		Color[] to = new Color[renderers.Count];
		for (int i = 0; i < renderers.Count; i++)
		{
			from[i] = renderers[i].color;
			to[i] = endColor(from[i]);
		}
		return k =>
		{
			for (int i = 0; i < renderers.Count; i++)
			{
				if (renderers[i] != null)
				{
					renderers[i].color = Color.LerpUnclamped(from[i], to[i], k);
				}
			}
		};
	}

	private static void Launch(GameObject target, string kind, Hashtable args, Func<Action<float>> startup)
	{
		if (target == null)
		{
			return;
		}
		foreach (Job old in s_Jobs)
		{
			if (old.target == target && old.kind == kind)
			{
				old.done = true;
			}
		}
		Job job = new Job();
		job.target = target;
		job.kind = kind;
		job.args = args;
		job.time = Math.Max(0f, GetFloat(args, "time", 1f));
		job.delay = Math.Max(0f, GetFloat(args, "delay", 0f));
		object ease = Get(args, "easetype");
		job.easeType = ease != null ? ease.ToString() : "easeOutExpo";
		object loop = Get(args, "looptype");
		job.loopType = loop != null ? loop.ToString() : "none";
		job.startup = startup;
		if (s_Driver == null)
		{
			s_Jobs.Clear();
			GameObject go = new GameObject("[iTween]");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Driver = go.AddComponent<Driver>();
		}
		s_Jobs.Add(job);
	}

	private static void Step(float dt)
	{
		foreach (Job job in s_Jobs.ToArray())
		{
			float step = dt;
			if (job.done)
			{
				continue;
			}
			if (job.target == null)
			{
				job.done = true;
				continue;
			}
			if (!job.target.activeInHierarchy)
			{
				continue;
			}
			if (!job.started)
			{
				if (job.delay > 0f)
				{
					job.delay -= step;
					if (job.delay > 0f)
					{
						continue;
					}
					step = -job.delay;
				}
				job.started = true;
				job.apply = job.startup();
			}
			job.elapsed += step;
			bool looping = job.loopType == "loop" || job.loopType == "pingPong";
			if (!looping && job.elapsed >= job.time)
			{
				job.done = true;
				job.apply(Ease(job.easeType, 1f));
				Complete(job);
				continue;
			}
			float k = 1f;
			if (job.time > 0f)
			{
				int round = (int)(job.elapsed / job.time);
				k = (job.elapsed - round * job.time) / job.time;
				if (job.loopType == "pingPong" && round % 2 == 1)
				{
					k = 1f - k;
				}
			}
			job.apply(Ease(job.easeType, k));
		}
		s_Jobs.RemoveAll(j => j.done);
	}

	// Sends "oncomplete" (with "oncompleteparams") to "oncompletetarget", by default the tweened object.
	private static void Complete(Job job)
	{
		string method = Get(job.args, "oncomplete") as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject receiver = Get(job.args, "oncompletetarget") as GameObject ?? job.target;
		if (receiver == null)
		{
			return;
		}
		object parameters = Get(job.args, "oncompleteparams");
		if (parameters != null)
		{
			receiver.SendMessage(method, parameters, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}

	private static object Interpolate(object from, object to, float k)
	{
		if (from is Vector3 && to is Vector3)
		{
			return Vector3.LerpUnclamped((Vector3)from, (Vector3)to, k);
		}
		if (from is Color && to is Color)
		{
			return Color.LerpUnclamped((Color)from, (Color)to, k);
		}
		if (from == null || to == null)
		{
			return null;
		}
		double a = Convert.ToDouble(from);
		double b = Convert.ToDouble(to);
		double v = a + (b - a) * k;
		if (from is int)
		{
			return (int)Math.Round(v);
		}
		return (float)v;
	}

	private static float Ease(string name, float k)
	{
		switch (name)
		{
			case "linear":
				return k;
			case "easeInQuad":
				return k * k;
			case "easeOutQuad":
				return 1f - (1f - k) * (1f - k);
			case "easeInOutQuad":
				return k < 0.5f ? 2f * k * k : 1f - 2f * (1f - k) * (1f - k);
			case "easeInCubic":
				return k * k * k;
			case "easeOutCubic":
				return 1f - (1f - k) * (1f - k) * (1f - k);
			case "easeInOutCubic":
				return k < 0.5f ? 4f * k * k * k : 1f - 4f * (1f - k) * (1f - k) * (1f - k);
			case "easeInSine":
				return 1f - (float)Math.Cos(k * Math.PI / 2);
			case "easeOutSine":
				return (float)Math.Sin(k * Math.PI / 2);
			case "easeInOutSine":
				return -0.5f * ((float)Math.Cos(Math.PI * k) - 1f);
			case "easeInExpo":
				return k <= 0f ? 0f : (float)Math.Pow(2, 10 * (k - 1));
			case "easeOutExpo":
				return k >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * k);
			// Ease names this stub does not list run linearly. These include iTween's circ, back,
			// bounce, elastic and spring curves.
			default:
				return k;
		}
	}

	// Keys are looked up without regard to case.
	private static object Get(Hashtable args, string key)
	{
		if (args == null)
		{
			return null;
		}
		foreach (DictionaryEntry entry in args)
		{
			string name = entry.Key as string;
			if (name != null && string.Equals(name, key, StringComparison.OrdinalIgnoreCase))
			{
				return entry.Value;
			}
		}
		return null;
	}

	private static float GetFloat(Hashtable args, string key, float fallback)
	{
		object value = Get(args, key);
		return value != null ? Convert.ToSingle(value) : fallback;
	}

	private static bool GetBool(Hashtable args, string key)
	{
		object value = Get(args, key);
		return value != null && Convert.ToBoolean(value);
	}

	private static float GetAlpha(Hashtable args)
	{
		return GetFloat(args, "alpha", GetFloat(args, "amount", 0f));
	}

	// A Vector3 under the key, else the "x"/"y"/"z" keys over the current value.
	private static Vector3 GetVector(Hashtable args, string key, Vector3 current)
	{
		object value = Get(args, key);
		if (value is Vector3)
		{
			return (Vector3)value;
		}
		if (value is Vector2)
		{
			Vector2 v2 = (Vector2)value;
			return new Vector3(v2.x, v2.y, current.z);
		}
		bool add = key == "amount";
		Vector3 result = add ? Vector3.zero : current;
		result.x = GetFloat(args, "x", result.x);
		result.y = GetFloat(args, "y", result.y);
		result.z = GetFloat(args, "z", result.z);
		return result;
	}

	// A Color under "color", else the "r"/"g"/"b"/"a" keys over the current colour.
	private static Color GetColor(Hashtable args, Color current)
	{
		object value = Get(args, "color");
		if (value is Color)
		{
			return (Color)value;
		}
		Color result = current;
		result.r = GetFloat(args, "r", result.r);
		result.g = GetFloat(args, "g", result.g);
		result.b = GetFloat(args, "b", result.b);
		result.a = GetFloat(args, "a", result.a);
		return result;
	}

	// The hidden DontDestroyOnLoad component that advances all iTween tweens once a frame.
	public class Driver : MonoBehaviour
	{
		private void Update()
		{
			Step(Time.deltaTime);
		}

		private void OnDestroy()
		{
			if (s_Driver == this)
			{
				s_Driver = null;
				s_Jobs.Clear();
			}
		}
	}
}
