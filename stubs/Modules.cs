// Stand-in for the Unity engine's UI, navigation and scene modules and for the standard assets'
// cross-platform input, with only the members that the game's scripts and the example host call.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Color color = Color.white;
		public float fillAmount = 1;
		public Sprite sprite;
	}
}

namespace UnityEngine.AI
{
	/// <summary>
	/// Moves its transform straight towards the destination at speed, with no mesh to follow.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float acceleration = 8;
		public float angularSpeed = 120;
		public Vector3 destination;
		public Vector3 velocity;
		private bool moving;

		public void SetDestination(Vector3 target)
		{
			destination = target;
			moving = true;
		}

		public void Stop()
		{
			moving = false;
		}

		internal override void Tick()
		{
			velocity = Vector3.zero;
			if (!enabled || !moving || Time.deltaTime <= 0) return;
			Vector3 way = destination - transform.position;
			Vector3 move = way.normalized * System.Math.Min(speed * Time.deltaTime, way.magnitude);
			transform.position += move;
			velocity = move * (1 / Time.deltaTime);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.Request(Engine.SceneName(sceneBuildIndex));
		}
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>
		/// Holds a virtual axis at a value until it is set again.
		/// </summary>
		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		public static float GetAxis(string name)
		{
			float value;
			return axes.TryGetValue(name, out value) ? value : 0;
		}
	}
}
