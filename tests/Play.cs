using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new player starting the example host at its menu, driven by the host's commands.
/// </summary>
public abstract class Play
{
	protected Play()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Input.acceleration = Vector3.zero;
		CrossPlatformInputManager.SetAxis("Horizontal", 0);
		Run("seed 7", "load Menu");
	}

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines) Program.Run(line);
	}

	/// <summary>
	/// Active or not, as the scene holds it.
	/// </summary>
	protected static GameObject Obj(string name)
	{
		return Engine.Objects.FirstOrDefault(g => g.name == name);
	}

	protected static string Text(string name)
	{
		return Obj(name).GetComponent<UnityEngine.UI.Text>().text;
	}

	/// <summary>
	/// Chooses a track in the shop and runs the countdown to the start.
	/// </summary>
	protected static void StartRace(int track)
	{
		Run("frames 2", "click Track" + track + " btnSelect", "frames 2", "frames 73");
	}
}
