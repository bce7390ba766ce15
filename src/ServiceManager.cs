/*
 * Wraps Google Play Games sign-in and Social reporting behind one shared instance. Authenticate
 * activates the Play Games platform only while signed out, then requests sign-in and logs the
 * result. The leaderboard and achievement screens fall back to sign-in when the player is signed
 * out, while score and achievement reports are skipped.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using System;
using GooglePlayGames;
public class ServiceManager
{
	public int[] 				AchVal=new int[5];
	public string[] 			Ach={"","","","","",};
	static ServiceManager sInstance=new ServiceManager();
	public static  ServiceManager Instance { get{return sInstance;} }

	public void ActivateService()
	{
		Authenticate();
	}
	public void Authenticate()
	{
		try
		{
			if(!Authenticated)
			{
				PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
				PlayGamesPlatform.InitializeInstance(config);
				PlayGamesPlatform.DebugLogEnabled = true;
				PlayGamesPlatform.Activate();

			}

			// This runs even when already signed in, and the callback only logs.
			Social.localUser.Authenticate((bool success) =>
				{
					if (success)
					{
						Debug.Log("Login successful!");
					}
					else
					{
						Debug.LogWarning("Failed to sign in with Google Play Games.");
					}
				}
			);
		}
		catch(Exception)
		{
			throw;
		}
	}
	public bool Authenticated 
	{
		get
		{
			return Social.Active.localUser.authenticated;
		}
	}
	public void SignOut()
	{
		PlayGamesPlatform.Instance.SignOut();
	}


	public void ShowLeaderboardUI()
	{
		if (Authenticated)
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			OnSignIn();
		}
 
	}
 
	public void ShowAchievementsUI()
	{
		if (Authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			OnSignIn();
		}
 
	}
	public void UnlockAchievement(string achId)
	{
		if (Authenticated)
		{
			// 100 marks the achievement as fully unlocked, and the result is ignored.
			Social.ReportProgress(achId, 100.0f, success => {
			});
		}
	}
	public void PostToLeaderboard(int scr)
	{
		if (Authenticated)
		{
			Social.ReportScore(scr, GameServices.leaderboard_high_score, success => {
			});

		}
		else
		{
			// Only logs, with CPlayer's kill counts, and nothing is sent.
			Debug.LogWarning("Not reporting score, auth = "+Authenticated+" "+CPlayer.mKillNo+" <= "+CPlayer.mBestKillNo);

		}
	}
	public void OnSignIn()
	{
		if (!Authenticated)
		{
			Authenticate();
		}
	}
}
