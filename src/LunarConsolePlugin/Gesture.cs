/*
 * Console gestures: None as the zero default, or SwipeDown.
 */
namespace LunarConsolePlugin
{
	public enum Gesture
	{
		None,
		SwipeDown
	}
}
