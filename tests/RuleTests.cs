/*
 * Checks through the host that aim and drag force are limited, and that after the tenth kill
 * opponents come in pairs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on, where a slip would not show in GameTests.</summary>
public class RuleTests : Play {
	[Fact]
	public void AimIsClampedAndForceCapped() {
		Do("click Play");
		// Full force 15 at the clamped angle gives x speeds of 15·cos 50° ≈ 9.64 and 15·cos(−60°)
		// = 7.5.
		foreach (var (x, y, angle) in new[] { (640, 0, 50), (540, 660, -60) }) {
			Host.Wait(0.3f);
			GameObject arrow = Engine.Objects.Last(o => o.name == "PlayerArrow");
			Do($"drag 640 360 {x} {y}");
			Assert.Equal(15 * Math.Cos(angle * Math.PI / 180), arrow.GetComponent<Rigidbody2D>().velocity.x, 2);
		}
	}

	[Fact]
	public void TwoOpponentsComeAfterTheTenthKill() {
		Do("click Play", "wait 3.1");
		CPlayer.mKillNo = 9;
		ShootAt(Head(Opp));
		Until(() => CPlayer.mKillNo == 10, 1);
		Assert.InRange(Until(() => Opps.Length == 1, 3), 1.45f, 1.55f);
		GameObject upper = Opp;
		Assert.InRange(Until(() => Opps.Length == 2, 3), 2.45f, 2.55f);
		ShootAt(Head(upper));
		Until(() => CPlayer.mKillNo == 11, 1);
		Assert.InRange(Until(() => Opps.Length == 2, 3), 2.2f, 2.3f);
	}
}
