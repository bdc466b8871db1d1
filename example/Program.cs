/*
 * Drives the game from typed console commands. Main registers the scenes, starts the boot scene,
 * lets 1.5 seconds pass and prints the screen, then reads one command a line until input ends or
 * Host.quitRequested is set. Command splits each line into a verb and an argument and acts through
 * UICamera, Host, UIInput, UISlider or DialogManager. After a successful action it lets 0.2
 * seconds pass; wait, screen, quit and every error return earlier. ShowScreen reports the game
 * state, views, touchable buttons, label texts, immediate-mode GUI texts and any pending dialog.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>The host: registers the scenes, starts the boot scene and plays from typed commands, one a line.</summary>
public static class Program
{
	const string Help = "commands: tap NAME | press NAME | release NAME | slide NAME VALUE | swipe left|right|up|down | tilt X | key KEY | type NAME TEXT | gui TEXT | enable NAME | answer N | wait SECONDS | screen | quit";

	public static void Main(string[] args)
	{
		Scenes.Register();
		Host.Start(Scenes.Boot);
		Host.Run(1.5f);
		Console.WriteLine(ShowScreen());
		string line;
		// The loop stops on end of input, when ReadLine gives null, as well as on a quit request.
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Command(line));
		}
		Host.Quit();
	}

	/// <summary>Carries out one command, then lets a fifth of a second pass; returns what to print.</summary>
	public static string Command(string line)
	{
		// This splits into at most two parts, so "type Name hello" gives verb "type" and arg "Name
		// hello"; an empty line gives no parts and falls to Help.
		string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		// Only the verb is lowercased, so object names in the argument must match exactly.
		string verb = w.Length > 0 ? w[0].ToLowerInvariant() : "", arg = w.Length > 1 ? w[1].Trim() : "";
		string result;
		switch (verb)
		{
			case "tap": result = Touch(arg, go => UICamera.Tap(go)); break;
			case "press": result = Touch(arg, go => UICamera.Press(go, true)); break;
			case "release": result = Touch(arg, go => UICamera.Press(go, false)); break;
			case "slide":
				{
					string[] p = arg.Split(' ');
					float v;
					// The slider is looked up only for exactly two words with a number second, so
					// "slide Volume x" reports no slider.
					GameObject go = p.Length == 2 && float.TryParse(p[1], out v) ? Find(p[0]) : null;
					UISlider s = go == null ? null : go.GetComponent<UISlider>();
					if (s == null) return "no slider " + arg;
					s.sliderValue = float.Parse(p[1]);
					result = "slid " + p[0];
					break;
				}
			case "swipe": result = Swipe(arg); break;
			case "tilt":
				{
					float x;
					if (!float.TryParse(arg, out x)) return Help;
					Host.SetAcceleration(new Vector3(x, 0f, 0f));
					result = "tilted " + x;
					break;
				}
			case "type":
				{
					// The split is in two so the text keeps its spaces: "type Name hello world"
					// types "hello world".
					string[] p = arg.Split(new[] { ' ' }, 2);
					GameObject go = Find(p[0]);
					UIInput input = go == null || p.Length < 2 ? null : go.GetComponent<UIInput>();
					if (input == null) return "no input field " + arg;
					input.Type(p[1]);
					result = "typed into " + p[0];
					break;
				}
			case "gui":
				if (!Host.GUITexts.Contains(arg)) return "no GUI button " + arg;
				Host.PressGUIButton(arg);
				result = "pressed " + arg;
				break;
			case "enable":
				{
					// As the editor's tick box: an object switched off is found below its parent.
					GameObject go = Find(arg) ?? UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.Find(arg)).Where(t => t != null).Select(t => t.gameObject).FirstOrDefault();
					if (go == null) return "nothing named " + arg;
					go.SetActive(true);
					result = "enabled " + arg;
					break;
				}
			case "key":
				{
					KeyCode k;
					// The parse ignores case, so "key escape" finds KeyCode.Escape.
					if (!Enum.TryParse(arg, true, out k)) return "no key " + arg;
					Host.PressKey(k);
					result = "pressed " + k;
					break;
				}
			case "answer":
				{
					int n;
					if (!DialogManager.Instance.HasPendingDialog || !int.TryParse(arg, out n)) return "no dialog to answer";
					DialogManager.Instance.Answer(n);
					result = "answered " + n;
					break;
				}
			case "wait":
				{
					float s;
					if (!float.TryParse(arg, out s)) return Help;
					// Wait returns here, so the usual extra 0.2 seconds is not added on top.
					Host.Run(s);
					return "waited " + s;
				}
			case "screen": return ShowScreen();
			case "quit": Host.Quit(); return "bye";
			default: return Help;
		}
		// This is reached only through a break, so failed commands pass no time.
		Host.Run(0.2f);
		return result;
	}

	/// <summary>An active object by name or path.</summary>
	public static GameObject Find(string name)
	{
		// GameObject.Find sees only active objects; a name with slashes is read as a path.
		return GameObject.Find(name);
	}

	static string Touch(string name, Func<GameObject, bool> touch)
	{
		GameObject go = Find(name);
		if (go == null) return "nothing named " + name;
		// This reports "cannot be touched" when the touch call returns false.
		return touch(go) ? "touched " + name : name + " cannot be touched";
	}

	/// <summary>A finger moves a third of the screen across the middle, over three frames.</summary>
	static string Swipe(string direction)
	{
		Vector2 d;
		switch (direction)
		{
			case "left": d = new Vector2(-1, 0); break;
			case "right": d = new Vector2(1, 0); break;
			case "up": d = new Vector2(0, 1); break;
			case "down": d = new Vector2(0, -1); break;
			default: return Help;
		}
		// On a 1920x1080 screen the finger starts at (960, 540) with a reach of 640, so "right"
		// moves it to (1600, 540).
		Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		float reach = Screen.width / 3f;
		Host.SetTouches(new Touch { phase = TouchPhase.Began, position = start });
		Host.Step(1f / 30f);
		Host.SetTouches(new Touch { phase = TouchPhase.Moved, position = start + d * reach, deltaPosition = d * reach });
		Host.Step(1f / 30f);
		return "swiped " + direction;
	}

	/// <summary>The active views, the buttons a tap reaches, the visible labels' text, the immediate-mode GUI's texts and
	/// any dialog waiting for an answer.</summary>
	public static string ShowScreen()
	{
		StringWriter o = new StringWriter();
		// Without a GameController, the loaded level's name stands in for the state.
		o.WriteLine("state: " + (GameController.GetInstance() != null ? GameController.GetCurrentGameState().ToString() : Application.loadedLevelName));
		o.WriteLine("views: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<UIViewComponent>().Select(v => v.name)));
		// Distinct lists a name once even when several touchable colliders share it.
		o.WriteLine("buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => UICamera.IsTouchable(c.gameObject)).Select(c => c.name).Distinct()));
		foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.enabled && l.text != ""))
			o.WriteLine("  " + l.name + ": " + l.text.Replace("\n", " "));
		if (Host.GUITexts.Count > 0) o.WriteLine("gui: " + string.Join(", ", Host.GUITexts));
		if (DialogManager.Instance.HasPendingDialog)
			o.WriteLine("dialog: " + DialogManager.Instance.PendingMessage + " [" + string.Join(" | ", DialogManager.Instance.PendingButtons.Select((b, i) => i + " " + b)) + "]");
		// TrimEnd drops the last line break.
		return o.ToString().TrimEnd();
	}
}
