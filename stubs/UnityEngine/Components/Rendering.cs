// Stand-in for Unity 4's rendering classes (Renderer and its kinds, Material, Shader, Texture, Mesh,
// Camera, Light): data holders, nothing is drawn. Camera projects points for real.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool enabledValue = true;
		Material[] sharedMaterialsValue = new Material[0];
		[System.NonSerialized] bool instanced;
		public bool castShadows;
		public bool receiveShadows;
		public int lightmapIndex = -1;
		public int sortingOrder;

		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public bool isVisible { get { return enabledValue && gameObject.activeInHierarchy; } }

		public Bounds bounds
		{
			get
			{
				Collider c = GetComponent<Collider>();
				return c != null ? c.bounds : new Bounds(transform.position, transform.lossyScale);
			}
		}

		public Material sharedMaterial
		{
			get { return sharedMaterialsValue.Length > 0 ? sharedMaterialsValue[0] : null; }
			set { if (sharedMaterialsValue.Length == 0) sharedMaterialsValue = new Material[1]; sharedMaterialsValue[0] = value; instanced = false; }
		}

		public Material[] sharedMaterials { get { return sharedMaterialsValue; } set { sharedMaterialsValue = value ?? new Material[0]; instanced = false; } }

		public Material material
		{
			get
			{
				if (sharedMaterialsValue.Length == 0) sharedMaterialsValue = new Material[] { new Material(Shader.Find("Diffuse")) };
				InstanceMaterials();
				return sharedMaterialsValue[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get { InstanceMaterials(); return sharedMaterialsValue; }
			set { sharedMaterials = value; }
		}

		void InstanceMaterials()
		{
			if (instanced) return;
			instanced = true;
			for (int i = 0; i < sharedMaterialsValue.Length; i++)
				if (sharedMaterialsValue[i] != null) sharedMaterialsValue[i] = new Material(sharedMaterialsValue[i]);
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public bool updateWhenOffscreen;
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public bool autodestruct;
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		public void SetPosition(int index, Vector3 position) { }
		public void SetVertexCount(int count) { }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public int renderQueue = 2000;

		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}

		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Shader shader;
		public int renderQueue = 2000;

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; colors["_Color"] = Color.white; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			floats = new Dictionary<string, float>(source.floats);
			scales = new Dictionary<string, Vector2>(source.scales);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Material(string contents) : this(Shader.Find("Diffuse")) { }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public bool HasProperty(string propertyName)
		{
			return colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName) || floats.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex" || propertyName == "_TintColor";
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void CopyPropertiesFromMaterial(Material mat) { colors = new Dictionary<string, Color>(mat.colors); textures = new Dictionary<string, Texture>(mat.textures); }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		protected int widthValue = 1, heightValue = 1;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
		public int anisoLevel;
		public virtual int width { get { return widthValue; } set { widthValue = value; } }
		public virtual int height { get { return heightValue; } set { heightValue = value; } }
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			widthValue = width;
			heightValue = height;
			pixels = new Color[width * height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, heightValue - 1) * widthValue + Mathf.Clamp(x, 0, widthValue - 1)]; }
		public void SetPixel(int x, int y, Color color) { pixels[Mathf.Clamp(y, 0, heightValue - 1) * widthValue + Mathf.Clamp(x, 0, widthValue - 1)] = color; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() { }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
	}

	public sealed class MeshFilter : Component
	{
		Mesh meshValue;
		public Mesh sharedMesh { get { return meshValue; } set { meshValue = value; } }
		public Mesh mesh { get { if (meshValue == null) meshValue = new Mesh(); return meshValue; } set { meshValue = value; } }
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public float intensity = 1f;
		public float range = 10f;
		public Color color = Color.white;
		public float spotAngle = 30f;
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		[System.Obsolete("use Camera.fieldOfView instead.")]
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

		public float aspect { get { return (float)pixelWidth / pixelHeight; } set { } }
		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		[System.Obsolete("use Camera.main instead.")]
		public static Camera mainCamera { get { return main; } }

		public static Camera current { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).enabled) list.Add((Camera)o);
				return list.ToArray();
			}
		}

		Matrix4x4 Projection()
		{
			float a = aspect, n = nearClipPlane, f = farClipPlane;
			Matrix4x4 p = Matrix4x4.zero;
			if (orthographic)
			{
				float s = orthographicSize;
				p.m00 = 1f / (s * a); p.m11 = 1f / s; p.m22 = -2f / (f - n); p.m23 = -(f + n) / (f - n); p.m33 = 1f;
			}
			else
			{
				float t = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				p.m00 = t / a; p.m11 = t; p.m22 = -(f + n) / (f - n); p.m23 = -2f * f * n / (f - n); p.m32 = -1f;
			}
			return p;
		}

		Matrix4x4 View()
		{
			Matrix4x4 flip = Matrix4x4.Scale(new Vector3(1f, 1f, -1f));
			return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = View().MultiplyPoint3x4(position);
			Vector4 clip = Projection() * new Vector4(v.x, v.y, v.z, 1f);
			float w = orthographic ? 1f : clip.w;
			if (w == 0f) w = 1e-6f;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float x = position.x * 2f - 1f, y = position.y * 2f - 1f, d = position.z;
			Vector3 local;
			if (orthographic) local = new Vector3(x * orthographicSize * aspect, y * orthographicSize, d);
			else
			{
				float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				local = new Vector3(x * t * aspect * d, y * t * d, d);
			}
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
		public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			if (orthographic)
				return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0f));
		}
	}
}
