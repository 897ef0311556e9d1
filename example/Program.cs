using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then runs frames and reads host events typed on stdin, one a line.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Host.Step();
		string line;
		while (null != (line = Console.ReadLine()))
		{
			if (!Execute(line))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Runs one host event; false after quit.
	/// </summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words[0])
		{
		case "wait":
			Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			break;
		case "tap":
			Tap(Find(words[1]));
			break;
		case "drag":
			Drag(Find(words[1]), float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
			break;
		case "key":
			Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			Host.Step();
			break;
		case "pause":
		case "resume":
			Host.Pause(words[0] == "pause");
			Host.Step();
			break;
		case "send":
			// The engine stand-in turns the argument into the parameter's type.
			Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
			Host.Step();
			break;
		case "look":
			if (words.Length > 1)
			{
				Look(Find(words[1]).transform, 0);
			}
			else
			{
				foreach (GameObject root in Host.Roots)
				{
					Look(root.transform, 0);
				}
			}
			break;
		case "quit":
			Host.Quit();
			return false;
		default:
			Console.WriteLine("Unknown event: " + line);
			break;
		}
		return true;
	}

	static GameObject Find(string path)
	{
		GameObject found = GameObject.Find(path);
		if (null == found)
		{
			throw new ArgumentException("No active object at " + path);
		}
		return found;
	}

	/// <summary>
	/// A touch down on the object's screen position, then up, a frame each.
	/// </summary>
	public static void Tap(GameObject target)
	{
		Vector2 point = UIManager.Instance.UICamera.WorldToScreenPoint(target.transform.position);
		Host.TouchDown(point);
		Host.Step();
		Host.TouchUp();
		Host.Step();
	}

	/// <summary>
	/// A touch down on the object, moved by dx, dy screen pixels over ten frames, then up.
	/// </summary>
	public static void Drag(GameObject target, float dx, float dy)
	{
		Vector2 point = UIManager.Instance.UICamera.WorldToScreenPoint(target.transform.position);
		Host.TouchDown(point);
		Host.Step();
		for (int i = 1; i <= 10; i++)
		{
			Host.TouchMove(point + new Vector2(dx, dy) * (i / 10.0f));
			Host.Step();
		}
		Host.TouchUp();
		Host.Step();
	}

	static string Tint(Color color)
	{
		return color.Equals(Color.white) ? "" : " color=" + color;
	}

	/// <summary>
	/// Prints the active objects under a transform with their texts, sprites and states: the
	/// renderer's stand-in.
	/// </summary>
	static void Look(Transform transform, int depth)
	{
		if (!transform.gameObject.activeSelf)
		{
			return;
		}
		string line = new string(' ', depth * 2) + transform.name;
		UITextField text = transform.GetComponent<UITextField>();
		if (null != text)
		{
			line += " text=\"" + text.text + "\"" + Tint(text.shownColor);
		}
		SpriteRenderer sprite = transform.GetComponent<SpriteRenderer>();
		if (null != sprite && sprite.enabled && null != sprite.sprite)
		{
			line += " sprite=" + sprite.sprite.name + Tint(sprite.color);
		}
		UIButton button = transform.GetComponent<UIButton>();
		if (null != button)
		{
			line += " button=" + button.State;
		}
		Animator animator = transform.GetComponent<Animator>();
		if (null != animator)
		{
			line += " animator=" + animator.GetCurrentStateName();
		}
		line += " at " + transform.position;
		Console.WriteLine(line);
		foreach (Transform child in transform)
		{
			Look(child, depth + 1);
		}
	}
}
