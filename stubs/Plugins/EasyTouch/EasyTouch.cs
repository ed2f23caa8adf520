// Stand-in for EasyTouch: swipe directions and the gesture events the game's touch glue listens to; the host raises them.
using System;
using UnityEngine;

public static class EasyTouch
{
	public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight }

	public static event Action<Gesture> On_SwipeEnd;
	public static event Action<Gesture> On_SimpleTap;
	public static event Action<Gesture> On_LongTapStart;
	public static event Action<Gesture> On_LongTapEnd;

	static EasyTouch()
	{
		Host.onReset += () => { On_SwipeEnd = null; On_SimpleTap = null; On_LongTapStart = null; On_LongTapEnd = null; };
	}

	/// <summary>Host call: a finished swipe in that direction, vector in screen pixels.</summary>
	public static void RaiseSwipe(SwipeDirection direction, Vector2 swipeVector)
	{
		Raise(On_SwipeEnd, new Gesture { swipe = direction, swipeVector = swipeVector });
	}

	/// <summary>Host call: a short tap.</summary>
	public static void RaiseTap()
	{
		Raise(On_SimpleTap, new Gesture());
	}

	/// <summary>Host call: a press starts being held.</summary>
	public static void RaiseLongTapStart()
	{
		Raise(On_LongTapStart, new Gesture());
	}

	/// <summary>Host call: the held press is released.</summary>
	public static void RaiseLongTapEnd()
	{
		Raise(On_LongTapEnd, new Gesture());
	}

	static void Raise(Action<Gesture> handlers, Gesture gesture)
	{
		if (handlers != null) handlers(gesture);
	}
}

/// <summary>What a gesture event carries.</summary>
public class Gesture
{
	public EasyTouch.SwipeDirection swipe;
	public Vector2 swipeVector;
}
