// Stands in for UnityEngine's rendering types: shaders, materials, textures, cameras, meshes, renderers, lights, particles.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		// The same Shader object for the same name.
		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader s) || s == null)
				shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader) { this.shader = shader; }

		// The main texture is the "_MainTex" texture property.
		public Texture mainTexture
		{
			get { textures.TryGetValue("_MainTex", out Texture t); return t; }
			set { textures["_MainTex"] = value; }
		}

		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { colors.TryGetValue(name, out Color c); return c; }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
	}

	public class Texture : Object { }

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { }
	}

	public class Cubemap : Texture { }

	public enum RenderingPath { UsePlayerSettings, Forward }

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public float orthographicSize = 5;
		public int cullingMask = -1;
		public float farClipPlane = 1000;
		public float nearClipPlane = 0.3f;
		public float[] layerCullDistances = new float[32];
		public RenderingPath renderingPath;

		// What a check reads back: no pixels are drawn.
		public Shader replacementShader { get; private set; }
		public string replacementTag { get; private set; }
		public int renderCount { get; private set; }
		public int lastFaceMask { get; private set; }

		public void Render() { renderCount++; }

		public bool RenderToCubemap(Cubemap cubemap)
		{
			renderCount++;
			lastFaceMask = 63;
			return true;
		}

		public bool RenderToCubemap(RenderTexture cubemap, int faceMask = 63)
		{
			renderCount++;
			lastFaceMask = faceMask;
			return true;
		}

		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			replacementShader = shader;
			this.replacementTag = replacementTag;
		}

		public void ResetReplacementShader()
		{
			replacementShader = null;
			replacementTag = null;
		}
	}

	public class Mesh : Object
	{
		int[] m_Triangles = new int[0];

		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Color[] colors { get; set; } = new Color[0];

		// An index outside the vertices logs an error and leaves the triangles unchanged.
		public int[] triangles
		{
			get { return m_Triangles; }
			set
			{
				int count = vertices == null ? 0 : vertices.Length;
				foreach (int i in value ?? new int[0])
				{
					if (i < 0 || i >= count)
					{
						Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
						return;
					}
				}
				m_Triangles = value ?? new int[0];
			}
		}

		public Bounds bounds
		{
			get
			{
				Vector3[] v3 = vertices;
				if (v3 == null || v3.Length == 0)
					return new Bounds(Vector3.zero, Vector3.zero);
				Bounds b = new Bounds(v3[0], Vector3.zero);
				foreach (Vector3 v in v3)
					b.Encapsulate(v);
				return b;
			}
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			m_Triangles = new int[0];
			uv = new Vector2[0];
			normals = new Vector3[0];
			tangents = new Vector4[0];
			colors = new Color[0];
		}

		public void MarkDynamic() { }
	}

	public class MeshFilter : Component
	{
		internal Mesh m_Mesh;
		// Not copied: a copy of this filter reads the mesh it was copied with as not yet its own.
		[System.NonSerialized] bool m_Owned;

		// A new empty mesh is made on first read when there is none, and a copy of it when it is not yet this filter's own.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
					m_Mesh = new Mesh();
				else if (!m_Owned)
					m_Mesh = Instantiate(m_Mesh);
				m_Owned = true;
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				m_Owned = true;
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material sharedMaterial;
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }

		// The world-space box around the MeshFilter's mesh; a zero box at the position without one.
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Mesh m = f != null ? f.m_Mesh : null;
				if (m == null)
					return new Bounds(transform.position, Vector3.zero);
				Bounds local = m.bounds;
				Vector3 min = local.min, max = local.max;
				Bounds b = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
					b.Encapsulate(transform.TransformPoint(corner));
				}
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Projector : Behaviour
	{
		public Material material;
	}

	public class Light : Behaviour
	{
		public Color color = new Color(1, 1, 1);
	}

	public class ParticleSystem : Component
	{
		public int particleCount { get; private set; }

		public void Emit(int count) { particleCount += count; }
	}
}
