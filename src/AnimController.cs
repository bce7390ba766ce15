/*
 * Moves a body sideways from the Horizontal input axis while keeping its vertical speed, and
 * mirrors it to face the way it moves. It sets the animator's isFall flag to false while touching
 * a collider and to true on leaving one.
 */
using UnityEngine;

public class AnimController : MonoBehaviour {

	bool isFacingRgt;
	public float maxSpeed = 10f;
	Rigidbody2D mBody;
	Animator mAnim;

	void Start () {		
		mBody = GetComponent<Rigidbody2D> ();
		mAnim = GetComponent<Animator> ();
	}

	void FixedUpdate () {
		float move = Input.GetAxis ("Horizontal");
		mBody.velocity = new Vector2 (move * maxSpeed, mBody.velocity.y);

		// 보는 방향 전환
		if (move > 0 && !isFacingRgt) 
			flip ();
		else if (move < 0 && isFacingRgt)
			flip ();
	}

	/// <summary>
	/// Mirrors by negating the x scale.
	/// </summary>
	void flip(){
		isFacingRgt = !isFacingRgt;
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;
	}

	void OnCollisionEnter2D(Collision2D coll){
		mAnim.speed = 1;
		mAnim.SetBool ("isFall", false);
	}

	void OnCollisionExit2D(Collision2D coll){
		mAnim.speed = 1;
		mAnim.SetBool ("isFall", true);
	}
}
