/*
 * Aims and fires one AI arrow using a frame counter on the OppArrow two levels up, which also
 * holds the bow's angle and draw. Start picks a target: a random child of PlayerArcher, or, once
 * the player is killed, a random point on the left part of the screen. Each Update advances the
 * counter. Up to frame 39 the angle sways around 225 degrees, until frame 59 it eases toward the
 * target, frames 60 to 69 draw the bow, and from frame 70 Shoot launches the arrow. FixedUpdate
 * turns the arrow along its velocity.
 */
using UnityEngine;

public class AiShoot : MonoBehaviour {
	Rigidbody2D mOppArrow;
	bool isFire;
	Vector2 mScrPos, mScrPos2, mPlayerPos;
	GameObject mPlr;
	int no;
	OppArrow mArrowParent;
	float swayTime, rnd;

	void Start () {
		mOppArrow = GetComponent<Rigidbody2D> ();
		mOppArrow.gravityScale = 0;
		mOppArrow.velocity = Vector2.zero;		

		isFire = false;
		mScrPos = mOppArrow.transform.position;		
		if (!CPlayer.isPlrKill) {
			mPlr = GameObject.Find ("PlayerArcher");
			// The int overload excludes the upper bound, so the index runs from 0 to childCount
			// minus 2.
			no = Random.Range (0, mPlr.transform.childCount - 1);
			mScrPos2 = mPlr.transform.GetChild (no).transform.position;
		} else {
			Vector2 tempPos;
			tempPos.x = Random.Range (Screen.width * 0.2f, Screen.width * 0.4f);
			tempPos.y = Random.Range (Screen.height * 0.2f, Screen.height * 0.85f);
			mPlayerPos = Camera.main.ScreenToWorldPoint (tempPos);
		}

		mArrowParent = transform.parent.parent.GetComponent<OppArrow> ();
	}

	void FireArrow(){		
		if (!isFire && !mArrowParent.isKill) {
			mArrowParent.mFireTime++;
			if (mArrowParent.mFireTime < 60) {
				mOppArrow.gravityScale = 0;
				if (CPlayer.isPlrKill) {
					mScrPos2 = mPlayerPos;
				} else {
					mScrPos2 = mPlr.transform.GetChild(no).transform.position;
				}
				mScrPos = mOppArrow.transform.position;	
				if (mArrowParent.mFireTime < 40) {					
					mArrowParent.mOppAng = Mathf.Sin (swayTime) * 5;
					mArrowParent.mOppAng += 225;
					swayTime += Time.deltaTime * 5;
				} else {					
					swayTime = 0;
					if (mArrowParent.mFireTime == 40) {
						if (mArrowParent.mShootNo == 0) {
							// Picked once at frame 40 and kept for the rest of the aim. The first
							// shot gets 140 to 149 degrees and later shots get 160 to 169.
							rnd = Random.Range (140, 150);
						} else {
							rnd = Random.Range (160, 170);
						}
					}
					// Atan2 of arrow minus target points from the target back to the arrow. For a
					// target straight to the left this is 0 degrees, and rnd 145 turns it to 145,
					// up and to the left.
					float ang = Mathf.Atan2 (mScrPos.y - mScrPos2.y,
						mScrPos.x - mScrPos2.x) * Mathf.Rad2Deg + rnd;
					mArrowParent.mOppAng = Mathf.Lerp (mArrowParent.mOppAng, ang, Time.deltaTime * 10);


				}
			} else if (mArrowParent.mFireTime >= 60 && mArrowParent.mFireTime < 70) {
				mArrowParent.mKhicha = Mathf.Lerp (mArrowParent.mKhicha, Vector2.Distance (mScrPos2, mScrPos) * Time.deltaTime * 10 + 0.114f, Time.deltaTime * 4);
				if (mPlr != null) {
					mPlr.GetComponent <CPlayer> ().PlayBow ();
				}
			} else if (mArrowParent.mFireTime >= 70) {
				Shoot ();
				if (mPlr != null) {
					mPlr.GetComponent <CPlayer> ().PlayShot ();
				}
				mArrowParent.mShootNo++;
			}
		} else {
			// After the shot, or once the parent is killed, this branch runs every frame and keeps
			// gravity at 1.
			mOppArrow.gravityScale = 1;
		}
	}

	void Shoot(){
		float magn = 0;
		if (mArrowParent.mShootNo == 0) {
			magn = Random.Range (5, 7);
		} else {
			magn = Random.Range (10, 15);
		}
		Vector2 force;		
		force.x = Mathf.Cos (Mathf.Deg2Rad * mArrowParent.mOppAng) * magn;
		force.y = Mathf.Sin (Mathf.Deg2Rad * mArrowParent.mOppAng) * magn;
		mOppArrow.gravityScale = 0.5f;
		mOppArrow.AddForce (force, ForceMode2D.Impulse);
		isFire = mArrowParent.mIsShoot = true;		
		// Reparenting to the root frees the arrow from the bow so it flies on its own.
		mOppArrow.transform.parent = transform.root;
	}

	void Update () {
		FireArrow ();
	}

	void FixedUpdate(){				
		Vector2 v = mOppArrow.velocity;
		if (v != Vector2.zero) {
			float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
		} else {
			transform.rotation = Quaternion.AngleAxis (mArrowParent.mOppAng, Vector3.forward);
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (!mArrowParent.isKill) {
			// A border hit stops the arrow, removes this script and destroys the object after 5
			// seconds.
			if (other.tag == "Border") {
				transform.parent = transform.root;
				if (mOppArrow.gameObject != null) {
					mOppArrow.velocity = Vector2.zero;
					mOppArrow.gravityScale = 0;				
				}
				Destroy (gameObject.GetComponent<AiShoot>());
				Destroy (gameObject, 5);
			}
			if (other.gameObject.name == "Base") {
				Destroy (gameObject.GetComponent<AiShoot>());
				gameObject.GetComponent<Rigidbody2D> ().simulated = false;
				gameObject.GetComponent<Rigidbody2D> ().gravityScale = 0;
				gameObject.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
				// Parenting the arrow to the hit Base makes it stay stuck there while physics is
				// off.
				gameObject.transform.parent = other.gameObject.transform;
				Destroy (gameObject, 5);
			}
		}
	}
}
