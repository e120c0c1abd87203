// Stand-in for the Unity engine's value types and enums: only the members the game's scripts call.
namespace UnityEngine
{
	public record struct Vector2(float x, float y);

	public record struct Vector3(float x, float y, float z);

	public record struct Quaternion(Vector3 eulerAngles)
	{
		public static Quaternion Euler(Vector3 euler) => new(euler);
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color green => new(0f, 1f, 0f);
		public static Color white => new(1f, 1f, 1f);
	}

	public record struct Color32(byte r, byte g, byte b, byte a)
	{
		public static implicit operator Color(Color32 c) => new(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public record struct Rect(float x, float y, float width, float height);

	public enum QueueMode { CompleteOthers, PlayNow }
	public enum WrapMode { Default, Once }
	public enum RuntimePlatform { LinuxPlayer, Android }
	public enum TouchPhase { Began }
	public enum KeyCode { Escape = 27 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class RequireComponentAttribute : System.Attribute
	{
		/// <summary>
		/// The type is ignored: AddComponent adds nothing with it, whereas Unity also adds the
		/// required component.
		/// </summary>
		public RequireComponentAttribute(System.Type type) { }
	}

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class AddComponentMenuAttribute : System.Attribute
	{
		public AddComponentMenuAttribute(string menuName) { }
	}

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class ExecuteInEditModeAttribute : System.Attribute { }
}
