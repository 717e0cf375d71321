using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part: loads the game scene, runs the frames, takes typed commands as the
/// player's clicks and prints the screen as text.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Start();
		Console.Write(Screen());
		for (string line; (line = Console.ReadLine()) != null;)
			if (line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line);
				Execute(line);
				Console.Write(Screen());
			}
	}

	public static void Start()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Register("game", GameScene.Build);
		UnityEngine.Application.LoadLevel("game");
		Engine.Step();
	}

	/// <summary>
	/// `wait seconds` runs the frames; `video` plays a rewarded video; `object method [argument]` is
	/// sent to that object's scripts as a button's click, then one frame runs. The argument is a
	/// number, or the name of an object whose script of the parameter's type is passed.
	/// </summary>
	public static void Execute(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words[0] == "wait")
		{
			Engine.Run(float.Parse(words[1]));
			return;
		}
		if (words[0] == "video") AdMob.ShowRewardedVideo();
		else if (!Click(words)) Console.WriteLine("Nothing to click: " + line);
		Engine.Step();
	}

	static bool Click(string[] words)
	{
		var target = words.Length > 1 ? GameObject.Find(words[0]) : null;
		bool clicked = false;
		foreach (var script in target == null ? new MonoBehaviour[0] : target.GetComponents<MonoBehaviour>())
		{
			var method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == words.Length - 2);
			if (method == null) continue;
			clicked = true;
			var args = method.GetParameters().Select(p => Argument(p.ParameterType, words[2])).ToArray();
			try { method.Invoke(script, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}
		return clicked;
	}

	static object Argument(Type type, string word)
	{
		if (type == typeof(GameObject)) return GameObject.Find(word);
		if (typeof(Component).IsAssignableFrom(type)) return GameObject.Find(word)?.GetComponent(type);
		return Convert.ChangeType(word, type);
	}

	/// <summary>The status line, then every active object that shows a label, a sprite or a button, or holds others.</summary>
	public static string Screen()
	{
		var loop = BROAudioPlayer.Instance.loopSource;
		var screen = new StringBuilder();
		screen.AppendLine($"== {Time.time:0.00} s | coins {RewardedVideoController.Instance.currency} | claw {CatchScript.Instance.transform.localPosition}"
			+ $" | bar {BROGame.Instance.scrollBar.value:0.00} | loop {(loop.isPlaying ? loop.clip.name + " pitch " + loop.pitch.ToString("0.00") : "off")}");
		Print(GameObject.Find("UI"), 0, screen);
		return screen.ToString();
	}

	static void Print(GameObject go, int depth, StringBuilder screen)
	{
		var parts = go.GetComponents<MonoBehaviour>().Select(Part).Where(p => p != null).ToList();
		if (parts.Count > 0 || go.transform.childCount > 0)
			screen.AppendLine(new string(' ', depth * 2) + go.name + (parts.Count > 0 ? ": " + string.Join(" ", parts) : ""));
		for (int i = 0; i < go.transform.childCount; i++)
			if (go.transform.GetChild(i).gameObject.activeSelf) Print(go.transform.GetChild(i).gameObject, depth + 1, screen);
	}

	static string Part(MonoBehaviour part) => part switch
	{
		UILabel label => "\"" + label.text + "\"",
		UI2DSprite sprite when sprite.sprite2D != null => "[" + sprite.sprite2D.name + "]",
		UIButton button => button.isEnabled ? "(button)" : "(button off)",
		_ => null,
	};
}
