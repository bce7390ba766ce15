/*
 * Lets the player aim and fire an arrow by dragging. A press stores a world point, holding sets
 * CPlayer.mAng and mStretch from the drag, and release applies an impulse and detaches the arrow.
 * While idle the aim sways. FixedUpdate points the arrow along its velocity, or along mAng while
 * it is still, and trigger hits on a border or base stop it and remove it after 5 s.
 */
using UnityEngine;

public class PlayerArrow : MonoBehaviour
{
	Rigidbody2D mArrow;
	Vector2 mScrPos, mScrPos2;
	bool         isFire;
	float swayTime;
	bool ishilana=true;
	void Start () 
	{
		mArrow = GetComponent<Rigidbody2D>();

		mArrow.velocity = Vector2.zero;
		mArrow.gravityScale = 0;
	}

	void DrawPath( Vector2 pos1,Vector2 pos2)
	{

	}
	void FixedUpdate()
	{
		Vector2 vel=mArrow.velocity;
		if(vel!=Vector2.zero)
		{
			float ang=Mathf.Atan2(vel.y, vel.x)*Mathf.Rad2Deg;
			transform.rotation=Quaternion.AngleAxis(ang,Vector3.forward);
		}
		else
		{
			transform.rotation=Quaternion.AngleAxis(CPlayer.mAng,Vector3.forward);
		}
	}
	void Update()
	{
		if (UiManager.GameScreen != UiManager.Scr.GamePlay)
		{
			return;
		}
		if (!CPlayer.isPlrKill && !isFire)
		{
			if (Input.GetMouseButtonDown(0))
			{
				mScrPos=Camera.main.ScreenToWorldPoint(Input.mousePosition);
				mArrow.gravityScale = 0;
				swayTime=0;
				ishilana=false;
				transform.parent.parent.GetComponent<CPlayer>().PlayBow();
			}
			if ( Input.GetMouseButton(0) )
			{
				mScrPos2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				// The angle points from the current finger to the press point, opposite the drag:
				// pressing at (0,0) and dragging to (-1,-1) gives 45°, then it is clamped to
				// -60..50.
				float ang=Mathf.Atan2(mScrPos.y-mScrPos2.y,mScrPos.x-mScrPos2.x)*Mathf.Rad2Deg;
				CPlayer.mAng=ang;
				if(CPlayer.mAng<-60)
					CPlayer.mAng=-60;
				if(CPlayer.mAng>50)
					CPlayer.mAng=50;
				CPlayer.mStretch = Mathf.Lerp(CPlayer.mStretch,Vector2.Distance (mScrPos2, mScrPos)* Time.deltaTime*2+0.083f,Time.deltaTime*10);
				ishilana=false;
			}
			DrawPath ( mScrPos,mScrPos2 );
			if ( Input.GetMouseButtonUp(0) && UiManager.GameScreen == UiManager.Scr.GamePlay)
			{
				// A drag of 2 units gives 10, and at 30° that yields a force of (8.66, 5). Drags
				// under 0.0002 units cancel the shot and restore the rest angle.
				float shootForce = Vector2.Distance(mScrPos2, mScrPos) *5;
				if(shootForce<0.001f)
				{
					CPlayer.mAng=-45;
					ishilana=true;
					return;
				}
				else
				{
					if(shootForce>15f)
						shootForce=15f;
					Vector2 force;
					force.x=Mathf.Cos(Mathf.Deg2Rad*CPlayer.mAng)*shootForce;
					force.y=Mathf.Sin(Mathf.Deg2Rad*CPlayer.mAng)*shootForce;

					mArrow.AddForce(force,ForceMode2D.Impulse);
					mArrow.gravityScale = 0.5f;
					isFire = CPlayer.mIsShoot = true;
					transform.parent.parent.GetComponent<CPlayer>().PlayShot();
					// Reparents the arrow to its grandparent so it no longer follows its parent's
					// motion.
					mArrow.transform.parent=mArrow.transform.parent.parent;
					CPlayer.mAng=-45;
					ishilana=true;

					CPlayer.mFireCount++;
				}
			}
			if(ishilana)
			{
				// The idle sway keeps mAng between -50 and -40.
				CPlayer.mAng=Mathf.Sin(swayTime)*5;
				CPlayer.mAng-=45;

				swayTime+=Time.deltaTime*5;
			}

		}
		else
		{
			mArrow.gravityScale = 1;
		}
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Border")
		{
			transform.parent=transform.root;
			mArrow.velocity=Vector2.zero;
			mArrow.gravityScale=0;
			// Removing this component first stops further input handling and trigger handling for
			// this arrow.
			Destroy(gameObject.GetComponent<PlayerArrow>());
			Destroy(gameObject,5);
		}
		if(other.gameObject.name=="Base")
		{
			Destroy(gameObject.GetComponent<PlayerArrow>());
			gameObject.GetComponent<Rigidbody2D>().simulated=false;
			gameObject.GetComponent<Rigidbody2D>().gravityScale=0;
			gameObject.GetComponent<Rigidbody2D>().velocity=Vector2.zero;
			gameObject.transform.parent=other.gameObject.transform;
			Destroy(gameObject, 5);
		}
	}
	void OnDestroy()
	{

	}
}
