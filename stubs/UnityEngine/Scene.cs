// Stand-in for the Unity engine's rendering and physics components: they hold values and nothing
// more (Camera, Renderer, Material, RenderSettings, LensFlare, Animator, Rigidbody, colliders).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		Rect? _pixelRect;

		public Rect pixelRect
		{
			get { return _pixelRect ?? new Rect(0, 0, Screen.width, Screen.height); }
			set { _pixelRect = value; }
		}

		/// <summary>
		/// Returns the world point unchanged, unlike Unity, which projects it through the camera
		/// into pixel coordinates.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.objects.ToArray())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (Camera c in go.GetComponents<Camera>())
							if (c.enabled) return c;
				return null;
			}
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static Material skybox;
	}

	public class LensFlare : Behaviour
	{
		public float brightness = 1f;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component { }

	public class WheelCollider : Collider { }

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider thisCollider;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}
}
