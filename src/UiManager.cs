/*
 * Drives screen switching across two scenes. In the scene named "UI" it shows the menu, settings
 * and shop panels, and in any other scene the play, pause and game-over panels. The static
 * GameScreen value is the shared state: button handlers, Escape and app-pause callbacks change it,
 * and Update activates the matching child panels each frame and refreshes text from CPlayer. Start
 * caches those panels by child index, so Update depends on it having run, and it also loads saved
 * best score, coins, achievement flags and the sound setting. Banners, interstitials and reward
 * videos are requested through AdManager as screens change.
 */
using UnityEngine; 
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UiManager : MonoBehaviour
{
    /// <summary>
    /// GameGoinOver is a timed state in the play scene that activates none of the three play-scene
    /// panels and hides the coin counter until Update moves it to GameOver.
    /// </summary>
    public enum Scr
    {
        GameMenu,
        GameSetting,
        GameShop,
        GameArmour,
        GameArrow,
        GamePause,
        GameGoinOver,
        GameOver,
        GamePlay
    }
    /// <summary>
    /// Static, so it outlives SceneManager.LoadScene; handlers set it next to a scene load and the
    /// new scene's UiManager reads it on its first Update.
    /// </summary>
    public static Scr GameScreen = Scr.GameMenu;
  

    /// <summary>
    /// Only the set belonging to the current scene is assigned in Start; the others stay null.
    /// </summary>
    GameObject mObjGameMenu, mObjGameSetting, mObjGameShop, mObjGameArmour, mObjGameArrow, mObjGamePause, mObjGameOver, mObjGamePlay;
    [SerializeField] GameObject mObjMusic, mObjSound, mCoinObj, mMenuPlayer1, mMenuPlayer2, NotEnough;
    /// <summary>
    /// Static so toggles carry across scene loads; isSound is written to PlayerPrefs, while isMusic
    /// is not saved anywhere here.
    /// </summary>
    public static bool isMusic = true, isSound= true;
    /// <summary>
    /// Slot i of a shop panel reads entry i, and its marker shows only when the entry is above
    /// zero, so slot 0 stays hidden and slots 1 and 2 show; the slot container must not have more
    /// than three children.
    /// </summary>
    int[] mArmorPrize = new int[] { 0, 1, 2 }, mArrowPrize = new int[] { 0, 1, 2 };
    float mGameOverDelay;
    AudioSource mSrcClick;
    [SerializeField] AudioClip mClipClick;
    /// <summary>
    /// Prefix that RateApp joins with Application.bundleIdentifier before opening it.
    /// </summary>
    string Rate = "market://details?id=";

    /// <summary>
    /// Ad initialization and banner loading happen only in the UI scene, while a reward video is
    /// requested on every scene load.
    /// </summary>
    void Awake()
    {
        if (SceneManager.GetActiveScene().name == "UI")
        {
            AdManager.Instance.Init();
            AdManager.Instance.LoadBanner();
            AdManager.Instance.LoadNativeBanner();
        }

        AdManager.Instance.LoadRewardVideo();
    }

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "UI")
        {
            ServiceManager.Instance.ActivateService();
            // Child 0 is skipped in both scenes; these indices must match the hierarchy or the
            // wrong panel gets toggled.
            mObjGameMenu = transform.GetChild(1).gameObject;
            mObjGameSetting = transform.GetChild(2).gameObject;
            mObjGameShop = transform.GetChild(3).gameObject;
            mObjGameArmour = transform.GetChild(4).gameObject;
            mObjGameArrow = transform.GetChild(5).gameObject;
            // Each toggle holds an "on" icon at child 0 and an "off" icon at child 1, and exactly
            // one of them is active.
            mObjMusic.transform.GetChild(0).gameObject.SetActive(isMusic);
            mObjMusic.transform.GetChild(1).gameObject.SetActive(!isMusic);
            mObjSound.transform.GetChild(0).gameObject.SetActive(isSound);
            mObjSound.transform.GetChild(1).gameObject.SetActive(!isSound);
            NotEnough.SetActive(false);
        }
        else
        {
            AdManager.Instance.LoadInterstitial();

            mObjGamePlay = transform.GetChild(1).gameObject;
            mObjGamePause = transform.GetChild(2).gameObject;
            mObjGameOver = transform.GetChild(3).gameObject;
        }

        // Runs in both scenes, so CPlayer's saved values are reread every time a scene loads.
        GetSavaData();
        // Created at runtime; SndClick plays the click clip through it.
        mSrcClick = gameObject.AddComponent<AudioSource>();
    }

    void Update()
    {
        if (SceneManager.GetActiveScene().name == "UI")
        {
            mObjGameMenu.SetActive(GameScreen == Scr.GameMenu);
            mMenuPlayer1.SetActive(GameScreen == Scr.GameMenu);
            mMenuPlayer2.SetActive(GameScreen == Scr.GameMenu);
            mObjGameSetting.SetActive(GameScreen == Scr.GameSetting);
            mObjGameShop.SetActive(GameScreen == Scr.GameShop);
            mObjGameArmour.SetActive(GameScreen == Scr.GameArmour);
            mObjGameArrow.SetActive(GameScreen == Scr.GameArrow);

            // Child 1 of each shop panel holds the item slots; child 0 of each slot is the marker
            // driven by the price table.
            for (int i = 0; i < mObjGameArrow.transform.GetChild(1).childCount; i++)
            {
                mObjGameArrow.transform.GetChild(1).GetChild(i).GetChild(0).gameObject.SetActive(mArrowPrize[i] > 0);
            }

            for (int i = 0; i < mObjGameArmour.transform.GetChild(1).childCount; i++)
            {
                mObjGameArmour.transform.GetChild(1).GetChild(i).GetChild(0).gameObject.SetActive(mArmorPrize[i] > 0);
            }

            mObjGameMenu.transform.GetChild(4).gameObject.SetActive(true);
            mObjGameMenu.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = CPlayer.mBestKillNo + string.Empty;
            mObjSound.transform.GetChild(0).gameObject.SetActive(isSound);
            mObjSound.transform.GetChild(1).gameObject.SetActive(!isSound);
        }
        else
        {
            mObjGamePlay.SetActive(GameScreen == Scr.GamePlay);
            mObjGamePause.SetActive(GameScreen == Scr.GamePause);
            mObjGameOver.SetActive(GameScreen == Scr.GameOver);

            if (GameScreen == Scr.GamePlay)
            {
                // These paths sit under child 1, the play panel, and show headshots, kills and
                // round coins.
                transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "HeadShot:" + CPlayer.mHeadShot;
                transform.GetChild(1).GetChild(1).GetComponent<Text>().text = CPlayer.mKillNo + string.Empty;
                transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>().text = CPlayer.mCoin + string.Empty;
            }

            if (GameScreen == Scr.GameOver)
            {
                transform.GetChild(3).GetChild(2).GetChild(0).GetChild(0).GetComponent<Text>().text = CPlayer.mKillNo + string.Empty;
                transform.GetChild(3).GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>().text = CPlayer.mBestKillNo + string.Empty;
                transform.GetChild(3).GetChild(2).GetChild(2).GetChild(0).GetComponent<Text>().text = CPlayer.mHeadShot + string.Empty;
                transform.GetChild(3).GetChild(2).GetChild(3).GetChild(0).GetComponent<Text>().text = CPlayer.mFireCount + string.Empty;

                // Kills per shot as a percentage, e.g. 3 kills from 12 shots gives 25.0 %; with
                // zero shots the float division yields infinity or NaN, which the check below
                // replaces with 0.
                float Acc = (float)CPlayer.mKillNo / CPlayer.mFireCount * 100;

                if (CPlayer.mFireCount < 1)
                {
                    Acc = 0;
                }

                transform.GetChild(3).GetChild(2).GetChild(4).GetChild(0).GetComponent<Text>().text = Acc.ToString("f1") + " %";

                // The reward button is clickable only while AdManager reports a loaded reward
                // video, and its label is always "+25".
                transform.GetChild(3).GetChild(3).GetComponent<Button>().interactable = AdManager.Instance.isLoadReward();
                transform.GetChild(3).GetChild(3).GetChild(0).GetComponent<Text>().text = "+" + 25;
            }

            if (GameScreen == Scr.GameGoinOver)
            {
                // mGameOverDelay grows by 2 per scaled second, so passing 10 takes about 5 seconds and
                // stalls while timeScale is 0.
                mGameOverDelay += Time.deltaTime * 2;

                if (mGameOverDelay > 10)
                {
                    GameScreen = Scr.GameOver;
                    mGameOverDelay = 0;

                    // Checked before mCnt is incremented, so an interstitial shows on every other
                    // transition into GameOver.
                    if (AdManager.Instance.mCnt % 2 == 0)
                    {
                        AdManager.Instance.ShowInterstitial();
                    }

                    AdManager.Instance.mCnt++;
                }
            }
        }

        // Coin total is hidden on the main menu, during play and during the game-over delay, and
        // shown on every other screen.
        mCoinObj.SetActive(GameScreen != Scr.GameMenu && GameScreen != Scr.GamePlay && GameScreen != Scr.GameGoinOver);
        mCoinObj.transform.GetChild(0).GetComponent<Text>().text = CPlayer.mTotalCoin + string.Empty;

        // On the shop screen the rectangular banner replaces the standard one, unless the
        // NotEnough popup is open.
        if (GameScreen == Scr.GameShop && !NotEnough.activeSelf)
        {
            AdManager.Instance.ShowRectBanner();
            AdManager.Instance.HideBanner();
        }
        else
        {
            AdManager.Instance.ShowBanner();
            AdManager.Instance.HideRectBanner();
        }

        // Mirrors the Back button without an interstitial, except that the menu quits; GamePlay
        // and GameGoinOver ignore Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (GameScreen)
            {
                case Scr.GameMenu:
                    Application.Quit();
                    break;
                case Scr.GameSetting:
                case Scr.GameShop:
                    GameScreen = Scr.GameMenu;

                    if (NotEnough.activeSelf)
                    {
                        NotEnough.SetActive(false);
                    }
                    break;
                case Scr.GameArmour:
                case Scr.GameArrow:
                    GameScreen = Scr.GameShop;
                    break;
                case Scr.GamePause:
                case Scr.GameOver:
                    // Pause sets timeScale to 0 and it persists across scene loads, so it is
                    // restored before returning to the menu.
                    Time.timeScale = 1;
                    GameScreen = Scr.GameMenu;
                    SceneManager.LoadScene("UI");
                    break;
            }
        }
    }

    /// <summary>
    /// Every branch is tested, so one string can match only its own case; an unknown string changes
    /// nothing, and each call ends with the click sound.
    /// </summary>
    public void OnClick(string str)
    {
        if (str == "Rate")
        {
            RateApp();
        }

        if (str == "Leader")
        {
            ServiceManager.Instance.ShowLeaderboardUI();
        }

        if (str == "Achiev")
        {
            ServiceManager.Instance.ShowAchievementsUI();
        }

        if (str == "GoShop")
        {
            GameScreen = Scr.GameShop;
        }

        if (str == "Setting")
        {
            AdManager.Instance.ShowInterstitial();
            GameScreen = Scr.GameSetting;
        }

        if (str == "Music")
        {
            isMusic = !isMusic;
            mObjMusic.transform.GetChild(0).gameObject.SetActive(isMusic);
            mObjMusic.transform.GetChild(1).gameObject.SetActive(!isMusic);
        }

        if (str == "Sound")
        {
            isSound = !isSound;
            mObjSound.transform.GetChild(0).gameObject.SetActive(isSound);
            mObjSound.transform.GetChild(1).gameObject.SetActive(!isSound);
            // The sound flag is saved right away, so GetSavaData restores it on the next launch.
            PlayerPrefs.SetInt("Sound", isSound ? 1 : 0);
        }

        if (str == "Back")
        {
            AdManager.Instance.ShowInterstitial();

            switch (GameScreen)
            {
                case Scr.GameSetting:
                case Scr.GameShop:
                    GameScreen = Scr.GameMenu;
                    break;
                case Scr.GameArmour:
                case Scr.GameArrow:
                    GameScreen = Scr.GameShop;
                    break;
                case Scr.GamePause:
                case Scr.GameOver:
                    Time.timeScale = 1;
                    GameScreen = Scr.GameMenu;
                    SceneManager.LoadScene("UI");
                    break;
            }
        }

        // Both item buttons only open the NotEnough popup; "Ok" closes it and Escape on the shop
        // closes it too.
        if (str == "Armor")
        {
            NotEnough.SetActive(true);
        }

        if (str == "Arrow")
        {
            NotEnough.SetActive(true);
        }

        if (str == "Ok")
        {
            NotEnough.SetActive(false);
        }

        if (str == "Play")
        {
            // LoadScene completes after this frame, so setting GameScreen after the call still
            // takes effect before the Game scene's first Update.
            AdManager.Instance.LoadInterstitial();

            Time.timeScale = 1;
            SceneManager.LoadScene("Game");
            GameScreen = Scr.GamePlay;
        }

        if (str == "Pause")
        {
            AdManager.Instance.ShowInterstitial();
            GameScreen = Scr.GamePause;
            // Freezing scaled time also halts anything using Time.deltaTime, including the
            // game-over delay counter.
            Time.timeScale = 0;
        }

        if (str == "Continue")
        {
            AdManager.Instance.LoadInterstitial();

            GameScreen = Scr.GamePlay;
            Time.timeScale = 1;
        }

        if (str == "Retry")
        {
            AdManager.Instance.ShowInterstitial();

            Time.timeScale = 1;
            // Reloading the active scene restarts the round with a fresh scene.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            GameScreen = Scr.GamePlay;
        }

        if (str == "Btn_Reward")
        {
            AdManager.Instance.ShowRewardVideo();
        }

        SndClick();
    }

    /// <summary>
    /// The id is ignored; both icon handlers only open their detail panel.
    /// </summary>
    public void OnClickArrowIcn(int id)
    {
        GameScreen = Scr.GameArrow;
    }

    public void OnClickArmorIcn(int id)
    {
        GameScreen = Scr.GameArmour;
    }

    public void ResetScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Each read falls back to the current CPlayer or ServiceManager value when the key is missing;
    /// achievement flags use keys "AchVal 0", "AchVal 1" and so on, and any flag equal to 1
    /// re-sends an unlock for the matching entry of Ach.
    /// </summary>
    void GetSavaData()
    {
        CPlayer.mBestKillNo = PlayerPrefs.GetInt("mBestKillNo", CPlayer.mBestKillNo);
        CPlayer.mTotalCoin = PlayerPrefs.GetInt("mCoinVal", CPlayer.mTotalCoin);

        for (int i = 0; i < ServiceManager.Instance.AchVal.Length; i++)
        {
            ServiceManager.Instance.AchVal[i] = PlayerPrefs.GetInt("AchVal " + i, ServiceManager.Instance.AchVal[i]);

            if (ServiceManager.Instance.AchVal[i] == 1)
            {
                ServiceManager.Instance.UnlockAchievement(ServiceManager.Instance.Ach[i]);
            }
        }

        isSound = PlayerPrefs.GetInt("Sound", isSound ? 1 : 0) == 1;
    }

    /// <summary>
    /// Static so it can be called without an instance; it writes best kills and total coins but
    /// does not call PlayerPrefs.Save.
    /// </summary>
    public static void SavaData()
    {
        PlayerPrefs.SetInt("mBestKillNo", CPlayer.mBestKillNo);
        PlayerPrefs.SetInt("mCoinVal", CPlayer.mTotalCoin);
    }

    void SndClick()
    {
        if (isSound)
        {
            mSrcClick.PlayOneShot(mClipClick);
        }
    }

    public void RateApp()
    {
        // The store link is the Rate prefix followed by the app's bundle identifier.
        Application.OpenURL(Rate + Application.bundleIdentifier);
    }

    void OnApplicationFocus(bool hasFocus)
    {
        // Regaining focus while on the pause screen shows an interstitial.
        if (hasFocus && GameScreen == Scr.GamePause)
        {
            AdManager.Instance.ShowInterstitial();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Backgrounding during play switches to the pause screen and freezes time, so the player
        // returns to the pause panel instead of live play.
        if (pauseStatus && GameScreen == Scr.GamePlay)
        {
            AdManager.Instance.LoadInterstitial();
            GameScreen = Scr.GamePause;
            Time.timeScale = 0;
        }
    }
}

/// <summary>
/// Holds string constants named for five achievements and one high-score leaderboard.
/// </summary>
public static class GameServices
{
    public const string achievement_achievement_5 = "";
    public const string leaderboard_high_score = "";
    public const string achievement_achievement_1 = "";
    public const string achievement_achievement_2 = "";
    public const string achievement_achievement_3 = "";
    public const string achievement_achievement_4 = "";
}
