// The host's commands: each turns typed input into what a player does (touches, keys, the mouse)
// and runs frames; show prints what a player would read.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Commands
{
	public static void Run (string line)
	{
		string[] words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string rest = string.Join (" ", words.Skip (1));
		string middle = string.Join (" ", words.Skip (1).Take (words.Length - 2));
		int last = words.Length > 1 && int.TryParse (words[words.Length - 1], out int n) ? n : 1;
		switch (words[0]) {
		case "frames":
			Frames (last);
			break;
		case "press":
			Touch (rest, 1);
			break;
		case "hold":
			Touch (middle, last);
			break;
		case "send":
			Find (middle)?.SendMessage (words[words.Length - 1]);
			break;
		case "joystick":
			var joystick = Find ("Joystick")?.GetComponent<EasyJoystick> ();
			if (joystick == null)
				break;
			joystick.JoystickTouch = new Vector2 (Number (words[1]), 0);
			Frames (last);
			joystick.JoystickTouch = new Vector2 (0, 0);
			break;
		case "button":
			var button = Find (string.Join (" ", words.Skip (1).Take (words.Length - 3)))?.GetComponent<EasyButton> ();
			if (button == null)
				break;
			button.buttonState = Enum.Parse<EasyButton.ButtonState> (words[words.Length - 2], true);
			Frames (last);
			button.buttonState = EasyButton.ButtonState.None;
			break;
		case "key":
			var key = Enum.Parse<KeyCode> (words[1], true);
			Input.keys.Add (key);
			Input.keysDown.Add (key);
			Frames (words.Length > 2 ? last : 1);
			Input.keys.Remove (key);
			break;
		case "mouse":
			int mouseButton = int.Parse (words[1]);
			Input.mousePosition = new Vector3 (Number (words[2]), Number (words[3]), 0);
			Input.buttons[mouseButton] = Input.buttonsDown[mouseButton] = true;
			Frames (1);
			Input.buttons[mouseButton] = false;
			Input.buttonsUp[mouseButton] = true;
			Frames (1);
			break;
		case "scroll":
			var held = words.Length > 2 ? Enum.Parse<KeyCode> (words[2], true) : KeyCode.None;
			Input.keys.Add (held);
			Input.scrollWheel = Number (words[1]);
			Frames (1);
			Input.keys.Remove (held);
			break;
		case "type":
			Input.inputString = rest.Replace ("\\b", "\b");
			Frames (1);
			break;
		case "show":
			Show (rest);
			break;
		default:
			Console.WriteLine ("unknown command: " + words[0]);
			break;
		}
	}

	static float Number (string word)
	{
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static void Frames (int count)
	{
		for (int i = 0; i < count && !Engine.quit; i++)
			Engine.Frame ();
	}

	static GameObject Find (string name)
	{
		var found = Engine.Find (name);
		if (found == null)
			Console.WriteLine ("no active object named " + name);
		return found;
	}

	/// <summary>A finger on the button: OnPress(true) before each of the frames, then OnPress(false) and one more frame.</summary>
	static void Touch (string name, int frames)
	{
		var target = Find (name);
		if (target == null)
			return;
		for (int i = 0; i < frames; i++) {
			target.SendMessage ("OnPress", true);
			Frames (1);
		}
		target.SendMessage ("OnPress", false);
		Frames (1);
	}

	static void Show (string name)
	{
		Console.WriteLine ("scene " + Scenes.current);
		if (name.Length == 0) {
			foreach (var root in Engine.Roots ())
				Console.WriteLine (Describe (root));
		} else if (Find (name) is GameObject target) {
			ShowTree (target.transform, string.Empty);
		}
	}

	static void ShowTree (Transform target, string indent)
	{
		Console.WriteLine (indent + Describe (target.gameObject));
		foreach (var child in Engine.Children (target))
			ShowTree (child, indent + "  ");
	}

	static string Describe (GameObject target)
	{
		string text = target.GetComponent<UILabel> ()?.text ?? target.GetComponent<TextMesh> ()?.text;
		return target.name + " " + target.transform.position + Drawn (target) + (text == null ? string.Empty : " \"" + text + "\"")
			+ (target.activeSelf ? string.Empty : " (inactive)");
	}

	/// <summary>What is drawn: the renderer's texture, mirrored or hidden, or the camera's orthographic size.</summary>
	static string Drawn (GameObject target)
	{
		var camera = target.GetComponent<Camera> ();
		if (camera != null)
			return " size " + camera.orthographicSize.ToString (CultureInfo.InvariantCulture);
		var renderer = target.GetComponent<Renderer> ();
		if (renderer == null || renderer.material == null)
			return string.Empty;
		return " [" + renderer.material.mainTexture?.name + (target.transform.localScale.x < 0 ? ", mirrored" : string.Empty)
			+ (renderer.enabled ? string.Empty : ", hidden") + "]";
	}
}
