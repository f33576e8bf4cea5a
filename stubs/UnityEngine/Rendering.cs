// Stand-in for the Unity engine's rendering types. Nothing is drawn: cameras, materials, renderers,
// meshes and textures keep their settings so that the scripts' effects can be read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderTextureFormat { ARGB32 = 0, R8 = 16 }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				return EngineHost.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
					.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		/// <summary>Takes the other camera's settings and its place in the world.</summary>
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView;
			orthographic = other.orthographic;
			orthographicSize = other.orthographicSize;
			cullingMask = other.cullingMask;
			clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor;
			targetTexture = other.targetTexture;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}

		/// <summary>
		/// Draws nothing here. Unity renders the camera's view with the replacement shader.
		/// </summary>
		public void RenderWithShader(Shader shader, string replacementTag) { }

		/// <summary>Screen pixels to the world point z units in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float aspect = Screen.width / (float)Screen.height;
			float x = position.x / Screen.width * 2f - 1f;
			float y = position.y / Screen.height * 2f - 1f;
			float halfHeight = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return transform.position + transform.rotation * new Vector3(x * halfHeight * aspect, y * halfHeight, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
			Vector3 near = orthographic ? ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)) : transform.position;
			return new Ray(near, far - near);
		}
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader shader;
			if (!shaders.TryGetValue(name, out shader))
			{
				// Any name makes and caches a new Shader here. Unity's Shader.Find returns null
				// for a shader it can't find.
				shaders[name] = shader = new Shader { name = name };
			}
			return shader;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Shader shader;
		public int renderQueue = 2000;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name + " (Instance)";
			renderQueue = source.renderQueue;
			vectors = new Dictionary<string, Vector4>(source.vectors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string name, Color value) { vectors[name] = value; }
		public Color GetColor(string name) { return GetVector(name); }
		public void SetVector(string name, Vector4 value) { vectors[name] = value; }

		public Vector4 GetVector(string name)
		{
			Vector4 value;
			return vectors.TryGetValue(name, out value) ? value : new Vector4();
		}

		public void SetTexture(string name, Texture value) { textures[name] = value; }

		public Texture GetTexture(string name)
		{
			Texture value;
			return textures.TryGetValue(name, out value) ? value : null;
		}
	}

	public class Renderer : Component
	{
		Material instance;

		public bool enabled = true;
		public Material sharedMaterial;

		/// <summary>The first read gives the renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (instance == null || sharedMaterial != instance)
				{
					sharedMaterial = instance = new Material(sharedMaterial ?? new Material((Shader)null));
				}
				return instance;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture { }

	public class RenderTexture : Texture
	{
		public RenderTextureFormat format;

		/// <summary>
		/// The depth and readWrite arguments are dropped. Unity's RenderTexture keeps its depth and
		/// colour-space setting.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.ARGB32, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public bool Create() { return true; }
	}

	public static class Graphics
	{
		/// <summary>
		/// Both Blit overloads leave dest unchanged. Unity copies source into dest, through the
		/// material when one is given.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
}
