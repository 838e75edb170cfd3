// Stand-in for the Unity engine's components that the scripts use: camera, 2D and 3D box
// colliders with ray casts, Animator, MeshRenderer, the legacy GUI types, TextMesh, textures and
// the UI Text and Image. Nothing is drawn; GUI.DrawTexture calls of the last frame are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The scene's first active camera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
				return null;
			}
		}
		/// <summary>The camera's position plus the point's offset from the screen centre, one unit a pixel.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
		}
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), transform.forward); }
	}

	public struct Ray
	{
		public Vector3 origin;
		internal Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>Only a zero direction is served: the active box collider that holds the point.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			foreach (GameObject go in Engine.objects)
			{
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				if (box == null || !go.activeInHierarchy || !box.enabled) continue;
				Vector3 p = go.transform.position;
				if (Math.Abs(origin.x - p.x) <= box.size.x / 2 && Math.Abs(origin.y - p.y) <= box.size.y / 2)
					return new RaycastHit2D { collider = box };
			}
			return new RaycastHit2D();
		}
	}

	public class Collider : Component { }

	/// <summary>An axis-aligned box around the object's position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public struct RaycastHit
	{
		public Vector3 point;
		internal float distance;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>The nearest active box collider along the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (GameObject go in Engine.objects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !go.activeInHierarchy) continue;
				Vector3 c = go.transform.position, h = box.size * 0.5f;
				float near = 0, far = maxDistance;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { c.x - h.x, c.y - h.y, c.z - h.z }, hi = { c.x + h.x, c.y + h.y, c.z + h.z };
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) far = -1; continue; }
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < hitInfo.distance)
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = box };
			}
			return hitInfo.collider != null;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		public bool IsName(string name) { return state == name; }
	}

	/// <summary>No transitions: the current state is the one that the host sets.</summary>
	public class Animator : Behaviour
	{
		public string currentState = "";
		public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		public void SetInteger(string name, int value) { integers[name] = value; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(currentState); }
	}

	public class MeshRenderer : Component
	{
		public bool enabled = true;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		/// <summary>The position as a fraction of the screen, plus the inset.</summary>
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public static class GUI
	{
		public static Color color = Color.white;
		/// <summary>What was drawn in the last frame's OnGUI.</summary>
		public static readonly List<(Rect rect, Texture image, Color color)> drawn = new List<(Rect, Texture, Color)>();
		public static void DrawTexture(Rect position, Texture image) { drawn.Add((position, image, color)); }
		internal static void Clear() { drawn.Clear(); color = Color.white; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour { }
}
