// Stand-in for the NGUI library: EventDelegate, a callback kept in a list (a tween's onFinished)
// and run when the event happens.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	/// <summary>Runs the callback; false when there is none.</summary>
	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	/// <summary>Two delegates are equal when they call the same method on the same object.</summary>
	public override bool Equals(object obj)
	{
		EventDelegate other = obj as EventDelegate;
		if (other == null) return false;
		if (mCallback == null || other.mCallback == null) return mCallback == other.mCallback;
		return mCallback.Equals(other.mCallback);
	}

	public override int GetHashCode()
	{
		return mCallback == null ? 0 : mCallback.GetHashCode();
	}

	/// <summary>Runs every delegate of the list, in order. The list is copied first, because a
	/// callback may change it.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		List<EventDelegate> copy = new List<EventDelegate>(list);
		for (int i = 0; i < copy.Count; ++i)
		{
			if (copy[i] != null) copy[i].Execute();
		}
	}

	/// <summary>Makes the callback the only one of the list.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>Appends the callback, unless the list already calls it (as NGUI does).</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		return Add(list, new EventDelegate(callback));
	}

	internal static EventDelegate Add(List<EventDelegate> list, EventDelegate del)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			if (del.Equals(list[i])) return list[i];
		}
		list.Add(del);
		return del;
	}
}
