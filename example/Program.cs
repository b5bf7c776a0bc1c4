// The host: what Unity does for the game. It builds a scene, then reads the player's commands, one a
// line, until the input ends (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	const float Step = 1 / 60f;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "MainMenu");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			Do(line);
		}
		PlayerPrefs.Save();
	}

	public static void Start(string scene)
	{
		Engine.Clear();
		Engine.loadScene = Load;
		Load(scene);
	}

	// A scene is built, then its first frame runs, as Unity does on a load.
	static void Load(string scene)
	{
		Scenes.Build(scene);
		Engine.Frame(Step);
	}

	public static GameObject Find(string name)
	{
		return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	// "<Object> <Method> [<Other>]", "wait <seconds>", "press <button>", "touch <x> <y>" or "show".
	public static void Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "wait":
				for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step); i > 0; i--) Engine.Frame(Step);
				return;
			case "press":
				Input.buttonsDown.Add(words[1]);
				return;
			case "touch":
				Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
				return;
			case "show":
				Show();
				return;
		}
		GameObject target = Find(words[0]);
		if (target == null || words.Length < 2)
		{
			Console.WriteLine("No active object " + words[0] + " (or no method named)");
			return;
		}
		object other = null;
		if (words.Length > 2)
		{
			GameObject hit = Find(words[2]);
			other = words[1].StartsWith("OnCollision") ? new Collision { gameObject = hit } : hit?.GetComponent<Collider>();
		}
		target.SendMessage(words[1], other);
		Engine.Frame(Step);
	}

	static void Show()
	{
		foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null)) Show(o, "");
		foreach (var label in GUI.labels) Console.WriteLine("label \"" + label.text.Replace("\n", "\\n") + "\" at " + label.place.x + ", " + label.place.y);
	}

	// An active object with its place, speed, text and sprite, then its active children.
	static void Show(GameObject o, string indent)
	{
		if (!o.activeSelf) return;
		string line = indent + o.name;
		if (o.transform.position.ToString() != Vector3.zero.ToString()) line += " at " + o.transform.position;
		Rigidbody body = o.GetComponent<Rigidbody>();
		if (body != null && body.velocity.ToString() != Vector3.zero.ToString()) line += " velocity " + body.velocity;
		Text text = o.GetComponent<Text>();
		if (text != null) line += " text \"" + text.text + "\"";
		Sprite sprite = o.GetComponent<Image>()?.overrideSprite ?? o.GetComponent<SpriteRenderer>()?.sprite;
		if (sprite != null) line += (" sprite " + sprite.name).TrimEnd() + " (" + sprite.texture.width + "x" + sprite.texture.height + ")";
		Console.WriteLine(line);
		foreach (Transform child in o.transform) Show(child.gameObject, indent + "  ");
	}
}
