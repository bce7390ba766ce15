/*
 * Handles arrow hits on one body part of an archer, the part being a child of the archer's root
 * object. During play, a scoring arrow is pinned to the part and frozen, and its flight script is
 * removed. The hit then counts toward death, with 2 for the head and 1 for the body, and death
 * comes when the count exceeds 1. Hits on the player go into the static CPlayer.mPlyrDie, and hits
 * on an opponent go into the OppArrow.mDieCnt on the parent. Die makes the archer fall limp and
 * calls Kill, which sets the spawn flags in CreateOpp or ends the round. A Border collision also
 * calls Kill.
 */
using UnityEngine;

public class ArrowCollision : MonoBehaviour {
	[SerializeField]
	GameObject mBloodAnim;
	GameObject mBloodAniPlr;	//Player
	GameObject mBloodAniOpp;	//Opponent
	GameObject mHeadShotTxt;
	Animation mHeadAnim;
	ParticleSystem ps;
	OppArrow mOpp;
    
    void Start(){
		// Prevent the collider from straightening the arrow
		gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;

		// The parent's Animation is played on every body hit.
		mHeadAnim = transform.parent.GetComponent<Animation> ();
		// When the parent's last child is "Base", the scale of its second child is the life bar:
		// it is reset to full here, and LifeBar shrinks it later.
		int x = transform.parent.childCount - 1;
		if(transform.parent.GetChild (x).name == "Base"){
			transform.parent.GetChild (x).GetChild (1).transform.localScale = new Vector2 (1, 1);
		}

		// On the player's own parts mOpp stays null; the branches that read it run when a
		// PlayerArrow strikes.
		if (transform.parent.name != "PlayerArcher") {
			mOpp = transform.parent.GetComponent <OppArrow> ();
		}

		// The head-shot label is reached by a fixed child path under "Canvas", and it is hidden
		// when an opponent's head part starts.
		mHeadShotTxt = GameObject.Find ("Canvas").transform.GetChild (1).GetChild (4).gameObject;
		if(transform.parent.name != "PlayerArcher" && transform.name == "head"){
			mHeadShotTxt.SetActive (false);
		}
    }
    
	void Update(){
		
	}

	void FixedUpdate(){

	}

	void OnTriggerEnter2D(Collider2D other){
		if (UiManager.GameScreen == UiManager.Scr.GamePlay) {
			if (other.gameObject.name == "PlayerArrow" || other.gameObject.name == "OppArrow") {	//arrow collision
				// Bases, the bow, the hands and arrows that are no longer simulated are skipped.
				// The arrow is un-simulated a few lines below, so each arrow can score only once.
				if (gameObject.tag != "OppBase" && gameObject.tag != "Dhanush" && gameObject.tag != "PlayerBase" && gameObject.name != "handR" && gameObject.name != "handL" && gameObject.name != "handL1" && other.gameObject.GetComponent<Rigidbody2D> ().simulated) {
					Transform shooter;			
					// For a player arrow the shooter is the arrow's current parent. For an
					// opponent arrow it is this part's parent, the archer who was hit. Both uses
					// check for null.
					if (other.gameObject.name == "PlayerArrow") {
						shooter = other.gameObject.transform.parent;
					} else {
						shooter = gameObject.transform.parent;
					}

					// Mke the arrow a child of the collided element and alter the lcoal position 
					other.transform.parent = transform;
					// The arrow keeps its local x and y, so it stays where it struck, and only its
					// depth is set.
					other.transform.localPosition = new Vector3 (other.transform.localPosition.x, other.transform.localPosition.y, 2.0f);
					// Remove the player scirpt from the arrow
					if (other.gameObject.name == "PlayerArrow") {
						// Removing the flight script stops it from driving the arrow after impact.
						Destroy (other.gameObject.GetComponent <PlayerArrow> ());
					} else {
						Destroy (other.gameObject.GetComponent <AiShoot> ());
					}
					// Prevent the rigidbody from simulated and keep it stable
			    	other.gameObject.GetComponent<Rigidbody2D> ().simulated = false;
				   	other.gameObject.GetComponent<Rigidbody2D> ().gravityScale = 0;
					other.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;	// Freeze

					if (other.gameObject.name == "OppArrow") {	//Player turn

						// A head hit adds 2, so it kills at once. Body hits add 1 each, so the
						// count goes 1 and then 2, and the second body hit kills.
						if (gameObject.name == "head") {
							CPlayer.mPlyrDie+= 2;
							transform.parent.GetComponent <CPlayer> ().PlayHeadShot ();
						}
					 	else {
							CPlayer.mPlyrDie++;
							mHeadAnim.Play ();
							BloodOpp (5);
							transform.parent.GetComponent <CPlayer> ().PlaybodyShot ();
						}
						LifeBar (other.gameObject.name);
						// The round's coins are added to the total and saved before the death
						// sequence runs.
						if (CPlayer.mPlyrDie > 1) {
							CPlayer.mTotalCoin += CPlayer.mCoin;
							UiManager.SavaData ();
							Die (other.gameObject);
						}
					} else {
						if (gameObject.name == "head") {
							// The head-shot counter is raised before UnlockAchievement, so its
							// thresholds see the new value.
							mOpp.mDieCnt += 2;
							CPlayer.mHeadShot++;
							UnlockAchievement ();
							mHeadShotTxt.SetActive (true);
							// The label is moved onto the head that was struck, and its animation
							// is replayed.
							mHeadShotTxt.transform.position = gameObject.transform.position;
							mHeadShotTxt.GetComponent <Animation> ().Play ();
							if (shooter != null) {
								shooter.GetComponent <CPlayer> ().PlayHeadShot ();
							}
						} else {
							mOpp.mDieCnt++;
							mHeadAnim.Play ();
							BloodPlayer (5);
							if (shooter != null) {
								shooter.GetComponent <CPlayer> ().PlaybodyShot ();
							}
						}
						LifeBar (other.gameObject.name);
						if (mOpp.mDieCnt > 1) {
							// The kill count is raised before the achievement check and Die, so
							// Kill sees the updated count when it compares it against
							// CreateOpp.Ten.
							CPlayer.mKillNo++;
							UnlockAchievement ();
							Die (other.gameObject);
							if (gameObject.name == "head") {
								// The reward is 2 coins for a killing head shot and 1 for a
								// killing body shot.
								CPlayer.mCoin += 2;
							}
							else {
								CPlayer.mCoin ++;
							}
						}
					}
				}
			}
		} else {	// Menu scene arrow collision
			// In the menu, any simulated arrow sticks to the part and is destroyed 2 seconds
			// later, with no scoring.
			if (other.gameObject.GetComponent<Rigidbody2D> ().simulated) {
				other.transform.parent = transform;
				other.transform.localPosition = new Vector3 (other.transform.localPosition.x, other.transform.localPosition.y, 2.0f);
				Destroy (other.gameObject.GetComponent <AiShoot> ());
				other.gameObject.GetComponent<Rigidbody2D> ().simulated = false;
				other.gameObject.GetComponent<Rigidbody2D> ().gravityScale = 0;
				other.gameObject.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
				mHeadAnim.Play ();
				Destroy (other.gameObject.GetComponent <MenuAI> ());
				Destroy (other.gameObject, 2.0f);
			}
		}
	}

	// 0 - Player die, 1 - Opponent die
	void Kill(byte i){
		// Player death marks the player killed, stops opponent spawning and moves to GameGoinOver.
		// The best kill count is saved and posted only when it is beaten.
		if (i == 0) {	
			CPlayer.isPlrKill = true;
			CreateOpp.isBorn = false;
			UiManager.GameScreen = UiManager.Scr.GameGoinOver;
			if (CPlayer.mBestKillNo < CPlayer.mKillNo) {
				CPlayer.mBestKillNo = CPlayer.mKillNo;
				UiManager.SavaData ();
				ServiceManager.Instance.PostToLeaderboard (CPlayer.mBestKillNo);
			}
		} else{
			// isKill makes this run once per opponent, even when Die and a Border hit both reach
			// Kill. At exactly Ten kills a double spawn is requested; otherwise a single one is.
			if (!mOpp.isKill) {
				if (CPlayer.mKillNo == CreateOpp.Ten) {
					CreateOpp.isBorn = false;
					CreateOpp.isBorndouble = mOpp.isKill = true;
				}
				else{
					CreateOpp.isBorndouble = false;
					CreateOpp.isBorn = mOpp.isKill = true;
				}
			}
		}
		// Destory the thread of that dhanush(either player or enemy)
		Destroy (transform.parent.GetChild (transform.parent.childCount - 1).gameObject, 1.0f);
		// Destroy the headshot text and the dhanush
		Destroy (gameObject.transform.parent.gameObject, 2.0f);
		}

	// Detct collision with ground and kills it
	void OnCollisionEnter2D(Collision2D coll){
		// Whether this is a player or an opponent death is decided from the parent's name.
		if (coll.gameObject.tag == "Border") {
			if (transform.parent.name == "PlayerArcher") {
				Kill (0);
			} else {
				Kill (1);
			}
		}
	}

	/// <summary>
	/// The name is the arrow's name, so "OppArrow" means the player was hit. One hit leaves the bar
	/// at 0.5 width, and two or more empty it.
	/// </summary>
	void LifeBar(string name){
		int x = transform.parent.childCount -1;
		int hits = 0;
		if(name == "OppArrow"){
			hits = CPlayer.mPlyrDie;
		}else{
			hits = mOpp.mDieCnt;
		}
		if(transform.parent.GetChild (x).name == "Base"){
			transform.parent.GetChild (x).GetChild (1).transform.localScale = new Vector2 ((hits>1)?0:0.5f, 1);
		}
	}

	void BloodOpp(int no){
		//creating blood when arrow collide
		mBloodAniOpp = Instantiate (mBloodAnim,gameObject.transform.position,Quaternion.identity);
		// The ground collider is set as the particles' collision plane, and maxParticles caps the
		// spray: 5 per body hit and 10 on death.
		mBloodAniOpp.GetComponent<ParticleSystem>().collision.SetPlane(0,GameObject.Find("ColliderLower").transform);
		var main = mBloodAniOpp.GetComponent<ParticleSystem>().main;
		main.maxParticles = no;
		Destroy (mBloodAniOpp,5.0f);	//After 5s destory the bloody mess
	}

	void BloodPlayer(int no){
		//creating blood when arrow collide
		mBloodAniPlr = Instantiate (mBloodAnim,gameObject.transform.position,Quaternion.identity);
		mBloodAniPlr.GetComponent<ParticleSystem>().collision.SetPlane(0,GameObject.Find("ColliderLower").transform);
		var main = mBloodAniPlr.GetComponent<ParticleSystem>().main;
		main.maxParticles = no;
		Destroy (mBloodAniPlr, 5.0f);	//After 5s destory the bloody mess
	}

	void Die(GameObject other){
		// The impulse points into the +x, +y quadrant because both ranges are positive. It is
		// normalized and then scaled to a length of 13, so its strength never varies.
		Vector2 dir = new Vector2(Random.Range(0.2f, 1f), Random.Range(0.1f, 0.7f));
		dir = dir.normalized * 13;
		gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(dir, gameObject.transform.position, ForceMode2D.Impulse);
		// Children 2 and 3 are re-hinged to child 1's body, and child 9's hinge and its child's
		// body are removed, so the figure comes apart differently when it falls.
		transform.parent.GetChild (2).GetComponent<HingeJoint2D> ().connectedBody = transform.parent.GetChild (1).GetComponent<Rigidbody2D> ();
		transform.parent.GetChild (3).GetComponent<HingeJoint2D> ().connectedBody = transform.parent.GetChild (1).GetComponent<Rigidbody2D> ();
		Destroy (transform.parent.GetChild (9).GetComponent<HingeJoint2D> ());
		Destroy (transform.parent.GetChild (9).GetChild (1).GetComponent<Rigidbody2D> ());

		if(other.gameObject.name == "OppArrow"){
			BloodOpp (10);
		}else{
			BloodPlayer (10);
		}

		// Gravity is switched on for every child except the last one and any named "Base", so the
		// archer drops.
		for (int i = 0; i < transform.parent.childCount-1; i++) {
			if (transform.parent.GetChild (i).name != "Base") {
				transform.parent.GetChild (i).GetComponent <Rigidbody2D> ().gravityScale = 1;
			}
		}

		// CreateOpp names each opponent "Opp", so this name tells which side died.
		if (transform.parent.name == "Opp") {
			Kill (1);
		} else {
			Destroy (other.gameObject.GetComponent <AiShoot> ());
			Kill (0);
		}
	}

	void UnlockAchievement(){
		// The checks need exact equality, so each one can fire only on the hit that reaches its
		// count. The AchVal flags stop repeats, and all the flags are written to PlayerPrefs
		// afterwards.
		if (CPlayer.mKillNo == 30 && ServiceManager.Instance.AchVal[0] == 0) {	//Slayer
			ServiceManager.Instance.AchVal[0] = 1;
			ServiceManager.Instance.UnlockAchievement (ServiceManager.Instance.Ach[0]);
		}
		if (CPlayer.mKillNo == 50 && ServiceManager.Instance.AchVal[2] == 0) {  //Iron Hand (50)
			ServiceManager.Instance.AchVal[2] = 1;
			ServiceManager.Instance.UnlockAchievement (ServiceManager.Instance.Ach[2]);
		}
		if (CPlayer.mKillNo == 75 && ServiceManager.Instance.AchVal[4] == 0) { // Mass Destruction
			ServiceManager.Instance.AchVal[4] = 1;
			ServiceManager.Instance.UnlockAchievement (ServiceManager.Instance.Ach[4]);
		}
		if (CPlayer.mHeadShot == 30 && ServiceManager.Instance.AchVal[1] == 0) {  // Head Shot
			ServiceManager.Instance.AchVal[1] = 1;
			ServiceManager.Instance.UnlockAchievement (ServiceManager.Instance.Ach[1]);
		}
		if (CPlayer.mHeadShot == 40 && ServiceManager.Instance.AchVal[3] == 0) {
			ServiceManager.Instance.AchVal[3] = 1;
			ServiceManager.Instance.UnlockAchievement (ServiceManager.Instance.Ach[3]);
		}
		for(int i=0; i< ServiceManager.Instance.AchVal.Length; i++){
			PlayerPrefs.SetInt ("AchVal "+i, ServiceManager.Instance.AchVal[i]);
		}
	}

}
