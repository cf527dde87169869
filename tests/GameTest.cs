using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine and no saved progress, in the test output folder, with the output captured.</summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter _console = Console.Out;
	protected readonly StringWriter output = new StringWriter ();

	protected GameTest ()
	{
		Directory.SetCurrentDirectory (AppContext.BaseDirectory);
		PlayerPrefs.DeleteAll ();
		Engine.Reset ();
		Console.SetOut (output);
	}

	public void Dispose ()
	{
		Console.SetOut (_console);
	}

	protected int Interstitials { get { return Regex.Matches (output.ToString (), "interstitial").Count; } }

	protected static void Run (params string[] commands)
	{
		foreach (string command in commands)
			Commands.Run (command);
	}

	protected static GameObject Find (string name) { return Engine.Find (name); }

	protected static Transform Player { get { return Find ("Player").transform; } }

	protected static string Label (string name) { return Find (name).GetComponentInChildren<UILabel> ().text; }

	protected static void StartGame ()
	{
		Scenes.Start (Scenes.Game);
		Run ("frames 32");
	}

	protected static void Play (string world, string level)
	{
		StartGame ();
		Run ("press Jugar", "press " + world, "press " + level, "frames 2");
	}

	/// <summary>Starts the tester and clicks the level's name.</summary>
	protected static void Test (string level)
	{
		Scenes.Start (Scenes.Tester);
		Run ("frames 1");
		Click (0, Find (level).transform.position, Camera.main);
		Run ("frames 1");
	}

	/// <summary>A mouse click on the screen pixel where the camera shows this world point.</summary>
	protected static void Click (int button, Vector3 world, Camera camera)
	{
		float width = camera.rect.width * Screen.width, height = camera.rect.height * Screen.height;
		Vector3 centre = camera.transform.position;
		float x = camera.rect.x * Screen.width + ((world.x - centre.x) / (camera.orthographicSize * width / height) + 1) / 2 * width;
		float y = camera.rect.y * Screen.height + ((world.y - centre.y) / camera.orthographicSize + 1) / 2 * height;
		Run (FormattableString.Invariant ($"mouse {button} {x} {y}"));
	}

	protected static int Count (GameObject parent, string name)
	{
		return Engine.Children (parent.transform).Count (c => c.name == name);
	}

	/// <summary>Runs frames until the condition holds, at most the given number.</summary>
	protected static bool Until (Func<bool> condition, int frames = 600)
	{
		for (int i = 0; i < frames && !condition (); i++)
			Engine.Frame ();
		return condition ();
	}
}
