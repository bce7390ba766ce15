// Stand-in for Unity's camera, audio, animation, particle, line, UI and Social parts. None of them
// draws or plays: audio prints the clip it would play, the others keep what they are given.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public class Camera : Component {
		public float orthographicSize = 5;

		/// <summary>The Camera on the active object tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.sObjects) {
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) {
						return go.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		/// <summary>Orthographic: the screen's height spans twice orthographicSize world units.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 eye = transform.position;
			float unit = orthographicSize / (Screen.height / 2f);
			return new Vector3(eye.x + (position.x - Screen.width / 2f) * unit, eye.y + (position.y - Screen.height / 2f) * unit, eye.z + position.z);
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public bool isPlaying => false;

		public void PlayOneShot(AudioClip clip) { Console.WriteLine("Sound " + clip?.name); }
	}

	public class Animation : Component {
		public bool isPlaying { get; private set; }

		public bool Play() => isPlaying = true;
	}

	public class Animator : Component {
		public float speed = 1;
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class LineRenderer : Component {
		public float widthMultiplier = 1;
		public Vector3 start, end;

		public void SetPosition(int index, Vector3 position) {
			if (index == 0) {
				start = position;
			} else {
				end = position;
			}
		}
	}

	public class ParticleSystem : Component {
		public int maxParticles = 1000;
		public Transform plane;

		public MainModule main => new MainModule { system = this };
		public CollisionModule collision => new CollisionModule { system = this };

		public struct MainModule {
			internal ParticleSystem system;

			public int maxParticles {
				get => system.maxParticles;
				set => system.maxParticles = value;
			}
		}

		public struct CollisionModule {
			internal ParticleSystem system;

			public void SetPlane(int index, Transform transform) { system.plane = transform; }
		}
	}

	/// <summary>Hands each call on to Active, which starts as a signed-out local platform.</summary>
	public static class Social {
		public static ISocialPlatform Active = new LocalPlatform();

		public static ILocalUser localUser => Active.localUser;
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		class LocalPlatform : ISocialPlatform, ILocalUser {
			public ILocalUser localUser => this;
			public bool authenticated => false;
			public void Authenticate(Action<bool> callback) { callback(false); }
			public void ShowLeaderboardUI() { }
			public void ShowAchievementsUI() { }
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
			public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ShowLeaderboardUI();
		void ShowAchievementsUI();
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class Button : Component {
		public bool interactable = true;
	}
}
