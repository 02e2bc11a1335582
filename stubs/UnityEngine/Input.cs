// Stand-in for the Unity engine (not the engine itself): the input state of one frame, which a host
// program sets before each Engine.Frame.
namespace UnityEngine {
	public enum KeyCode {
		None,
		Escape,
		Space
	}

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		/// <summary>
		/// Set by the host: mouse button 0 held this frame, the key pressed this frame, the text typed.
		/// </summary>
		public static bool mouseHeld;
		public static KeyCode keyPressed;
		public static string inputString = "";
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		static bool heldLastFrame;

		public static int touchCount { get { return touches.Length; } }
		public static bool anyKeyDown { get { return keyPressed != KeyCode.None || inputString != "" || GetMouseButtonDown(0); } }

		public static bool GetKeyDown (KeyCode key) {
			return key != KeyCode.None && key == keyPressed;
		}

		public static bool GetMouseButton (int button) {
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown (int button) {
			return GetMouseButton(button) && !heldLastFrame;
		}

		public static bool GetMouseButtonUp (int button) {
			return button == 0 && !mouseHeld && heldLastFrame;
		}

		internal static void EndFrame () {
			heldLastFrame = mouseHeld;
			keyPressed = KeyCode.None;
			inputString = "";
		}
	}
}
