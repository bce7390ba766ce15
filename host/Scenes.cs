// Builds in code what the game's scene files and prefabs hold: the "UI" and "Game" scenes, the
// archer (menu archers, player and the "Opp" prefab), the arrows and the blood. Child order,
// names, tags, layers and serialized fields are the ones the scripts look up.
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Scenes {
	// Layers: each archer's parts and base, and the arrows that must not touch them.
	const int LeftArcher = 8, RightArcher = 9, PlayerArrows = 10, Archer1Arrows = 11, Archer2Arrows = 12, OppArrows = 13;

	static GameObject sMenuArrow, sPlayerArrow, sBlood, sOpp;

	public static void Register() {
		Physics2D.IgnoreLayerCollision(LeftArcher, PlayerArrows);
		Physics2D.IgnoreLayerCollision(RightArcher, OppArrows);
		Physics2D.IgnoreLayerCollision(LeftArcher, Archer1Arrows);
		Physics2D.IgnoreLayerCollision(RightArcher, Archer2Arrows);
		sBlood = Engine.Prefab(new GameObject("Blood"));
		sBlood.AddComponent<ParticleSystem>();
		sMenuArrow = Arrow<MenuAI>("Arrow", 0);
		sPlayerArrow = Arrow<PlayerArrow>("PlayerArrow", PlayerArrows);
		sOpp = Engine.Prefab(Archer("Opp", Vector2.zero, RightArcher, "OppBase"));
		Set(sOpp.AddComponent<OppArrow>(), "mOppArrowClone", Arrow<AiShoot>("OppArrow", OppArrows));
		Engine.RegisterScene("UI", BuildMenu);
		Engine.RegisterScene("Game", BuildGame);
	}

	static void BuildMenu() {
		GameObject canvas = Common();
		Node(canvas, "Background");
		GameObject menu = Node(canvas, "Menu");
		Node(menu, "Title", "Play  GoShop  Setting  Leader  Achiev  Rate");
		Node(menu, "Btn_Play");
		Node(menu, "Btn_GoShop");
		Node(menu, "Btn_Setting");
		Node(Node(menu, "Best"), "Value", "");
		GameObject settings = Node(canvas, "Settings");
		Node(settings, "Title", "Settings: Music  Sound  Back");
		Node(Node(canvas, "Shop"), "Title", "Shop: icon armor N  icon arrow N  Back");
		foreach (string name in new[] { "Armor", "Arrow" }) {
			GameObject screen = Node(canvas, name + "s");
			Node(screen, "Title", name + "s: " + name + "  Back");
			GameObject slots = Node(screen, "Slots");
			for (int i = 0; i < 3; i++) {
				Node(Node(slots, "Slot" + i), "Price", "not free");
			}
		}
		var ui = canvas.GetComponent<UiManager>();
		Tail(canvas, ui, settings);
		Set(ui, "mMenuPlayer1", MenuArcher("Archer1", -4.5f, LeftArcher));
		Set(ui, "mMenuPlayer2", MenuArcher("Archer2", 4.5f, RightArcher));
	}

	static void BuildGame() {
		GameObject canvas = Common();
		Node(canvas, "Background");
		GameObject play = Node(canvas, "Play");
		Node(Node(play, "HeadShots"), "Value", "");
		Node(play, "Kills", "");
		Node(Node(play, "Coins"), "Value", "");
		Node(play, "Btn_Pause");
		GameObject label = Node(play, "HeadShot", "HEADSHOT");
		label.AddComponent<Animation>();
		label.SetActive(false);
		GameObject pause = Node(canvas, "Pause");
		Node(pause, "Title", "Paused: Continue  Back");
		GameObject over = Node(canvas, "GameOver");
		Node(over, "Title", "Game over: Retry  Back  Btn_Reward");
		Node(over, "Panel");
		GameObject stats = Node(over, "Stats");
		foreach (string row in new[] { "Kills", "Best", "HeadShots", "Shots", "Accuracy" }) {
			Node(Node(stats, row), "Value", "");
		}
		GameObject reward = Node(over, "Btn_Reward");
		reward.AddComponent<Button>();
		Node(reward, "Value", "");
		Tail(canvas, canvas.GetComponent<UiManager>(), pause);
		GameObject player = Archer("PlayerArcher", new Vector2(-4.8f, -2f), LeftArcher, "PlayerBase");
		var archer = player.AddComponent<CPlayer>();
		Set(archer, "mDhanush", player.transform.GetChild(9).gameObject);
		Set(archer, "mArrowClone", sPlayerArrow);
		foreach (string clip in new[] { "mClip1", "mClip2", "mClip3", "mClip4" }) {
			Set(archer, clip, new AudioClip { name = clip });
		}
		Set(new GameObject("Spawner").AddComponent<CreateOpp>(), "mOppClone", sOpp);
	}

	/// <summary>Camera, event system, ground and borders, and the canvas with its UiManager.</summary>
	static GameObject Common() {
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<SetScreenRatio>();
		new GameObject("EventSystem").AddComponent<EventSystem>();
		Border("ColliderLower", 0, -4.6f, 30, 2);
		Border("BorderLeft", -8, 0, 2, 30);
		Border("BorderRight", 8, 0, 2, 30);
		Border("BorderTop", 0, 5.5f, 30, 2);
		var canvas = new GameObject("Canvas");
		canvas.AddComponent<UiManager>();
		return canvas;
	}

	/// <summary>The music and sound switches; the canvas's last children, total coins and the not-enough popup; the click sound.</summary>
	static void Tail(GameObject canvas, UiManager ui, GameObject switches) {
		Set(ui, "mObjMusic", Switch(switches, "Music"));
		Set(ui, "mObjSound", Switch(switches, "Sound"));
		GameObject coins = Node(canvas, "Coins");
		Node(coins, "Value", "");
		GameObject notEnough = Node(canvas, "NotEnough", "Not enough coins: Ok");
		notEnough.SetActive(false);
		Set(ui, "mCoinObj", coins);
		Set(ui, "NotEnough", notEnough);
		Set(ui, "mClipClick", new AudioClip { name = "click" });
	}

	static GameObject Switch(GameObject parent, string name) {
		GameObject icon = Node(parent, name);
		Node(icon, "On", name + " on");
		Node(icon, "Off", name + " off").SetActive(false);
		return icon;
	}

	static GameObject MenuArcher(string name, float x, int layer) {
		GameObject archer = Archer(name, new Vector2(x, -2f), layer, "OppBase");
		Set(archer.AddComponent<MenuPlayer>(), "mOppArrowClone", sMenuArrow);
		return archer;
	}

	/// <summary>About 1.8 units high: parts 0-8, the bow 9 with string, nock, rest and full-draw points, and Base 10 with its life bar.</summary>
	static GameObject Archer(string name, Vector2 at, int layer, string baseTag) {
		var root = new GameObject(name) { layer = layer };
		root.transform.position = at;
		root.AddComponent<Animation>();
		var parts = new (string, float, float, float, float)[] {
			("body", 0, 0.05f, 0.3f, 0.6f), ("hip", 0, -0.35f, 0.3f, 0.3f), ("handL", 0.2f, 0.25f, 0.4f, 0.1f),
			("handR", 0.1f, 0.2f, 0.4f, 0.1f), ("handL1", 0.35f, 0.25f, 0.1f, 0.1f), ("head", 0, 0.6f, 0, 0.15f),
			("legL", -0.08f, -0.7f, 0.1f, 0.4f), ("legR", 0.08f, -0.7f, 0.1f, 0.4f), ("neck", 0, 0.4f, 0.1f, 0.1f) };
		for (int i = 0; i < parts.Length; i++) {
			var (partName, x, y, w, h) = parts[i];
			GameObject part = Child(root, partName, x, y);
			part.AddComponent<Rigidbody2D>().gravityScale = 0;
			if (w == 0) {
				part.AddComponent<CircleCollider2D>().radius = h;
			} else {
				part.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
			}
			Set(part.AddComponent<ArrowCollision>(), "mBloodAnim", sBlood);
			if (i == 2 || i == 3) {
				part.AddComponent<HingeJoint2D>();
			}
		}
		GameObject bow = Child(root, "Bow", 0.35f, 0.25f);
		bow.tag = "Dhanush";
		bow.AddComponent<Rigidbody2D>().gravityScale = 0;
		bow.AddComponent<HingeJoint2D>();
		Child(bow, "StringTop", 0.05f, 0.4f).AddComponent<LineRenderer>();
		Child(bow, "Nock", -0.083f, 0).AddComponent<Rigidbody2D>().gravityScale = 0;
		Child(bow, "StringBottom", 0.05f, -0.4f).AddComponent<LineRenderer>();
		Child(bow, "Rest", -0.083f, 0);
		Child(bow, "FullDraw", -0.45f, 0);
		GameObject plinth = Child(root, "Base", 0, -1f);
		plinth.tag = baseTag;
		plinth.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.15f);
		Child(plinth, "Frame", 0, 0);
		Child(plinth, "LifeBar", 0, 0);
		return root;
	}

	/// <summary>An arrow whose trigger sits at its tip, 0.7 units ahead of the nock.</summary>
	static GameObject Arrow<T>(string name, int layer) where T : MonoBehaviour, new() {
		var arrow = Engine.Prefab(new GameObject(name) { layer = layer });
		arrow.AddComponent<Rigidbody2D>();
		var tip = arrow.AddComponent<CircleCollider2D>();
		tip.isTrigger = true;
		tip.radius = 0.12f;
		tip.offset = new Vector2(0.7f, 0);
		arrow.AddComponent<T>();
		return arrow;
	}

	static void Border(string name, float x, float y, float w, float h) {
		var border = new GameObject(name) { tag = "Border" };
		border.transform.position = new Vector2(x, y);
		border.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
	}

	static GameObject Child(GameObject parent, string name, float x, float y) {
		var child = new GameObject(name) { layer = parent.layer };
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector2(x, y);
		return child;
	}

	/// <summary>A UI node; with text, it holds a Text.</summary>
	static GameObject Node(GameObject parent, string name, string text = null) {
		GameObject node = Child(parent, name, 0, 0);
		if (text != null) {
			node.AddComponent<Text>().text = text;
		}
		return node;
	}

	/// <summary>Sets a serialized field, as loading the scene does.</summary>
	static void Set(object target, string field, object value) {
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
