// Own one-shot action timer: CreateTimer puts it on a new GameObject of its own, AddAction queues actions whose delays count from StartTimer, StopTimer cancels the pending ones, and the object destroys itself when its last action has run.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Timer : MonoBehaviour
{
	private class TimerAction
	{
		public Action Action;
		public float Delay;
	}

	private readonly List<TimerAction> _actions = new List<TimerAction>();

	private bool _started;

	private float _startTime;

	/// <summary>
	/// The timer lives on its own object, so it keeps running when the object that made it is
	/// hidden or destroyed; a scene load ends it with the rest of the scene.
	/// </summary>
	public static Timer CreateTimer(string name = "Timer")
	{
		GameObject timerObject = new GameObject(name);
		return timerObject.AddComponent<Timer>();
	}

	public void AddAction(Action action, float delay)
	{
		TimerAction timerAction = new TimerAction();
		timerAction.Action = action;
		timerAction.Delay = delay;
		_actions.Add(timerAction);
	}

	public void StartTimer()
	{
		_startTime = Time.time;
		_started = true;
	}

	public void StopTimer()
	{
		_actions.Clear();
		_started = false;
		if (this != null)
		{
			Destroy(gameObject);
		}
	}

	private void Update()
	{
		if (!_started)
		{
			return;
		}
		float elapsed = Time.time - _startTime;
		while (_started && _actions.Count > 0)
		{
			// Due actions run in the order of their delays; each is taken off the list before it
			// runs, so an action that stops or restarts timers cannot run twice.
			TimerAction next = null;
			foreach (TimerAction timerAction in _actions)
			{
				if (timerAction.Delay <= elapsed && (next == null || timerAction.Delay < next.Delay))
				{
					next = timerAction;
				}
			}
			if (next == null)
			{
				return;
			}
			_actions.Remove(next);
			if (next.Action != null)
			{
				next.Action();
			}
		}
		if (_started)
		{
			_started = false;
			Destroy(gameObject);
		}
	}
}

// MiamiSlot.cs imports this namespace; it holds no types.
namespace Assets.Scripts.Engine.Async
{
}
