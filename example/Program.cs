// The example host: in Unity the engine loads the scenes and calls the scripts; here this program
// does that part. It loads the Menu scene, then plays one command a line from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
	/// <summary>
	/// The fixed time step of a frame, in seconds.
	/// </summary>
	public const float Step = 0.05f;

	static Program()
	{
		Engine.AddScene("Menu", Scenes.Menu);
		Engine.AddScene("Game", Scenes.Game);
	}

	public static void Main()
	{
		Engine.Load("Menu");
		string line;
		while (!Application.quitCalled && (line = Console.ReadLine()) != null) Run(line);
	}

	public static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		switch (words[0])
		{
			case "frames":
				for (int i = int.Parse(words[1]); i > 0 && !Application.quitCalled; i--) Engine.Frame(Step);
				break;
			case "click":
				Click(words[1], words[2], words.Length > 3 ? words[3] : null);
				break;
			case "key":
				Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				break;
			case "axis":
				CrossPlatformInputManager.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "seed":
				UnityEngine.Random.InitState(int.Parse(words[1]));
				break;
			case "load":
				Engine.Load(words[1]);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	/// <summary>
	/// As a button's OnClick: a public method of the named object or of one of its scripts.
	/// </summary>
	static void Click(string objectName, string method, string arg)
	{
		GameObject go = Engine.Objects.FirstOrDefault(g => g.name == objectName);
		if (go == null)
		{
			Console.WriteLine("no object " + objectName);
			return;
		}
		foreach (object target in new object[] { go }.Concat(go.GetComponents<MonoBehaviour>()))
		{
			MethodInfo m = target.GetType().GetMethod(method);
			if (m == null) continue;
			ParameterInfo[] p = m.GetParameters();
			object[] args = p.Length == 0 ? null : new[] { Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) };
			m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			return;
		}
		Console.WriteLine("no method " + method + " on " + objectName);
	}

	/// <summary>
	/// Prints what the screen shows: each active object with a text, an image or a renderer.
	/// </summary>
	static void Show()
	{
		Console.WriteLine("--- screen");
		foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy))
		{
			var text = go.GetComponent<Text>();
			var image = go.GetComponent<Image>();
			var renderer = go.GetComponent<SkinnedMeshRenderer>();
			string shown = (text != null ? " text \"" + text.text.Replace("\n", "\\n") + "\"" : "")
				+ (image != null ? " fill " + image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture) + " colour " + image.color + (image.sprite != null ? " sprite " + image.sprite.name : "") : "")
				+ (renderer != null ? " material " + renderer.material : "");
			if (shown != "") Console.WriteLine(go.name + ":" + shown);
		}
	}
}
