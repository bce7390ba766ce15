/*
 * Drives the player's bow: it keeps a nocked arrow at the string point, draws the string as two
 * line renderers, and spawns a new arrow shortly after each shot. Public static fields carry round
 * state (hits taken, kills, head shots, coins) that ArrowCollision updates and reads. mAng,
 * mStretch and mIsShoot are public statics; this class reads them and resets them only in
 * CreateNew.
 */
using UnityEngine;

public class CPlayer : MonoBehaviour {

	GameObject mArrow;
	[SerializeField]
	GameObject mArrowClone;
	float mStartTime;
	public static float mAng;
	public static float mStretch = 0.083f;
	public static bool mIsShoot;
	public static bool isPlrKill;
	public static int mPlyrDie; //Player die YES --> bigger than 1; NO --> less than 2
	public static int mHeadShot;
	public static int mBestKillNo;
	public static int mTotalCoin;
	public static int mCoin;
	public static int mKillNo;
	public static int mFireCount;
	[SerializeField]
	GameObject mDhanush;	// mDhanush(mDhanush) parent class
	GameObject mLine1;
	GameObject mLine2;
	Vector2 pos;	//x=stretch, y=null

	AudioSource mSrcClip1;	// Bow hit and arrow hit
	AudioSource mSrcClip2;	// Arrow fire
	[SerializeField]
	AudioClip mClip1, mClip2, mClip3, mClip4;

	void Awake(){
		// The whole archer root is active only while the game screen is GamePlay.
		transform.root.gameObject.SetActive (UiManager.GameScreen == UiManager.Scr.GamePlay);
	}

	// Use this for initialization
    void Start() {
		// The first arrow is created before the round counters are zeroed.
		CreateNew ();
		mPlyrDie = 0;
		mHeadShot = 0;
		mCoin = 0;
		mKillNo = 0;
		mFireCount = 0;
		mLine1 = mDhanush.transform.GetChild (0).gameObject;
		mLine2 = mDhanush.transform.GetChild (2).gameObject;
		isPlrKill = false;
		// Two sources are used, and PlayBow checks only the second one's isPlaying, so hit sounds
		// on the first source do not block the bow sound.
		mSrcClip1 = gameObject.AddComponent <AudioSource> ();
		mSrcClip2 = gameObject.AddComponent <AudioSource> ();
    }



	void FixedUpdate(){
		DrawDhanushRassi ();
	}

	// Update is called once per frame
	void Update () {
		if (mIsShoot) {
			// The timer grows by 8 per second, so it passes 2 after about 0.25 seconds, and then a
			// new arrow replaces the one fired.
			mStartTime += Time.deltaTime  * 8.0f;
			if (mStartTime > 2.0f) {
				CreateNew ();
			}
		} else {
			if (mArrow != null && !isPlrKill) {
				// Before firing, the arrow is pinned to the nock point every frame so it follows
				// the string.
				mArrow.transform.position = mDhanush.transform.GetChild (1).transform.position; // Keep arrow stable
			}
		}
	}
		
	void CreateNew(){
		// The arrow is parented to the bow at child 1, the nock. The aim is reset to -45° and the
		// draw to 0.083.
		mArrow = Instantiate (mArrowClone, mDhanush.transform.GetChild (1).transform.position, Quaternion.identity);
		mArrow.transform.parent = mDhanush.transform;
		mArrow.transform.position = mDhanush.transform.GetChild (1).transform.position;
		mStartTime = 0;
		mIsShoot = false;
		mArrow.transform.name = "PlayerArrow";
		mStretch = 0.083f;
		mAng = -45.0f;
	}

	void DrawDhanushRassi(){
		if (!isPlrKill) {
			// The bow and its parent's child 2 are rotated together by the shared angle, but only
			// while the player is alive.
			mDhanush.transform.parent.GetChild (2).transform.rotation = Quaternion.AngleAxis (mAng, Vector3.forward);
			mDhanush.transform.rotation = Quaternion.AngleAxis (mAng, Vector3.forward);
		}
		if(!mIsShoot){
			// The nock moves back by mStretch along local x. It is clamped so it cannot go past
			// child 4's local x, which is the furthest draw.
			pos.x = (-mStretch);
			mDhanush.transform.GetChild (1).transform.localPosition = pos;
			if(mDhanush.transform.GetChild(1).transform.localPosition.x < mDhanush.transform.GetChild(4).transform.localPosition.x){	// MINIMUM < MEDIUM < MAX
				pos.x = mDhanush.transform.GetChild(4).transform.localPosition.x;
				mDhanush.transform.GetChild (1).transform.localPosition = pos;
			}
		}else{
			// After a shot, the nock snaps to child 3.
			mDhanush.transform.GetChild (1).transform.position = mDhanush.transform.GetChild (3).position;
		}

		mLine1.GetComponent<LineRenderer> ().widthMultiplier = 0.02f;
		// The string is drawn as two segments: from child 0 to the nock, and from the nock to
		// child 2.
		mLine1.GetComponent<LineRenderer> ().SetPosition (0, mDhanush.transform.GetChild (0).position);
		mLine1.GetComponent<LineRenderer> ().SetPosition (1, mDhanush.transform.GetChild (1).position);

		mLine2.GetComponent<LineRenderer> ().widthMultiplier = 0.02f;
		mLine2.GetComponent<LineRenderer> ().SetPosition (0, mDhanush.transform.GetChild (1).position);
		mLine2.GetComponent<LineRenderer> ().SetPosition (1, mDhanush.transform.GetChild (2).position);
	}

	void OnApplicationPause(bool pauseStatus){
		// Pausing the app freezes time only when it happens during play.
		if (pauseStatus && UiManager.GameScreen == UiManager.Scr.GamePlay) {
			UiManager.GameScreen = UiManager.Scr.GamePause;
			Time.timeScale = 0;
		}
	}

	public void PlaybodyShot(){
		if(UiManager.isSound){
			mSrcClip1.PlayOneShot (mClip1);
		}
	}

	public void PlayHeadShot(){
		if(UiManager.isSound){
			mSrcClip1.PlayOneShot (mClip2);
		}
	}

	public void PlayShot(){
		if(UiManager.isSound){
			mSrcClip2.PlayOneShot (mClip3);
		}
	}

	public void PlayBow(){
		if (!mSrcClip2.isPlaying && UiManager.isSound) {
			mSrcClip2.PlayOneShot (mClip4);
		}
	}
}
