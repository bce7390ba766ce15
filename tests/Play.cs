using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host afresh: new PlayerPrefs file, seed 1, the game's statics as at launch.</summary>
public class Play : IDisposable {
	static (FieldInfo field, object value)[] sLaunch = Statics().Select(f => (f, Copy(f.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance)))).ToArray();

	protected StringWriter Out = new StringWriter();
	protected string Prefs = Path.GetTempFileName();
	protected Host Host;

	public Play() {
		File.Delete(Prefs);
		Console.SetOut(Out);
		Start();
	}

	public void Dispose() { File.Delete(Prefs); }

	/// <summary>Starts the host again, as a new process would.</summary>
	protected void Start(int width = 1280, int height = 720) {
		foreach (var (field, value) in sLaunch) {
			field.SetValue(null, Copy(value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
		}
		Out.GetStringBuilder().Clear();
		Host = new Host(width, height, Prefs, "com.example.archery", 1);
	}

	/// <summary>The static fields of the game, the stand-ins and the host, their initializers run.</summary>
	static IEnumerable<FieldInfo> Statics() {
		foreach (Type type in new[] { typeof(UiManager), typeof(Engine), typeof(Host), typeof(GoogleMobileAds.Api.AdRequest), typeof(GooglePlayGames.PlayGamesPlatform) }
			.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.IsGenericTypeDefinition)) {
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly)) {
				yield return field;
			}
		}
	}

	/// <summary>A deep copy, so that each start gets the values as they were at launch.</summary>
	static object Copy(object value, Dictionary<object, object> done) {
		if (value == null || value is string || value is Type || value is Delegate || value.GetType().IsValueType) {
			return value;
		}
		if (done.TryGetValue(value, out object copy)) {
			return copy;
		}
		if (value is Array array) {
			var items = (Array)array.Clone();
			done[value] = items;
			for (int i = 0; i < items.Length; i++) {
				items.SetValue(Copy(array.GetValue(i), done), i);
			}
			return items;
		}
		copy = done[value] = RuntimeHelpers.GetUninitializedObject(value.GetType());
		for (Type type = value.GetType(); type != null; type = type.BaseType) {
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				field.SetValue(copy, Copy(field.GetValue(value), done));
			}
		}
		return copy;
	}

	/// <summary>Plays commands and returns what they printed.</summary>
	protected string Do(params string[] lines) {
		Out.GetStringBuilder().Clear();
		foreach (string line in lines) {
			Host.Do(line);
		}
		return Out.ToString();
	}

	/// <summary>Runs frames until the condition holds and returns the seconds it took; fails past the limit.</summary>
	protected float Until(Func<bool> condition, float limit = 30) {
		for (int frame = 0; frame * Engine.FrameTime < limit; frame++) {
			if (condition()) {
				return frame * Engine.FrameTime;
			}
			Engine.Frame();
		}
		throw new Xunit.Sdk.XunitException("not within " + limit + " s");
	}

	/// <summary>Drags at full force (15) along the arc whose tip meets the target; the tip leaves about 0.53 units ahead of the bow.</summary>
	protected string ShootAt(Vector2 target) {
		Vector2 bow = GameObject.Find("PlayerArcher").transform.GetChild(9).position;
		double angle = 0, v2 = 225, g = 9.81;
		for (int i = 0; i < 5; i++) {
			double x = target.x - bow.x - 0.53 * Math.Cos(angle), y = target.y - bow.y - 0.53 * Math.Sin(angle);
			angle = Math.Atan((v2 - Math.Sqrt(v2 * v2 - g * (g * x * x + 2 * y * v2))) / (g * x));
		}
		return Do($"drag 640 360 {640 - 320 * Math.Cos(angle):F0} {360 - 320 * Math.Sin(angle):F0}");
	}

	/// <summary>The opponents still standing.</summary>
	protected static GameObject[] Opps => Engine.Objects.Where(o => o.name == "Opp" && o.activeInHierarchy && !o.GetComponent<OppArrow>().isKill).ToArray();
	protected static GameObject Opp => Opps.FirstOrDefault();
	/// <summary>A quarter unit above the head's centre: an arc from the lower left meets the body first below that.</summary>
	protected static Vector2 Head(GameObject archer) => archer.transform.GetChild(5).position + new Vector3(0, 0.25f);
	protected static Vector2 Body(GameObject archer) => archer.transform.GetChild(0).position;
}
