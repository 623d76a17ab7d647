// Stand-in for EasyTouch: the simple-tap event that GameManager subscribes to, raised by the host for a tap.
using System;

public class EasyTouch : UnityEngine.MonoBehaviour
{
	public static event Action<Gesture> On_SimpleTap;

	/// <summary>Not EasyTouch: the host's call for one tap.</summary>
	public static void Tap() => On_SimpleTap?.Invoke(new Gesture());

	internal static void Clear() => On_SimpleTap = null;
}

public class Gesture { }
