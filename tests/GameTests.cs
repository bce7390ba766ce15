/*
 * Plays the game through the host as a player would: the tests send commands with Do, run frames
 * with Until or Host.Wait, and check the printed output, the game's statics, the prefs file and
 * the active scene. Calling Start in mid-test builds a new host on the same prefs file, and that
 * is how persistence is checked. Until counts whole frames, so the timing checks use ranges.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Scr = UiManager.Scr;

/// <summary>One test for each thing the game does, played through the host.</summary>
public class GameTests : Play {
	/// <summary>
	/// Archer2 must start a shot within 5 s and then hold mIsShoot for 0.45 to 0.55 s, which is the
	/// number of seconds Until returns.
	/// </summary>
	[Fact]
	public void MenuArchersDuel() {
		Assert.Contains("Canvas/Menu/Best/Value: 0", Do("show"));
		var archer = GameObject.Find("Archer2").GetComponent<MenuPlayer>();
		Until(() => archer.mIsShoot, 5);
		Assert.InRange(Until(() => !archer.mIsShoot), 0.45f, 0.55f);
		GameObject landed = null;
		Until(() => (landed = Engine.Objects.FirstOrDefault(o => o.name == "Arrow" && o.GetComponent<MenuAI>() == null)) != null, 5);
		// The arrow must be alive 1.9 s after it was found and gone by 2.1 s; a destroyed object
		// compares equal to null.
		Host.Wait(1.9f);
		Assert.True(landed != null);
		Host.Wait(0.2f);
		Assert.True(landed == null);
	}

	[Fact]
	public void MenuNavigation() {
		// The shop swaps the ads, hiding the banner and showing the native view; the not-enough
		// popup brings the banner back.
		string shop = Do("click GoShop");
		Assert.Contains("NativeExpressAdView shown", shop);
		Assert.Contains("BannerView hidden", shop);
		Assert.Contains("Canvas/Coins/Value: 0", shop);
		Assert.Contains("Canvas/Armors/Title", Do("icon armor 0"));
		Assert.Contains("Canvas/Shop/Title", Do("key Escape"));
		Assert.Contains("Canvas/Arrows/Title", Do("icon arrow 2"));
		Assert.Contains("Canvas/Shop/Title", Do("click Back"));
		string popup = Do("click Armor");
		Assert.Contains("Canvas/NotEnough: Not enough coins", popup);
		Assert.Contains("BannerView shown", popup);
		Assert.DoesNotContain("NotEnough", Do("click Ok"));
		Do("click Arrow");
		Assert.DoesNotContain("NotEnough", Do("key Escape"));
		Assert.Equal(Scr.GameMenu, UiManager.GameScreen);
		Assert.Contains("Canvas/Settings/Title", Do("click Setting"));
		string menu = Do("click Back");
		Assert.Contains("Canvas/Menu/Title", menu);
		// The coin counter must be gone on the menu, and Escape there quits.
		Assert.DoesNotContain("Canvas/Coins", menu);
		Do("key Escape");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void SettingsKeepSound() {
		Do("click Setting");
		string music = Do("click Music");
		Assert.Contains("Music/Off: Music off", music);
		Assert.DoesNotContain("Music/On", music);
		Assert.Contains("Sound/Off: Sound off", Do("click Sound"));
		// Start restarts on the same prefs file; sound must stay off, so a click plays no sound.
		Start();
		Assert.False(UiManager.isSound);
		Assert.DoesNotContain("Sound click", Do("click Setting"));
		Assert.Contains("Sound/Off: Sound off", Do("show"));
	}

	/// <summary>
	/// The package id that Play passes to the host must appear in the store link.
	/// </summary>
	[Fact]
	public void RateOpensTheMarket() {
		Assert.Contains("OpenURL market://details?id=com.example.archery", Do("click Rate"));
	}

	[Fact]
	public void PlayGamesSignInAndOut() {
		Assert.Contains("Play Games signed in", Out.ToString());
		Assert.Contains("Play Games leaderboard shown", Do("click Leader"));
		Assert.Contains("Play Games achievements shown", Do("click Achiev"));
		// After SignOut, Leader signs in again instead of showing the board.
		ServiceManager.Instance.SignOut();
		Assert.False(ServiceManager.Instance.Authenticated);
		string leader = Do("click Leader");
		Assert.Contains("Play Games signed in", leader);
		Assert.DoesNotContain("leaderboard shown", leader);
	}

	[Fact]
	public void PlayOpensTheGame() {
		string game = Do("click Play");
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Assert.Equal(Scr.GamePlay, UiManager.GameScreen);
		Assert.Contains("Canvas/Play/HeadShots/Value: HeadShot:0", game);
		Assert.Contains("Canvas/Play/Kills: 0", game);
		Assert.Contains("Canvas/Play/Coins/Value: 0", game);
		GameObject arrow = GameObject.Find("PlayerArrow"), nock = GameObject.Find("PlayerArcher").transform.GetChild(9).GetChild(1).gameObject;
		// After 0.2 s, the arrow must share the nock's x to three places, and CPlayer.mAng must
		// have moved into the range -50 to -40.
		float before = CPlayer.mAng;
		Host.Wait(0.2f);
		Assert.Equal(nock.transform.position.x, arrow.transform.position.x, 3);
		Assert.NotEqual(before, CPlayer.mAng);
		Assert.InRange(CPlayer.mAng, -50, -40);
	}

	[Fact]
	public void DragAimsAndShoots() {
		// A drag that ends where it starts fires nothing; a 100-pixel drag to the left fires once
		// at x speed 5, with the arrow still under PlayerArcher.
		Do("click Play", "drag 640 360 640 360");
		Assert.Equal(0, CPlayer.mFireCount);
		GameObject arrow = GameObject.Find("PlayerArrow");
		Do("drag 640 360 540 360");
		Assert.Equal(1, CPlayer.mFireCount);
		Vector2 velocity = arrow.GetComponent<Rigidbody2D>().velocity;
		Assert.Equal(5, velocity.x, 1);
		Assert.Equal("PlayerArcher", arrow.transform.parent.name);
		Assert.InRange(Until(() => !CPlayer.mIsShoot), 0.2f, 0.25f);
	}

	[Fact]
	public void OpponentsComeAndShoot() {
		// The first opponent appears between 2.9 and 3.1 s at y 0.7 to 2.9; after its kill, the
		// next comes 2.9 to 3.1 s later at y -2.2 to -0.7. Opp skips killed opponents, so Until
		// waits for a new one.
		Do("click Play", "wait 2.9");
		Assert.True(Opp == null);
		Do("wait 0.2");
		Assert.InRange(Opp.transform.position.y, 0.7f, 2.9f);
		var shooter = Opp.GetComponent<OppArrow>();
		Until(() => shooter.mShootNo > 0, 3);
		ShootAt(Head(Opp));
		Until(() => shooter.isKill, 1);
		Assert.InRange(Until(() => Opp != null, 5), 2.9f, 3.1f);
		Assert.InRange(Opp.transform.position.y, -2.2f, -0.7f);
	}

	[Fact]
	public void HitsOnOpponents() {
		Do("click Play", "wait 3.1");
		GameObject first = Opp;
		// A head kill gives 2 coins and leaves the arrow under head. A body hit leaves life 0.5
		// and a second one kills, so coins reach 2 + 1 = 3 while headshots stay at 1.
		string hit = ShootAt(Head(first)) + Do("wait 0.6");
		Assert.Contains("Canvas/Play/HeadShot: HEADSHOT", hit);
		Assert.Contains("Canvas/Play/Kills: 1", hit);
		Assert.Equal(1, CPlayer.mHeadShot);
		Assert.Equal(2, CPlayer.mCoin);
		Assert.Equal("head", GameObject.Find("PlayerArrow").transform.parent.name);
		Assert.True(first.GetComponent<OppArrow>().isKill);
		Until(() => first == null, 2.1f);
		Until(() => Opp != null, 3);
		Host.Wait(0.5f);
		ShootAt(Body(Opp));
		Host.Wait(0.6f);
		Assert.Contains($"Opp at {Opp.transform.position} life 0.5", Do("show"));
		ShootAt(Body(Opp));
		Host.Wait(0.6f);
		Assert.Equal(2, CPlayer.mKillNo);
		Assert.Equal(3, CPlayer.mCoin);
		Assert.Equal(1, CPlayer.mHeadShot);
	}

	[Fact]
	public void PlayerDies() {
		Do("click Play", "wait 3.1");
		ShootAt(Head(Opp));
		Until(() => CPlayer.isPlrKill);
		Assert.True(CPlayer.mPlyrDie > 1);
		Assert.Contains("mCoinVal=2", File.ReadAllText(Prefs));
		Assert.Contains("mBestKillNo=1", File.ReadAllText(Prefs));
		Assert.Contains("Play Games score 1", Out.ToString());
		// Out is cleared so the interstitial check sees only output from after the death; with 1
		// shot and 1 kill, accuracy reads 100.0 %.
		Out.GetStringBuilder().Clear();
		Assert.InRange(Until(() => UiManager.GameScreen == Scr.GameOver, 6), 4.9f, 5.1f);
		Assert.Contains("InterstitialAd shown", Out.ToString());
		string over = Do("wait 0.1");
		foreach (string row in new[] { "Kills/Value: 1", "Best/Value: 1", "HeadShots/Value: 1", "Shots/Value: 1", "Accuracy/Value: 100.0 %" }) {
			Assert.Contains("Canvas/GameOver/Stats/" + row, over);
		}
	}

	[Fact]
	public void GameOverRewardRetryAndBack() {
		Do("click Play");
		Until(() => UiManager.GameScreen == Scr.GameOver, 60);
		// No shot was fired, so accuracy reads 0.0 %; the reward then adds 25 coins and saves
		// them.
		Assert.Contains("Accuracy/Value: 0.0 %", Do("wait 0.1"));
		Assert.Contains("Canvas/Coins/Value: 25", Do("click Btn_Reward"));
		Assert.Contains("mCoinVal=25", File.ReadAllText(Prefs));
		Assert.Contains("Canvas/Play/Kills: 0", Do("click Retry"));
		Assert.Equal(Scr.GamePlay, UiManager.GameScreen);
		// The second game over in a run must show no interstitial.
		Out.GetStringBuilder().Clear();
		Until(() => UiManager.GameScreen == Scr.GameOver, 60);
		Assert.DoesNotContain("InterstitialAd shown", Out.ToString());
		Do("key Escape");
		Assert.Equal("UI", SceneManager.GetActiveScene().name);
		Assert.Equal(Scr.GameMenu, UiManager.GameScreen);
	}

	/// <summary>
	/// Both the pause button and the host's pause command stop time, and leaving by Back must
	/// restore timeScale to 1.
	/// </summary>
	[Fact]
	public void PauseAndLeaving() {
		Do("click Play");
		Assert.Contains("Canvas/Pause/Title", Do("click Pause"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Canvas/Play/Kills", Do("click Continue"));
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("Canvas/Pause/Title", Do("pause"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("InterstitialAd shown", Do("resume"));
		Do("click Back");
		Assert.Equal("UI", SceneManager.GetActiveScene().name);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void AchievementsUnlockOnce() {
		Do("click Play", "wait 3.1");
		CPlayer.mKillNo = 29;
		CPlayer.mHeadShot = 29;
		string shot = ShootAt(Head(Opp)) + Do("wait 0.6");
		// Both counters go from 29 to 30, unlocking exactly two achievements; Split gives one more
		// piece than there are matches.
		Assert.Equal(2, shot.Split("Play Games achievement").Length - 1);
		Assert.Equal(new[] { 1, 1, 0, 0, 0 }, ServiceManager.Instance.AchVal);
		Assert.Contains("AchVal 1=1", File.ReadAllText(Prefs));
		// Start clears Out, so these two lines come from the new host's startup alone.
		Start();
		Assert.Equal(2, Out.ToString().Split("Play Games achievement").Length - 1);
	}

	[Fact]
	public void SavedDataSurvivesARestart() {
		// The file is written before Start, as an earlier run would leave it; Sound=0 is then
		// clicked on and must survive the restart.
		File.WriteAllText(Prefs, "mBestKillNo=7\nmCoinVal=40\nSound=0\nAchVal 2=1\n");
		Start();
		Assert.Contains("Canvas/Menu/Best/Value: 7", Do("show"));
		Assert.Contains("Canvas/Coins/Value: 40", Do("click GoShop"));
		Assert.Equal(1, ServiceManager.Instance.AchVal[2]);
		Do("click Back", "click Setting", "click Sound");
		Start();
		Assert.True(UiManager.isSound);
		Assert.Equal(40, CPlayer.mTotalCoin);
		Assert.Equal(7, CPlayer.mBestKillNo);
	}

	[Fact]
	public void ScreenRatio() {
		Assert.Equal(3.6f, Camera.main.orthographicSize, 3);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(0, QualitySettings.vSyncCount);
		Start(960, 720);
		// At 960x720 the size grows by (16/9)/(4/3), so 3.6 × 4/3 = 4.8.
		Assert.Equal(4.8f, Camera.main.orthographicSize, 3);
		Assert.Equal(1280, Screen.width);
	}

	/// <summary>
	/// Body and ground are unit boxes at the origin, touching while their centres are under 1
	/// apart. Physics2D here never stops the body, so at speed 10 it is near x 2.5 after about 0.25
	/// s and isFall turns on; at -1 it returns near 0.5 and isFall clears.
	/// </summary>
	[Fact]
	public void AnimControllerMovesTurnsAndFalls() {
		var body = new GameObject("Body");
		body.AddComponent<Rigidbody2D>().gravityScale = 0;
		body.AddComponent<BoxCollider2D>();
		var animator = body.AddComponent<Animator>();
		body.AddComponent<AnimController>();
		new GameObject("Ground").AddComponent<BoxCollider2D>();
		Input.horizontal = 1;
		Host.Wait(0.05f);
		Assert.Equal(10, body.GetComponent<Rigidbody2D>().velocity.x);
		Assert.False(animator.bools["isFall"]);
		Assert.Equal((-1f, 1f), (body.transform.localScale.x, body.transform.localScale.y));
		Host.Wait(0.2f);
		Assert.True(animator.bools["isFall"]);
		Input.horizontal = -1;
		Host.Wait(0.2f);
		Assert.Equal((1f, 1f), (body.transform.localScale.x, body.transform.localScale.y));
		Assert.False(animator.bools["isFall"]);
	}

	[Fact]
	public void CaptureCapabilitiesResponse() {
		Assert.Null(GetCaptureCapabilitiesResponse.FromPointer(IntPtr.Zero));
		// The response is laid out as a status int with a data pointer IntPtr.Size further on.
		// Status -1 reads as ErrorInternal with no data, and status 2 succeeds with the same
		// pointer.
		IntPtr native = Marshal.AllocHGlobal(2 * IntPtr.Size), capabilities = new IntPtr(0x1234);
		Marshal.WriteInt32(native, -1);
		Marshal.WriteIntPtr(native, IntPtr.Size, IntPtr.Zero);
		var response = GetCaptureCapabilitiesResponse.FromPointer(native);
		Assert.Equal(CommonErrorStatus.ResponseStatus.ErrorInternal, response.GetStatus());
		Assert.False(response.RequestSucceeded());
		Assert.Null(response.GetData());
		Marshal.WriteInt32(native, 2);
		Marshal.WriteIntPtr(native, IntPtr.Size, capabilities);
		Assert.True(response.RequestSucceeded());
		Assert.Equal(capabilities, response.GetData().SelfPtr().Handle);
		response.Dispose();
		response.Dispose();
	}
}
