// Does Unity's part for the game: loads the scenes that Scenes builds, runs frames, and turns typed
// lines into the button clicks, keys and waits that a player gives.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Reads console lines until input ends and runs each one as a command, printing the message of any
/// exception and then going on with the next line. Words that are not fixed commands are read as
/// Type.member and resolved by reflection against the game's assembly, with the argument text
/// converted to the needed type.
/// </summary>
public static class Program
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static void Main ()
	{
		Unity_Host.Scene_Builder = Scenes.Build;
		Application.LoadLevel (0);
		string Line;
		while ((Line = Console.ReadLine ()) != null) {
			try {
				// Splitting at the first space only keeps the rest of the line whole, so "pref
				// Name Some Text" yields "pref" and "Name Some Text".
				Run (Line.Trim ().Split (' ', 2));
			} catch (Exception E) {
				Console.WriteLine ("error: " + E.Message);
			}
		}
	}

	static void Run (string[] W)
	{
		string Arg = W.Length > 1 ? W [1] : null;
		switch (W [0]) {
		case "":
			break;
		case "key":
			Unity_Host.Press (Enum.Parse<KeyCode> (Arg));
			break;
		case "wait":
			Wait (float.Parse (Arg, Inv));
			break;
		case "pref":
			string[] P = Arg.Split (' ', 2);
			// "3" is stored as an int and "0.5" as a float, but "1e3" is stored as a string
			// because it has no dot.
			if (int.TryParse (P [1], out int I))
				PlayerPrefs.SetInt (P [0], I);
			else if (P [1].Contains ('.') && float.TryParse (P [1], NumberStyles.Float, Inv, out float F))
				PlayerPrefs.SetFloat (P [0], F);
			else
				PlayerPrefs.SetString (P [0], P [1]);
			break;
		case "load":
			Application.LoadLevel (int.Parse (Arg));
			break;
		case "show":
			if (Arg == null)
				Show ();
			else
				Inspect (GameObject.Find (Arg) ?? throw new Exception ("no active " + Arg));
			break;
		default:
			Click (W [0].Split ('.'), Arg);
			break;
		}
	}

	// Runs frames of 0.02 s for that long.
	public static void Wait (float Seconds)
	{
		// One second gives 50 frames; 0.01 s gives 0.5, which rounds to 0, so no frame runs.
		for (int i = (int)Math.Round (Seconds / 0.02f); i > 0; i--)
			Unity_Host.Run_Frame (0.02f);
	}

	// As a button's On Click: calls the public member of the first active component of that type,
	// or sets the field, as the inspector does.
	static void Click (string[] Name, string Arg)
	{
		// A name without a dot leaves Name [1] out of range, and Main prints that as an error.
		Type T = typeof (Game_Controller).Assembly.GetType (Name [0]);
		Object Target = Object.FindObjectsOfType (T).FirstOrDefault () ?? throw new Exception ("no active " + Name [0]);
		MethodInfo M = T.GetMethod (Name [1]);
		if (M != null) {
			// Every parameter receives the same argument, converted to its own type;
			// DoNotWrapExceptions lets Main print the member's own message.
			M.Invoke (Target, BindingFlags.DoNotWrapExceptions, null, M.GetParameters ().Select (p => Value (p.ParameterType, Arg)).ToArray (), null);
		} else {
			FieldInfo F = T.GetField (Name [1]);
			F.SetValue (Target, Value (F.FieldType, Arg));
		}
	}

	static object Value (Type T, string S)
	{
		// The invariant culture makes "0.5" parse the same under any locale.
		return T == typeof (GameObject) ? GameObject.Find (S) : Convert.ChangeType (S, T, Inv);
	}

	static void Show ()
	{
		foreach (GameObject G in Object.FindObjectsOfType (typeof (GameObject)))
			Console.WriteLine (G.name + " " + G.transform.position + " " + G.GetComponent<UnityEngine.UI.Text> ()?.text + G.GetComponent<UnityEngine.UI.Image> ()?.fillAmount);
		Console.WriteLine ("timeScale " + Time.timeScale + ", level " + Application.loadedLevel);
	}

	static void Inspect (GameObject G)
	{
		foreach (Component C in G.GetComponents<Component> ())
			foreach (FieldInfo F in C.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public))
				Console.WriteLine (C.GetType ().Name + "." + F.Name + " = " + Format (F.GetValue (C)));
	}

	static string Format (object V)
	{
		// Strings are excluded even though they are enumerable, and nested collections print as
		// nested brackets.
		return V is IEnumerable E && !(V is string) ? "[" + string.Join (", ", E.Cast<object> ().Select (Format)) + "]" : V?.ToString ();
	}
}
