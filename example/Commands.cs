// The host's input: plays one typed command through the stand-in engine's frames and input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	/// <summary>
	/// Runs one command line and returns what it prints: the screen for "show", a message for an
	/// unknown command or name, otherwise nothing.
	/// </summary>
	public static string Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// A blank or all-space line prints nothing and runs no frame. Repeated spaces are dropped,
		// so words[0] is always the command.
		if (words.Length == 0) return "";
		try
		{
			switch (words[0])
			{
				case "click":
					// A click takes two frames at one point, the first pressed and the second
					// released.
					Mouse(Point(words, 1), true);
					Mouse(Point(words, 1), false);
					return "";
				case "drag":
					Vector3 from = Point(words, 1), to = Point(words, 3);
					// Eleven pressed frames, for i = 0 to 10, each move a tenth of the way. So
					// "drag 0 0 100 50" holds at (0,0), (10,5) and so on up to (100,50), and one
					// more frame releases, twelve frames in all.
					for (int i = 0; i <= 10; i++) Mouse(new Vector3(from.x + (to.x - from.x) * i / 10, from.y + (to.y - from.y) * i / 10), true);
					Mouse(to, false);
					return "";
				case "key":
					KeyCode key;
					// Enum.TryParse also accepts a plain number, so IsDefined is what turns away a
					// number that names no KeyCode. Names must match in case.
					if (!Enum.TryParse(words[1], out key) || !Enum.IsDefined(typeof(KeyCode), key)) return "unknown key: " + words[1] + "\n";
					// The key is held for one frame and released in the next, so the game sees it
					// go down and then up.
					Input.keysHeld.Add(key);
					Engine.Frame();
					Input.keysHeld.Remove(key);
					Engine.Frame();
					return "";
				case "press":
					// Only an enabled Button with exactly this name counts, and with duplicates
					// the first found wins. Its listeners are invoked directly, with no mouse
					// involved.
					Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1] && b.enabled);
					if (button == null) return "no active button: " + words[1] + "\n";
					button.onClick.Invoke();
					Engine.Frame();
					return "";
				case "toggle":
					Toggle toggle = UnityEngine.Object.FindObjectsOfType<Toggle>().FirstOrDefault(t => t.name == words[1] && t.enabled);
					if (toggle == null) return "no active toggle: " + words[1] + "\n";
					toggle.isOn = !toggle.isOn;
					Engine.Frame();
					return "";
				case "wait":
					float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
					// Runs frames until the summed steps reach the seconds asked, roughly seconds
					// / Engine.step of them. Zero or a negative value runs none.
					for (float t = 0; t < seconds; t += Engine.step) Engine.Frame();
					return "";
				case "show":
					return Show();
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			return "bad arguments: " + line + "\n";
		}
		// Reached only when no case matched, because every case returns.
		return "unknown command: " + words[0] + "\n";
	}

	static Vector3 Point(string[] words, int at)
	{
		return new Vector3(float.Parse(words[at], CultureInfo.InvariantCulture), float.Parse(words[at + 1], CultureInfo.InvariantCulture));
	}

	static void Mouse(Vector3 position, bool held)
	{
		Input.mousePosition = position;
		Input.mouseHeld = held;
		Engine.Frame();
	}

	/// <summary>
	/// What the screen shows, one line each: visible sprites with their screen rectangles (left,
	/// bottom, width, height), images, texts, buttons and toggles, meshes with effects, audio sources
	/// with the last effects they played (at the volume heard), then the
	/// editor's gizmos.
	/// </summary>
	static string Show()
	{
		var screen = new StringBuilder();
		Camera camera = Camera.main;
		// Components that are not Behaviours are listed whatever their state, and Behaviours only
		// while enabled.
		foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>().Where(c => !(c is Behaviour) || ((Behaviour)c).enabled))
		{
			var renderer = c as SpriteRenderer;
			if (renderer != null && renderer.sprite != null)
			{
				Vector3 scale = renderer.transform.lossyScale, centre = renderer.transform.position;
				// Size in world units is pixels / pixelsPerUnit times the scale. A 100 by 140
				// sprite at 100 per unit and scale 1 gives halves of 0.5 and 0.7.
				float halfWidth = renderer.sprite.textureRect.width / renderer.sprite.pixelsPerUnit * scale.x / 2;
				float halfHeight = renderer.sprite.textureRect.height / renderer.sprite.pixelsPerUnit * scale.y / 2;
				// The bottom-left and top-right world corners are mapped to the screen, and width
				// and height are their differences.
				Vector3 low = camera.WorldToScreenPoint(centre - new Vector3(halfWidth, halfHeight));
				Vector3 high = camera.WorldToScreenPoint(centre + new Vector3(halfWidth, halfHeight));
				screen.AppendLine(FormattableString.Invariant($"sprite {c.name} {renderer.sprite.name} {low.x:F0} {low.y:F0} {high.x - low.x:F0} {high.y - low.y:F0}")
					+ (renderer.color.a < 1 ? FormattableString.Invariant($" alpha {renderer.color.a:F2}") : ""));
			}
			if (c is Image image) screen.AppendLine("image " + c.name + " " + (image.sprite ? image.sprite.name : "-") + " " + image.color);
			if (c is Text text) screen.AppendLine("text " + c.name + " \"" + text.text + "\"");
			if (c is Button) screen.AppendLine("button " + c.name);
			if (c is Toggle toggle) screen.AppendLine("toggle " + c.name + (toggle.isOn ? " on" : " off"));
			if (c is AudioSource source)
			{
				// Lists the last three plays. With fewer, Skip gets zero or less and keeps them
				// all.
				screen.AppendLine(FormattableString.Invariant($"audio {c.name} volume {source.volume:F2}{(source.isPlaying ? " playing " + source.clip.name : "")}{(source.loop ? " loop" : "")}")
					+ " last played" + string.Concat(source.played.Skip(source.played.Count - 3).Select(p => FormattableString.Invariant($" {p.Key.name} at {p.Value:F2}"))));
			}
			// For a Graphic with a BaseMeshEffect, this prints the colours of the first two
			// vertices of its built mesh.
			if (c is Graphic graphic && c.GetComponent<BaseMeshEffect>() != null)
			{
				var mesh = graphic.BuildMesh();
				screen.AppendLine("mesh " + c.name + " bottom " + mesh[0].color + " top " + mesh[1].color);
			}
		}
		Engine.DrawGizmos();
		foreach (string shape in Gizmos.drawn) screen.AppendLine("gizmo " + shape);
		// The trailing empty line separates one "show" from the next.
		return screen.AppendLine().ToString();
	}
}
