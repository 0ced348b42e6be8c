// Stand-ins for the outside services that can't be had here: the ad SDK (GBNHZinit, GBNHZshow),
// analytics (LANRIDORFlurry) and cloud sheets (LANRIDORCloud). No network is reached: ads never
// load, events are logged, and sheets are read from their local copies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GBNHZinit
{
	static readonly List<Action<bool>> listeners = new List<Action<bool>>();

	/// <summary>
	/// The listener is called once, on the next frame, with false: no ad network is reachable.
	/// </summary>
	public static void AddOnLoadListener(Action<bool> listener)
	{
		listeners.Add(listener);
		Engine.NextFrame(() => { if (listeners.Remove(listener)) listener(false); });
	}

	public static void RemoveOnLoadListener(Action<bool> listener)
	{
		listeners.Remove(listener);
	}
}

public class GBNHZshow
{
	private static GBNHZshow instance;
	public static GBNHZshow Instance
	{
		get
		{
			if (instance == null) instance = new GBNHZshow();
			return instance;
		}
	}

	public void Show(string placement)
	{
		Debug.Log("Ad not shown (no ad network): " + placement);
	}
}

public class LANRIDORFlurry
{
	private static LANRIDORFlurry instance;
	public static LANRIDORFlurry Instance
	{
		get
		{
			if (instance == null) instance = new LANRIDORFlurry();
			return instance;
		}
	}

	public void pSetEventStr(string name) { Debug.Log("Event: " + name); }
	public void pSetEventKeyVal(string name, string key) { Debug.Log("Event: " + name + " " + key); }
	public void pSetEventNameKeyVal(string name, string key, string value) { Debug.Log("Event: " + name + " " + key + " = " + value); }
}

/// <summary>
/// Books are folders under Sheets beside the program, sheets CSV files in them whose first row
/// names the fields.
/// </summary>
public static class LANRIDORCloud
{
	static readonly List<Action<string, bool>> listeners = new List<Action<string, bool>>();
	static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Sheets"); } }

	/// <summary>
	/// The cloud is out of reach: on the next frame the listener hears (book, false) once for each
	/// book held locally.
	/// </summary>
	public static void AddOnLoadListener(Action<string, bool> listener)
	{
		listeners.Add(listener);
		Engine.NextFrame(() =>
		{
			if (!listeners.Remove(listener) || !Directory.Exists(Folder)) return;
			foreach (string book in Directory.GetDirectories(Folder)) listener(Path.GetFileName(book), false);
		});
	}

	public static void RemoveOnLoadListener(Action<string, bool> listener)
	{
		listeners.Remove(listener);
	}

	public static T[] ReadSheet<T>(string book, string sheet) where T : new()
	{
		string file = Path.Combine(Folder, book, sheet + ".csv");
		if (!File.Exists(file)) return null;
		string[] rows = File.ReadAllLines(file).Where(r => r.Trim() != "").ToArray();
		string[] fields = rows[0].Split(',');
		return rows.Skip(1).Select(row =>
		{
			var item = new T();
			string[] values = row.Split(',');
			for (int i = 0; i < fields.Length && i < values.Length; i++)
			{
				var field = typeof(T).GetField(fields[i].Trim());
				if (field != null) field.SetValue(item, Convert.ChangeType(values[i].Trim(), field.FieldType, CultureInfo.InvariantCulture));
			}
			return item;
		}).ToArray();
	}
}
