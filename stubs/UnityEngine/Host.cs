// Stand-in for what Unity's player and the device hand the scripts (UnityEngine): Screen,
// Application, Time, Input and Debug. The example and tests set them, as the device would.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, Android = 11, LinuxPlayer = 13 }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Screen {
		public static int width, height;
		public static float dpi;
		public static bool fullScreen;
		internal static void Reset() { width = 1280; height = 800; dpi = 160; fullScreen = false; }
		static Screen() { Reset(); }
	}

	public static class Application {
		public static RuntimePlatform platform;
		public static bool isPlaying, isEditor;
		/// <summary>Host side: Quit only records that it was asked.</summary>
		public static bool quitAsked;
		public static void Quit() { quitAsked = true; }
		internal static void Reset() { platform = RuntimePlatform.Android; isPlaying = true; isEditor = false; quitAsked = false; }
		static Application() { Reset(); }
	}

	public static class Time {
		public static int frameCount;
		public static float time;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
		public Touch(int fingerId, Vector2 position, TouchPhase phase) : this() { this.fingerId = fingerId; this.position = position; this.phase = phase; }
	}

	/// <summary>
	/// Keys, mouse and touches as the host sets them for the next frame. As Unity does on a touch
	/// device, the first touch also drives mouse button 0 and mousePosition.
	/// </summary>
	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];
		static bool mouseHeld, mouseHeldBefore;
		public static Vector3 mousePosition;
		public static bool mousePresent, touchSupported;
		public static DeviceOrientation deviceOrientation;

		internal static void Reset() {
			held.Clear(); heldBefore.Clear(); current = new Touch[0];
			mouseHeld = mouseHeldBefore = false; mousePosition = Vector3.zero;
			mousePresent = false; touchSupported = true; deviceOrientation = DeviceOrientation.LandscapeLeft;
		}
		static Input() { Reset(); }

		/// <summary>Host side: holds a key down (true) or lets it go (false) from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		/// <summary>Host side: the mouse's button 0 and position.</summary>
		public static void SetMouse(bool buttonDown, Vector3 position) { mouseHeld = buttonDown; mousePosition = position; }
		/// <summary>Host side: the touches of the next frame; none lifts every finger.</summary>
		public static void SetTouches(params Touch[] touches) {
			current = touches;
			if (touches.Length > 0) {
				mousePosition = touches[0].position;
				mouseHeld = touches[0].phase != TouchPhase.Ended && touches[0].phase != TouchPhase.Canceled;
			} else mouseHeld = false;
		}
		internal static void EndFrame() {
			heldBefore.Clear();
			foreach (KeyCode k in held) heldBefore.Add(k);
			mouseHeldBefore = mouseHeld;
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldBefore.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseHeldBefore; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseHeld && mouseHeldBefore; }
		/// <summary>A new array at each call, as Unity hands out.</summary>
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
	}
}
