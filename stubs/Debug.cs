// Stand-in for Unity's UnityEngine.Debug and UnityEngine.Time: console logging (errors also kept in Host.errors) and the frame clock.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }

		public static void LogError(object message)
		{
			string text = Text(message);
			Host.errors.Add(text);
			Console.Error.WriteLine("Error: " + text);
		}

		public static void LogException(Exception exception)
		{
			string text = exception != null ? exception.ToString() : "null exception";
			Host.errors.Add(text);
			Console.Error.WriteLine("Exception: " + text);
		}

		static string Text(object message) { return message != null ? message.ToString() : "Null"; }
	}

	public static class Time
	{
		// Game time in seconds at the start of this frame.
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Host.DefaultFrameTime;
		public static float fixedDeltaTime { get; set; } = Host.DefaultFrameTime;
	}
}
