// Stand-in for the Unity engine (not the engine itself): no renderer, only what the scripts set and
// a host program reads to draw the screen.
namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class Material : Object {
		public Color color;
		public Texture mainTexture;

		public Material () {
		}

		public Material (Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Texture : Object {
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Camera : Component {
		public int pixelWidth, pixelHeight;
		public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }

		public Vector3 ScreenToViewportPoint (Vector3 position) {
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color operator + (Color x, Color y) {
			return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		}

		public static Color operator - (Color x, Color y) {
			return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
		}
	}
}
