// Stand-in for Unity's rendering, audio and animation types: Renderer, Material, textures (content kept as bytes), Graphics, GL, Gizmos, Camera, Sprite, AudioSource, Animator, AnimationCurve.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material material { get { return m_Material; } set { m_Material = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, Texture> m_Textures = new System.Collections.Generic.Dictionary<string, Texture>();
		public Material() { }
		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
	}

	public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

	// The picture content is kept as plain bytes: what LoadImage received, or what was copied in by Blit/ReadPixels.
	public class Texture : Object
	{
		[SerializeField] internal int m_Width, m_Height;
		[SerializeField] internal byte[] m_Content;
		public virtual int width { get { return m_Width; } }
		public virtual int height { get { return m_Height; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		// Keeps the bytes as the content; a PNG header also gives the texture its size, as Unity resizes it.
		public bool LoadImage(byte[] data)
		{
			m_Content = data != null ? (byte[])data.Clone() : new byte[0];
			if (m_Content.Length >= 24 && m_Content[0] == 0x89 && m_Content[1] == (byte)'P' && m_Content[2] == (byte)'N' && m_Content[3] == (byte)'G')
			{
				m_Width = (m_Content[16] << 24) | (m_Content[17] << 16) | (m_Content[18] << 8) | m_Content[19];
				m_Height = (m_Content[20] << 24) | (m_Content[21] << 16) | (m_Content[22] << 8) | m_Content[23];
			}
			return true;
		}

		public byte[] EncodeToPNG() { return m_Content != null ? (byte[])m_Content.Clone() : new byte[0]; }

		// Copies the content of RenderTexture.active into this texture.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture rt = RenderTexture.active;
			if (rt == null) { Debug.LogError("ReadPixels was called without an active RenderTexture"); return; }
			m_Content = rt.m_Content != null ? (byte[])rt.m_Content.Clone() : null;
		}

		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
	}

	public static class Graphics
	{
		// Copies the source content into dest (a null dest draws to the screen: nothing).
		public static void Blit(Texture source, RenderTexture dest)
		{
			if (dest == null) return;
			dest.m_Content = source != null && source.m_Content != null ? (byte[])source.m_Content.Clone() : null;
		}

		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
	}

	public static class GL
	{
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public class Camera : Behaviour
	{
		// The enabled camera on an active object tagged "MainCamera", else null.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.objects)
				{
					if (!go.CompareTag("MainCamera") || !go.activeInHierarchy) continue;
					foreach (Component c in go.m_Components)
						if (c is Camera && ((Camera)c).enabled && !c.m_Destroyed) return (Camera)c;
				}
				return null;
			}
		}
	}

	public class Sprite : Object { }

	public class AudioSource : Behaviour
	{
		[SerializeField] float m_Volume = 1f;
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		// There is no sound device: playing changes nothing.
		public void Play() { }
	}

	public class Animator : Behaviour { }

	[Serializable]
	public class AnimationCurve
	{
	}
}
