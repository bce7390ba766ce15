/*
 * Drives an arrow fired by a menu-screen archer. It counts frames in the parent MenuPlayer's
 * mFireTime, not seconds. The bow sways for frames 0–39, aims for frames 40–59, is drawn for
 * 60–69, and fires from frame 70. After firing, gravity pulls the arrow, and its rotation follows
 * its velocity. Hitting a Border or a bow "Base" freezes the arrow and destroys it 2 seconds
 * later.
 */
using UnityEngine;

public class MenuAI : MonoBehaviour {

	Rigidbody2D mOppArrow;
	bool isFire;
	Vector2 mScrPos;
	Vector2 mScrPos2;
	Vector2 mPlayerPos;
	GameObject mPlr;
	MenuPlayer mArrowParent;

	float swayTime;
	float rnd;

	// Use this for initialization
	void Start () {
		mOppArrow = GetComponent<Rigidbody2D> ();
		mOppArrow.gravityScale = 0;
		mOppArrow.velocity = Vector2.zero;
		isFire = false;
		mScrPos = mOppArrow.transform.position;
		mArrowParent = transform.parent.parent.GetComponent<MenuPlayer> ();
		Vector2 pos;
		// Archer1 picks a target near the right edge and uses layer 11. The other archer picks one
		// at 20–40% of the width and uses layer 12. Both pick a height between 50% and 85%.
		if (mArrowParent.transform.name == "Archer1") {
			pos.x = Random.Range (Screen.width - 50, Screen.width);
			gameObject.layer = 11;	//RightArcher 
		} else {
			pos.x = Random.Range (Screen.width * .2f, Screen.width * .4f);
			gameObject.layer = 12;	//LeftArcher
		}
		pos.y = Random.Range (Screen.height * .5f, Screen.height * .85f);
		mPlayerPos = Camera.main.ScreenToWorldPoint (pos);
	}
	
	// Update is called once per frame
	void Update () {
		FireArrow ();

	}

	void FixedUpdate(){
		Vector2 dir = mOppArrow.velocity;
		// In flight the arrow turns to face along its velocity; at rest it follows the bow's
		// angle.
		if (dir != Vector2.zero) {
			float ang = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.AngleAxis (ang, Vector3.forward);
		} else {
			transform.rotation = Quaternion.AngleAxis (mArrowParent.mOppAng, Vector3.forward);
		}
	}

	void FireArrow(){
		if (!isFire) {
			mArrowParent.mFireTime++;
			if (mArrowParent.mFireTime < 60) {
				mOppArrow.gravityScale = 0;
				mScrPos2 = mPlayerPos;
				mScrPos = mOppArrow.transform.position; // x,y
				if (mArrowParent.mFireTime < 40) {	// First 40 time --> shake
					// The sway is ±5° around -45° for Archer1 and around 225° for the other
					// archer.
					mArrowParent.mOppAng = Mathf.Sin (swayTime) * 5f;
					if(mArrowParent.transform.name == "Archer1") {
						mArrowParent.mOppAng -= 45.0f;
					}else {
						mArrowParent.mOppAng += 225.0f;
					}
					swayTime += Time.deltaTime * 5f;
				} else {			// After 40 time --> Fire
					swayTime = 0;
					if (mArrowParent.mFireTime == 40) {
						if (mArrowParent.transform.name == "Archer1") {
							// The integer overload of Random.Range excludes its maximum, so the
							// offset is 180–224 or 160–169. It is chosen once, on frame 40.
							rnd = Random.Range (180, 225);
						} else {
							rnd = Random.Range (160, 170);
						}
					}
					// Atan2 of the arrow's position minus the target gives the direction from the
					// target toward the arrow. The offset is added to that, and the bow eases
					// toward the result.
					float ang = (Mathf.Atan2 (mScrPos.y - mScrPos2.y, mScrPos.x - mScrPos2.x) * Mathf.Rad2Deg) + rnd;
					mArrowParent.mOppAng = Mathf.Lerp (mArrowParent.mOppAng, ang, 10.0f * Time.deltaTime);
				}
			} else if (mArrowParent.mFireTime >= 60 && mArrowParent.mFireTime <70) { // Pull back trigger
				// The draw eases toward a value that grows with the distance to the target.
				mArrowParent.mKhicha = Mathf.Lerp (mArrowParent.mKhicha, (Vector2.Distance(mScrPos2, mScrPos)) * Time.deltaTime * 10.0f + 0.114f, Time.deltaTime * 4.0f);
			} else if (mArrowParent.mFireTime >= 70) {
				Shoot ();
			}

		} else {
			mOppArrow.gravityScale = 1;
		}
	}

	void Shoot(){		//Fire arrow in direcction --> mScrPos2 - mScrPos
		// The integer Range gives a strength of 10 to 14. Gravity starts at 0.5, and FireArrow
		// raises it to 1 on later frames once isFire is set.
		float magn = Random.Range (10, 15);
		Vector2 force;
		force.x = (Mathf.Cos (Mathf.Deg2Rad * mArrowParent.mOppAng)) * magn;
		force.y = (Mathf.Sin (Mathf.Deg2Rad * mArrowParent.mOppAng)) * magn;
		mOppArrow.gravityScale = 0.5f;
		mOppArrow.AddForce (force, ForceMode2D.Impulse);
		isFire = mArrowParent.mIsShoot = true;
		// Reparenting to the root detaches the arrow from the bow.
		mOppArrow.transform.parent = transform.root;
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Border"){
			transform.parent = transform.root;
			if (mOppArrow.gameObject != null) {
				mOppArrow.velocity = Vector2.zero;
				mOppArrow.gravityScale = 0;
			}
			Destroy (gameObject.GetComponent <MenuAI> ());
			Destroy (gameObject, 2.0f);
		}
		// An arrow that hits a bow box sticks to it and stops simulating.
		if(other.gameObject.name == "Base"){ // Collision with the bow box
			Destroy (gameObject.GetComponent <MenuAI>());
			gameObject.GetComponent<Rigidbody2D>().simulated = false;
			gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
			gameObject.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			gameObject.transform.parent = other.gameObject.transform;
			Destroy (gameObject, 2.0f);
		}
	}
}
