// The console host: does the engine's part for the game's scripts. It builds each scene's
// objects (Scenes.cs), runs frames at 60 per second and feeds taps, keys and the mouse from
// commands read one a line; what the game prints goes to standard output.
using System;
using System.Globalization;
using UnityEngine;

public static class Host
{
	// The screen size the game sees from the next load on.
	static int screenWidth = Screen.width, screenHeight = Screen.height;

	public static void Main()
	{
		// Prefs are read before any scene is built, since building a scene already runs Awake on
		// the scripts it adds.
		PlayerPrefs.Load();
		Scenes.Register();
		Run("load MainMenu");
		for (string line; (line = Console.ReadLine()) != null; )
			if (!Run(line)) break;
	}

	/// <summary>Carries out one command; false after quit.</summary>
	public static bool Run(string line)
	{
		// Splitting on single spaces with empty entries dropped means a blank line does nothing
		// and is not echoed.
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		Console.WriteLine("> " + line.Trim());
		// The argument is every word after the first, rejoined with single spaces, so "click Main
		// Camera" looks up "Main Camera".
		string arg = w.Length > 1 ? string.Join(" ", w, 1, w.Length - 1) : "";
		switch (w[0])
		{
			case "load":
				int index;
				Screen.width = screenWidth;
				Screen.height = screenHeight;
				// A number picks a scene by its place in Scenes.Register, so "load 2" builds
				// Level1; any other text is taken as a scene name. One frame then runs Start and
				// the first Update.
				if (Engine.Load(int.TryParse(arg, out index) ? (object)index : arg)) Engine.Frame();
				else Console.WriteLine("no scene " + arg + " in this host");
				break;
			case "click":
				// Find skips inactive objects, so a hidden button cannot be clicked.
				GameObject target = GameObject.Find(arg);
				if (target == null) Console.WriteLine("no active object " + arg);
				else
				{
					target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
					Engine.Frame();
				}
				break;
			case "key":
				// Held for one frame and released for the next, so a key command always takes two
				// frames.
				Input.Hold(Key(arg));
				Engine.Frame();
				Input.Release(Key(arg));
				Engine.Frame();
				break;
			case "hold": Input.Hold(Key(arg)); Engine.Frame(); break;
			case "release": Input.Release(Key(arg)); Engine.Frame(); break;
			case "mouse":
				if (w[1] == "up") Input.Mouse(false, Input.mousePosition.x, Input.mousePosition.y);
				else Input.Mouse(w[1] == "down" ? true : (bool?)null, Number(w[2]), Number(w[3]));
				Engine.Frame();
				break;
			case "touch":
				// Any phase word other than down or move ends the touch, and an ended touch reads
				// no coordinates.
				TouchPhase phase = w[1] == "down" ? TouchPhase.Began : w[1] == "move" ? TouchPhase.Moved : TouchPhase.Ended;
				if (Input.Finger(int.Parse(w[2]), phase, phase == TouchPhase.Ended ? new Vector2() : new Vector2(Number(w[3]), Number(w[4])))) Engine.Frame();
				else Console.WriteLine("finger " + w[2] + " is not down");
				break;
			case "screen":
				screenWidth = int.Parse(w[1]);
				screenHeight = int.Parse(w[2]);
				break;
			case "wait":
				// Seconds become a frame count: at 60 frames a second, "wait 0.5" runs 30 frames,
				// and anything under half a frame runs none.
				for (int i = (int)Math.Round(Number(arg) / Time.deltaTime); i > 0; i--) Engine.Frame();
				break;
			case "show": Show(arg); break;
			case "prefs":
				foreach (var p in PlayerPrefs.values) Console.WriteLine(p.Key + " = " + p.Value);
				break;
			case "gui":
				foreach (string d in GUI.drawn) Console.WriteLine(d);
				break;
			case "platform":
				Application.platform = arg == "Android" ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
				break;
			case "online":
				Application.internetReachability = arg == "yes" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				break;
			case "quit":
				Engine.Broadcast("OnApplicationQuit");
				return false;
			default:
				Console.WriteLine("unknown command " + w[0]);
				break;
		}
		return true;
	}

	/// <summary>
	/// Case-insensitive, so "key space" gives KeyCode.Space; a name that is no KeyCode throws.
	/// </summary>
	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }
	/// <summary>
	/// Invariant culture keeps "0.5" a half whatever the machine's locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Show(string name)
	{
		// Unlike click, FindAny also finds inactive objects.
		GameObject g = Engine.FindAny(name);
		if (g == null) { Console.WriteLine("no object " + name); return; }
		string s = name + ": " + (g.activeInHierarchy ? "active" : "inactive") + ", tag " + g.tag + ", position " + g.transform.position;
		TextMesh text = g.GetComponent<TextMesh>();
		if (text != null) s += ", text \"" + text.text + "\"";
		GUITexture texture = g.GetComponent<GUITexture>();
		if (texture != null) s += ", pixel inset " + texture.pixelInset;
		DialogButton button = g.GetComponent<DialogButton>();
		if (button != null) s += ", taps " + (button.isTouchEnabled ? "on" : "off") + (button.isDisabled ? ", disabled" : "") + (button.isSelected ? ", selected" : "");
		Console.WriteLine(s);
	}
}
