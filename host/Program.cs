// Stands in for Unity's player: loads scene-menu, then runs frames by the commands read from
// standard input, one a line, until the input ends.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
	public const string Help = "commands: run N | mouse X Y | hold Fire1|Fire2 | release Fire1|Fire2 | key escape | click PATH | show PATH\n";

	static void Main()
	{
		// The save file path is fixed before the first scene loads, so C_SaveLoad reads and writes
		// SaveData.xml in an atoms folder under the user's local application data.
		Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "atoms");
		Start();
		string line;
		// Runs until standard input ends. A command that returns an empty string prints nothing,
		// so only help, error and show replies produce output.
		while ((line = Console.ReadLine()) != null)
			Console.Write(Command(line));
	}

	public static void Start()
	{
		Scenes.Register();
		Application.LoadLevel("scene-menu");
		// The first frame loads the scene, the second starts it, before any input.
		Application.Frame(0);
		Application.Frame(0);
	}

	public static string Command(string line)
	{
		// Runs of spaces give no empty words. A blank line has no words, so FirstOrDefault gives
		// null and the switch falls through to Help.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Find sees only active objects, so a button on a hidden panel gets the not-found reply
		// below.
		GameObject gob = words.Length > 1 ? GameObject.Find(words[1]) : null;
		switch (words.FirstOrDefault())
		{
			case "run":
				// Each frame is 1/60 second before time scale, so run 60 advances one second of
				// game time. A count of zero or less runs no frame.
				for (int i = int.Parse(words[1]); i > 0; i--)
					Application.Frame(1 / 60f);
				return "";
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				return "";
			case "hold":
				Input.s_Held.Add(words[1]);
				return "";
			case "release":
				Input.s_Held.Remove(words[1]);
				return "";
			case "key":
				// The engine clears these at the end of every frame, so a key counts only during
				// the next frame that runs.
				Input.s_KeysDown.Add(words[1]);
				return "";
			case "click" when gob != null:
				gob.GetComponent<UIButton>().Click();
				return "";
			case "show" when gob != null:
				return Show(words[1], gob);
			case "click":
			case "show":
				return "no active object at " + words.ElementAtOrDefault(1) + "\n";
		}
		return Help;
	}

	/// <summary>Each component's public fields and values, as an inspector shows them.</summary>
	static string Show(string path, GameObject gob)
	{
		StringBuilder text = new StringBuilder(path + "\n  position = " + gob.transform.position + "\n");
		foreach (Component c in gob.GetComponents(typeof(Component)))
		{
			text.Append("  " + c.GetType().Name + "\n");
			foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				text.Append("    " + field.Name + " = " + Format(field.GetValue(c)) + "\n");
		}
		return text.ToString();
	}

	static string Format(object value)
	{
		// A 9 by 16 sequence prints as nine strings of 16 marks each: x for a note and a dot for
		// none.
		if (value is bool[,] grid)
			return string.Join(" ", Enumerable.Range(0, grid.GetLength(0)).Select(row => string.Concat(Enumerable.Range(0, grid.GetLength(1)).Select(step => grid[row, step] ? 'x' : '.'))));
		if (value is Material material)
			return material.color.ToString();
		if (value is GameObject gob && gob)
			return gob.name + " at " + gob.transform.position;
		// A destroyed object prints as null. Blank meshes and clips have no name, so they print
		// their type name.
		if (value is UnityEngine.Object o)
			return o ? o.name ?? o.GetType().Name : "null";
		if (value is UserData || value is UserData.SaveData)
			return "{ " + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + " = " + Format(f.GetValue(value)))) + " }";
		// Strings are enumerable too, so they are kept out here and printed whole.
		if (value is IEnumerable list && !(value is string))
			return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
		return value == null ? "null" : value.ToString();
	}
}
