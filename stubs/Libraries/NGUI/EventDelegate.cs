// Stand-in for NGUI's EventDelegate: a callback kept in a list (e.g. UITweener.onFinished) and run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private Callback mCallback;

	// A one-shot delegate is taken out of its list after it has run.
	public bool oneShot;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public bool isValid
	{
		get
		{
			return mCallback != null;
		}
	}

	public bool Execute()
	{
		if (mCallback == null)
		{
			return false;
		}
		mCallback();
		return true;
	}

	// Runs every delegate of the list in order; the list may change while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del == null)
			{
				continue;
			}
			del.Execute();
			if (i >= list.Count)
			{
				break;
			}
			if (list[i] != del)
			{
				continue;
			}
			if (del.oneShot)
			{
				list.RemoveAt(i);
				i--;
			}
		}
	}
}
