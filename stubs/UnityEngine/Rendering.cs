// Stand-in for Unity's cameras, renderers, colliders, textures, materials, displays and physics
// (UnityEngine). Nothing is drawn: cameras keep their settings and do the projection math,
// RenderToCubemap only records the face mask it was asked for, raycasts test collider boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Imitates UnityEngine's camera, renderer, texture, material, display, GUI and physics types.
	/// Camera.main and Physics.RaycastAll both scan Player.objects, so what they find depends on
	/// the scene the host builds there. The host reads back what the player asked for from the
	/// recording fields on Camera, RenderTexture and Display.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, Depth = 3 }
	public enum TextureFormat { RGBA32 = 4 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat }
	public enum TextAlignment { Left }
	public enum TextAnchor { MiddleLeft = 3 }
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, Repaint = 7, Layout = 8 }

	public class Camera : Behaviour {
		public float fieldOfView = 60, nearClipPlane = .3f, farClipPlane = 1000, depth, orthographicSize = 5;
		public float stereoConvergence = 10, stereoSeparation = .022f;
		public bool orthographic, stereoEnabled;
		public int cullingMask = -1, eventMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0, 0, 1, 1);
		float fixedAspect = -1;
		Matrix4x4 projection;
		bool customProjection;
		/// <summary>Host side: the buffers given to SetTargetBuffers.</summary>
		public RenderBuffer targetColorBuffer, targetDepthBuffer;

		public static Camera main {
			get {
				foreach (GameObject g in Player.objects)
					if (g && g.activeInHierarchy && g.tag == "MainCamera") {
						Camera c = g.GetComponent<Camera>();
						if (c && c.enabled) return c;
					}
				return null;
			}
		}
		public float aspect {
			get { return fixedAspect > 0 ? fixedAspect : pixelRect.width / pixelRect.height; }
			set { fixedAspect = value; }
		}
		public Rect pixelRect {
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public Matrix4x4 projectionMatrix {
			// Unless a matrix was assigned, this stub returns the identity, while Unity builds the
			// projection from field of view, aspect and clip planes; setting fieldOfView here
			// never changes it.
			get { return customProjection ? projection : Matrix4x4.identity; }
			set { projection = value; customProjection = true; }
		}

		/// <summary>Copies the other camera's settings, and its transform's position and rotation.</summary>
		public void CopyFrom(Camera other) {
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
			depth = other.depth; orthographicSize = other.orthographicSize; orthographic = other.orthographic;
			cullingMask = other.cullingMask; eventMask = other.eventMask; clearFlags = other.clearFlags;
			targetTexture = other.targetTexture; rect = other.rect; fixedAspect = other.fixedAspect;
			projection = other.projection; customProjection = other.customProjection;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}
		public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer) {
			targetColorBuffer = colorBuffer;
			targetDepthBuffer = depthBuffer;
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) {
			Rect r = pixelRect;
			return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
		}
		Vector3 ViewDirection(Vector3 viewport) {
			float t = Mathf.Tan(fieldOfView * .5f / Mathf.Rad2Deg);
			return new Vector3((viewport.x * 2 - 1) * t * aspect, (viewport.y * 2 - 1) * t, 1);
		}
		public Ray ScreenPointToRay(Vector3 p) {
			return new Ray(transform.position, transform.TransformDirection(ViewDirection(ScreenToViewportPoint(p))));
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			return transform.position + transform.rotation * (ViewDirection(v) * v.z);
		}
		/// <summary>Draws nothing: records on the texture which faces were asked for.</summary>
		public bool RenderToCubemap(RenderTexture cubemap, int faceMask) {
			cubemap.renderedFaceMasks.Add(faceMask);
			return true;
		}
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		Material own;
		/// <summary>The renderer's own copy of the shared material, made on first use.</summary>
		public Material material {
			get {
				if (own == null) { own = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null); sharedMaterial = own; }
				return own;
			}
		}
		/// <summary>
		/// Holds at most one material here, the shared one, while Unity returns every material slot
		/// of the renderer.
		/// </summary>
		public Material[] sharedMaterials { get { return sharedMaterial != null ? new[] { sharedMaterial } : new Material[0]; } }
		/// <summary>The axis-aligned box of the object: centre at its position, size its lossy scale.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class Collider : Component {
		internal Bounds box { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider : Collider { }
	public class Light : Behaviour { }
	public class FlareLayer : Behaviour { }
	public class GUILayer : Behaviour { }
	public class GUITexture : Behaviour {
		public Texture texture;
		public RectOffset border;
		public Color color = Color.grey;
	}
	public class GUIText : Behaviour {
		public string text = string.Empty;
		public Color color = new Color(1, 1, 1, 1);
		public TextAlignment alignment;
		public TextAnchor anchor;
	}

	public class Shader : Object {
		/// <summary>
		/// Always gives a new Shader carrying the name, even for a name that matches no shader,
		/// where Unity's Shader.Find returns null.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		protected IntPtr nativePtr;
		public IntPtr GetNativeTexturePtr() { return nativePtr; }
	}

	public class Texture2D : Texture {
		readonly Color[] pixels;
		static int nextId = 1;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The format and mipmap arguments are ignored in this stub, and the texture keeps one
		/// plain Color per pixel.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width; this.height = height;
			pixels = new Color[width * height];
			nativePtr = (IntPtr)(nextId++);
		}
		public static Texture2D CreateExternalTexture(int width, int height, TextureFormat format, bool mipmap, bool linear, IntPtr nativeTex) {
			Texture2D t = new Texture2D(width, height, format, mipmap);
			t.nativePtr = nativeTex;
			return t;
		}
		/// <summary>Points this texture at another native texture.</summary>
		public void UpdateExternalTexture(IntPtr nativeTex) { nativePtr = nativeTex; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public void Apply() { }
	}

	public class RenderTexture : Texture {
		public int depth;
		public bool isCubemap;
		/// <summary>Host side: the face masks that RenderToCubemap was asked for, in order.</summary>
		public readonly List<int> renderedFaceMasks = new List<int>();
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
	}

	public class Material : Object {
		public Shader shader;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();
		public Vector2 mainTextureOffset;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			shader = source.shader; name = source.name; mainTextureOffset = source.mainTextureOffset;
			textures = new Dictionary<string, Texture>(source.textures);
			floats = new Dictionary<string, float>(source.floats);
			matrices = new Dictionary<string, Matrix4x4>(source.matrices);
		}
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string name, Texture t) { textures[name] = t; }
		public Texture GetTexture(string name) { Texture t; textures.TryGetValue(name, out t); return t; }
		public void SetFloat(string name, float f) { floats[name] = f; }
		public void SetMatrix(string name, Matrix4x4 m) { matrices[name] = m; }
		public Matrix4x4 GetMatrix(string name) { Matrix4x4 m; matrices.TryGetValue(name, out m); return m; }
	}

	public struct RenderBuffer {
		internal Display display;
		internal bool color;
		public bool IsFor(Display d, bool colorBuffer) { return display == d && color == colorBuffer; }
	}

	/// <summary>A display; the host sets Display.displays (one by default).</summary>
	public class Display {
		public static Display[] displays = { new Display() };
		public static Display main { get { return displays[0]; } }
		/// <summary>Host side: whether Activate was called, and the sizes it was given.</summary>
		public bool active;
		public int width, height, refreshRate, renderingWidth, renderingHeight;
		internal static void Reset() { displays = new[] { new Display() }; }
		public RenderBuffer colorBuffer { get { return new RenderBuffer { display = this, color = true }; } }
		public RenderBuffer depthBuffer { get { return new RenderBuffer { display = this, color = false }; } }
		public void Activate() { active = true; }
		public void Activate(int width, int height, int refreshRate) {
			active = true; this.width = width; this.height = height; this.refreshRate = refreshRate;
		}
		public void SetRenderingResolution(int w, int h) { renderingWidth = w; renderingHeight = h; }
	}

	public static class Physics {
		public static RaycastHit[] RaycastAll(Ray ray) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject g in Player.objects.ToArray()) {
				if (!g || !g.activeInHierarchy) continue;
				Collider c = g.GetComponent<Collider>();
				float d;
				if (c && c.box.IntersectRay(ray, out d)) hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
			}
			// Hits are sorted nearest first here, while Unity's RaycastAll gives them in no
			// guaranteed order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(new Ray(origin, direction)); }
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			RaycastHit[] hits = RaycastAll(ray);
			hit = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
	}

	public static class LayerMask {
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string name) { return Array.IndexOf(builtIn, name); }
	}

	public static class RenderSettings {
		public static Color ambientLight = new Color(.2f, .2f, .2f, 1);
	}

	/// <summary>No renderer: these draw nothing.</summary>
	public static class Graphics {
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
	}
	public static class GL {
		public static void InvalidateState() { }
	}
	public static class Gizmos {
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
	public static class GUI {
		public static Color color;
		/// <summary>
		/// Returns the text unchanged, as if nothing was typed, while Unity's GUI.TextField returns
		/// the edited text.
		/// </summary>
		public static string TextField(Rect position, string text, int maxLength) { return text; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Label(Rect position, string text) { }
	}
	public class Event {
		public static Event current = new Event();
		public EventType type = EventType.Layout;
		public Vector2 mousePosition;
	}
}
