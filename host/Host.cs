// The start: does the Unity player's part for the game. It sets the screen, PlayerPrefs file,
// bundle identifier and seed, loads the "UI" scene, then plays one typed command a line and
// prints what a player would see after each.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Host {
	public Host(int width = 1280, int height = 720, string prefs = "PlayerPrefs.txt", string bundle = "com.example.archery", int seed = 1) {
		Screen.width = width;
		Screen.height = height;
		PlayerPrefs.path = prefs;
		Application.bundleIdentifier = bundle;
		UnityEngine.Random.InitState(seed);
		Scenes.Register();
		Engine.LoadScene("UI");
		Engine.Frame();
	}

	static UiManager Ui => GameObject.Find("Canvas").GetComponent<UiManager>();

	/// <summary>Reads commands until the end of the input or until the game quits.</summary>
	public void Run(TextReader input) {
		Print();
		for (string line; !Application.isQuitting && (line = input.ReadLine()) != null;) {
			Do(line);
		}
	}

	/// <summary>Plays one command, then two frames (a scene load takes one), and prints the screen; false when the command is unknown.</summary>
	public bool Do(string line) {
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
		switch (word.Length > 0 ? word[0] : "") {
			case "wait":
				Wait(Number(1));
				break;
			case "click":
				Ui.OnClick(word[1]);
				break;
			case "icon" when word[1] == "armor":
				Ui.OnClickArmorIcn((int)Number(2));
				break;
			case "icon":
				Ui.OnClickArrowIcn((int)Number(2));
				break;
			case "drag":
				Drag(new Vector2(Number(1), Number(2)), new Vector2(Number(3), Number(4)));
				break;
			case "key":
				Input.keysHeld.Add(Enum.Parse<KeyCode>(word[1]));
				Engine.Frame();
				Input.keysHeld.Clear();
				break;
			case "pause":
				Engine.Broadcast("OnApplicationPause", true);
				break;
			case "resume":
				Engine.Broadcast("OnApplicationPause", false);
				Engine.Broadcast("OnApplicationFocus", true);
				break;
			case "show":
				break;
			default:
				Console.WriteLine("commands: wait S, click NAME, icon armor|arrow N, drag X1 Y1 X2 Y2, key Escape, pause, resume, show");
				return false;
		}
		if (word[0] != "wait" && word[0] != "show") {
			Engine.Frame();
			Engine.Frame();
		}
		if (!Application.isQuitting) {
			Print();
		}
		return true;
	}

	public void Wait(float seconds) {
		for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Application.isQuitting; i++) {
			Engine.Frame();
		}
	}

	/// <summary>Button 0 down at the first point, moved to the second over ten frames, then up.</summary>
	void Drag(Vector2 from, Vector2 to) {
		Input.mouseHeld = true;
		for (int i = 0; i <= 10; i++) {
			Input.mousePosition = from + (to - from) * (i / 10f);
			Engine.Frame();
		}
		Input.mouseHeld = false;
		Engine.Frame();
	}

	/// <summary>The screen, each active text on the canvas, and the archers and arrows.</summary>
	public void Print() {
		Console.WriteLine("== " + UiManager.GameScreen);
		PrintTexts(GameObject.Find("Canvas").transform, "Canvas");
		foreach (GameObject go in Engine.Objects) {
			if (!go.activeInHierarchy) {
				continue;
			} else if (go.GetComponent<CPlayer>() != null || go.GetComponent<OppArrow>() != null || go.GetComponent<MenuPlayer>() != null) {
				float life = 0;
				for (int i = 0; i < go.transform.childCount; i++) {
					if (go.transform.GetChild(i).name == "Base") {
						life = go.transform.GetChild(i).GetChild(1).localScale.x;
					}
				}
				Console.WriteLine($"{go.name} at {go.transform.position} life {life}");
			} else if (go.name.EndsWith("Arrow") && go.GetComponent<Rigidbody2D>() != null && go.transform.parent != null) {
				Console.WriteLine($"{go.name} at {go.transform.position} in {go.transform.parent.name}");
			}
		}
	}

	static void PrintTexts(Transform node, string path) {
		if (node.GetComponent<Text>() != null) {
			Console.WriteLine(path + ": " + node.GetComponent<Text>().text);
		}
		for (int i = 0; i < node.childCount; i++) {
			Transform child = node.GetChild(i);
			if (child.gameObject.activeSelf) {
				PrintTexts(child, path + "/" + child.name);
			}
		}
	}
}
