// Plays the game's scenes from typed commands, one a line, until standard input ends:
//   wait S | click X Y | axis NAME V | send OBJECT METHOD [ARG] | load SCENE | pref KEY VALUE | show
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		// Register has to run before the first load, because the engine finds scenes and prefabs
		// only by the names registered there; an unknown scene name just logs an error.
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : "Menu");
		// This first frame runs Start and then Update of the scene's scripts before any command is
		// read, so an immediate "show" already sees what they set up.
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// RemoveEmptyEntries lets runs of spaces separate words and turns a blank line into an
			// empty array, which is skipped.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			// A missing argument (w[1] past the end) or a number that doesn't parse prints the
			// usage and reading goes on; any other exception leaves Main.
			try { Run(w); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + Usage); }
		}
	}

	const string Usage = "wait S | click X Y | axis NAME V | send OBJECT METHOD [ARG] | load SCENE | pref KEY VALUE | show";

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on every machine, whatever its locale uses
	/// as the decimal mark.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "wait": Engine.Wait(Number(w[1])); break;
			// Tap only marks the mouse as down for the next frame, so one frame is played at once
			// to let the scripts see the click.
			case "click": Engine.Tap(Number(w[1]), Number(w[2])); Engine.Frame(); break;
			case "axis": Input.SetAxis(w[1], Number(w[2])); break;
			case "send":
				// OrderBy puts false before true, so among objects sharing the name an active one
				// wins over an inactive one; a stable sort keeps creation order among equals.
				GameObject target = Engine.Objects.Where(g => g.name == w[1]).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
				// With no argument the method gets no value; a whole number such as "send
				// GameManager Fire 3" sends the int 3; anything else is rejoined with single
				// spaces, so "hello  world" arrives as "hello world".
				if (target == null) Console.WriteLine("No object " + w[1]);
				else if (w.Length < 4) target.SendMessage(w[2]);
				else if (int.TryParse(w[3], out int n)) target.SendMessage(w[2], n);
				else target.SendMessage(w[2], string.Join(" ", w.Skip(3)));
				break;
			case "load": Application.LoadLevel(w[1]); Engine.Frame(); break;
			case "pref":
				// A whole number is stored as an int and anything else as a string of the rest of
				// the line, so "pref level 3" stores 3, while "pref level 3.5" stores the text
				// "3.5".
				if (int.TryParse(w[2], out int i)) PlayerPrefs.SetInt(w[1], i);
				else PlayerPrefs.SetString(w[1], string.Join(" ", w.Skip(2)));
				break;
			case "show": Show(); break;
			default: Console.WriteLine("? " + Usage); break;
		}
	}

	/// <summary>
	/// Null prints as an empty text, and newlines are escaped so each object stays on one output
	/// line.
	/// </summary>
	static string Quote(string text) { return " text=\"" + (text ?? "").Replace("\n", "\\n") + "\""; }

	/// <summary>Prints the volume, each active object with what it shows, then what GUI drew in the last frame.</summary>
	static void Show()
	{
		Console.WriteLine("-- t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s volume=" + AudioListener.volume.ToString(CultureInfo.InvariantCulture));
		foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy))
		{
			string s = go.name + " " + go.transform.position;
			Quaternion q = go.transform.rotation;
			// Euler angles are printed only for an object that is turned: the identity rotation
			// has x, y and z all zero.
			if (q.x != 0 || q.y != 0 || q.z != 0) s += " rotation=" + q.eulerAngles;
			// Each component adds at most one item, from the first branch its type matches; other
			// scripts are listed by type name unless it equals the object's name, since Scenes
			// names objects after their main script.
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Text t) s += Quote(t.text);
				else if (c is GUIText gt) s += Quote(gt.text) + " fontSize=" + gt.fontSize;
				else if (c is TextMesh tm) s += Quote(tm.text);
				else if (c is GUITexture g) s += " texture=" + (g.texture == null ? "none" : g.texture.name) + " rect=" + g.GetScreenRect() + (g.enabled ? "" : " (hidden)");
				else if (c is Image) s += " image";
				else if (c is Animator a) s += " animator" + (a.enabled ? "" : "(off)") + " state=" + a.currentState + string.Concat(a.integers.Select(p => " " + p.Key + "=" + p.Value));
				else if (c is MeshRenderer r) s += " renderer=" + (r.enabled ? "on" : "off");
				else if (c is MonoBehaviour m && m.GetType().Name != go.name) s += " [" + m.GetType().Name + "]";
			}
			Console.WriteLine(s);
		}
		// The engine clears this list just before each frame's OnGUI pass, so it holds only what
		// the last frame drew.
		foreach (var d in GUI.drawn)
			Console.WriteLine("GUI " + d.image.name + " at " + d.rect + " alpha " + d.color.a.ToString("0.##", CultureInfo.InvariantCulture));
	}
}
