// The player's commands: invoke a public method of a live component as its button or animation event would, tap a named object, type into an input field, let game time pass.
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
	/// <summary>Runs one command line; false when the player should stop.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		switch (words[0])
		{
		case "click":
			if (words.Length > 1)
			{
				Click(words[1], words.Skip(2).ToArray());
			}
			break;
		case "tap":
			if (words.Length > 1)
			{
				try
				{
					Tap(string.Join(" ", words.Skip(1).ToArray()));
				}
				catch (Exception e)
				{
					// As Unity's event system does, an exception thrown by a tapped object's handler is logged and the game goes on.
					UnityEngine.Debug.LogException(e);
				}
			}
			break;
		case "type":
			if (words.Length > 1)
			{
				TypeText(words[1], string.Join(" ", words.Skip(2).ToArray()));
			}
			break;
		case "wait":
			Wait(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f);
			return true;
		case "quit":
		case "exit":
			return false;
		default:
			Console.WriteLine("[player] unknown command: " + words[0]);
			return true;
		}
		Engine.Frame();
		return true;
	}

	/// <summary>Whether game time keeps pace with the clock, as in Unity (the start); tests let it run as fast as it can.</summary>
	public static bool RealTime;

	/// <summary>Lets that many seconds of game time pass, frame by frame.</summary>
	public static void Wait(float seconds)
	{
		if (!RealTime)
		{
			Engine.Run(seconds);
			return;
		}
		Stopwatch clock = Stopwatch.StartNew();
		int frames = (int)Math.Ceiling(seconds / Engine.FrameTime);
		for (int i = 1; i <= frames && !Engine.QuitRequested; i++)
		{
			Engine.Frame();
			int ahead = (int)(i * Engine.FrameTime * 1000f - clock.ElapsedMilliseconds);
			if (ahead > 0)
			{
				Thread.Sleep(ahead);
			}
		}
	}

	/// <summary>"Type.Method": calls the method on the live component of that type (an active one first), or a static method.</summary>
	public static void Click(string target, string[] args)
	{
		int dot = target.LastIndexOf('.');
		Type type = dot > 0 ? FindType(target.Substring(0, dot)) : null;
		if (type == null)
		{
			Console.WriteLine("[player] no such type: " + target);
			return;
		}
		string name = target.Substring(dot + 1);
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
		if (method == null)
		{
			Console.WriteLine("[player] no such method: " + target);
			return;
		}
		Component component = null;
		if (!method.IsStatic)
		{
			component = Engine.FindComponents(type).OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
			if (component == null)
			{
				Console.WriteLine("[player] no live " + type.Name);
				return;
			}
		}
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
			if (values[i] == null && i < args.Length)
			{
				Console.WriteLine("[player] no active object: " + args[i]);
				return;
			}
		}
		object result;
		try
		{
			result = method.Invoke(component, values);
		}
		catch (TargetInvocationException e)
		{
			// As in Unity, an exception thrown by a button's handler is logged and the game goes on.
			UnityEngine.Debug.LogException(e.InnerException ?? e);
			return;
		}
		if (result is IEnumerator && component is MonoBehaviour)
		{
			((MonoBehaviour)component).StartCoroutine((IEnumerator)result);
		}
	}

	/// <summary>Taps the active object of that name: its mouse and press messages, then its button or event trigger.</summary>
	public static void Tap(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			Console.WriteLine("[player] no active object: " + name);
			return;
		}
		// The pointer goes down on the object's spot on screen, for scripts that read the mouse themselves.
		Camera camera = Camera.main;
		if (camera != null)
		{
			Input.Press(camera.WorldToScreenPoint(go.transform.position));
		}
		go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		PointerEventData pointer = new PointerEventData(EventSystem.current);
		Button button = go.GetComponent<Button>();
		if (button != null)
		{
			button.OnPointerClick(pointer);
		}
		EventTrigger trigger = go.GetComponent<EventTrigger>();
		if (trigger != null)
		{
			trigger.OnPointerDown(pointer);
			trigger.OnPointerUp(pointer);
			trigger.OnPointerClick(pointer);
		}
	}

	/// <summary>Types into the active input field of that name, as the player's keyboard would.</summary>
	public static void TypeText(string name, string text)
	{
		GameObject go = GameObject.Find(name);
		InputField input = go != null ? go.GetComponent<InputField>() : null;
		if (input == null)
		{
			Console.WriteLine("[player] no active input field: " + name);
			return;
		}
		input.text = text;
	}

	private static Type FindType(string name)
	{
		foreach (Assembly assembly in new[] { typeof(UserData).Assembly, typeof(GameObject).Assembly })
		{
			Type type = assembly.GetTypes().FirstOrDefault(t => t.FullName == name || t.Name == name);
			if (type != null)
			{
				return type;
			}
		}
		return null;
	}

	private static object Convert(string text, Type type)
	{
		if (type.IsEnum)
		{
			return Enum.Parse(type, text, true);
		}
		// An object argument (a button handing itself, a tile) is named: the active object of that name, or its component.
		if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
		{
			GameObject go = GameObject.Find(text);
			return go == null || type == typeof(GameObject) ? (object)go : go.GetComponent(type);
		}
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
