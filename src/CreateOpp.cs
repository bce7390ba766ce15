/*
 * Spawns opponent archers as children of this object, alternating between an upper and a lower
 * band of the screen. ArrowCollision.Kill requests the next spawn by setting isBorn, or
 * isBorndouble at exactly Ten kills. Update polls these flags during play and starts the matching
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class CreateOpp : MonoBehaviour {

	[SerializeField]
	GameObject mOppClone;
	GameObject mOpp;

	public static bool isBorn;
	public static bool isBorndouble;
	public static int Ten = 10;

	byte Change;

	// Use this for initialization
	void Start () {
		isBorn = false;
		Change = 0;
		StartCoroutine (CreateNew ());

	}
	
	// Update is called once per frame
	void Update () {
		// Once the game is over, the whole spawner root is switched off.
		if (UiManager.GameScreen == UiManager.Scr.GameOver) {
			transform.root.gameObject.SetActive (false);
		}
		if (UiManager.GameScreen == UiManager.Scr.GamePlay) {
			if (isBorn == true) {
				// Each coroutine clears its flag before its first yield, during StartCoroutine
				// itself, so one request starts only one coroutine.
				StartCoroutine (CreateNew ());
			}else if(isBorndouble && CPlayer.mKillNo == Ten){
				StartCoroutine (CreateDouble ());
			}
		}
	}

	IEnumerator CreateNew(){
		isBorn = false;
		float delay = 3.0f;
		// The spawn delay drops from 3 seconds to 2.25 once the kill count is above Ten.
		if (CPlayer.mKillNo > Ten) {
			delay = 2.25f;
		}
		yield return new WaitForSeconds (delay);
		Vector2 pos;
		// Change flips between 0 and 1 after each spawn, so spawns alternate between the upper
		// band (60–80% of the height) and the lower band (20–40%).
		if (Change == 0) {	// Player becomes opp || 2nd archer
			pos.x = Random.Range (Screen.width / 2 -20, Screen.width - 50);
			pos.y = Random.Range (Screen.height * .6f, Screen.height * .8f);
		} else {		// Player || 1st archer
			pos.x = Random.Range (Screen.width / 2 +20, Screen.width - 50);
			pos.y = Random.Range (Screen.height * .2f, Screen.height * .4f);
		}
		pos = Camera.main.ScreenToWorldPoint (pos);
		mOpp = Instantiate (mOppClone, pos, Quaternion.identity);
		mOpp.transform.name = "Opp";
		mOpp.transform.parent = transform;
		Change++;
		Change %= 2;
	}

	/// <summary>
	/// Two opponents arrive: an upper one after 1.5 seconds and a lower one 2.5 seconds after that.
	/// Both flags are cleared first, so no single spawn runs at the same time.
	/// </summary>
	IEnumerator CreateDouble(){
		isBorndouble = false;
		isBorn = false;
		yield return new WaitForSeconds (1.5f);
		Vector2 pos;
		pos.x = Random.Range (Screen.width / 2 -20, Screen.width - 50);
		pos.y = Random.Range (Screen.height * .65f, Screen.height * .8f);
		pos = Camera.main.ScreenToWorldPoint (pos);
		mOpp = Instantiate (mOppClone, pos, Quaternion.identity);
		mOpp.transform.name = "Opp";
		mOpp.transform.parent = transform;

		yield return new WaitForSeconds (2.5f);
		pos.x = Random.Range (Screen.width / 2 + 20, Screen.width - 50);
		pos.y = Random.Range (Screen.height * .25f, Screen.height * .45f);
		pos = Camera.main.ScreenToWorldPoint (pos);
		mOpp = Instantiate (mOppClone, pos, Quaternion.identity);
		mOpp.transform.name = "Opp";
		mOpp.transform.parent = transform;
	}
}
