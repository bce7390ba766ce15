/*
 * Runs the same rig and arrow loop for the opposing archer, aimed at 225 degrees and naming each
 * spawned arrow "OppArrow". Setting isKill freezes the rig's rotation and stops the unfired arrow
 * from following the nock, while the string lines keep being redrawn.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class OppArrow : MonoBehaviour
{
	[SerializeField]GameObject				mOppArrowClone;
	GameObject				mDhanush,mLine1,mLine2;
	GameObject 				mOppArrow;
	public float			mOppAng=225;
	public float			mKhicha;
	float 					mStartTime;
	public bool 			isKill;
	public bool  			mIsShoot;
	public int 				mFireTime;
	public int 				mShootNo;
	public int 				mDieCnt;

	// Use this for initialization
	void Start () 
	{
		mDhanush=transform.GetChild(9).gameObject;
		mLine1=mDhanush.transform.GetChild(0).gameObject;
		mLine2=mDhanush.transform.GetChild(2).gameObject;

		mStartTime=0;
		mFireTime=UnityEngine.Random.Range(-30,-50);
		CreateNew();
		mOppAng=225;
		mDieCnt=0;
	}
	void FixedUpdate()
	{
		DrawDhanushRassi();
	}
	// Update is called once per frame
	void Update () 
	{
		if(mIsShoot)
		{
			// The reload delay is 2 / 4 = 0.5 s of game time.
			mStartTime+=Time.deltaTime*4;
			if(mStartTime>2)
				CreateNew();
		}
		else
		{
			// With isKill set, the arrow is left where it is instead of riding the nock.
			if(mOppArrow!=null && !isKill)
				mOppArrow.transform.position=mDhanush.transform.GetChild(1).transform.position;
		}
	}
	Vector2 pos;
	void DrawDhanushRassi()
	{
		if(!isKill)
		{
			transform.GetChild(2).transform.rotation=Quaternion.AngleAxis(mOppAng,Vector3.forward);
			mDhanush.transform.rotation=Quaternion.AngleAxis(mOppAng,Vector3.forward);
		}
		if(!mIsShoot)
		{
			pos.x=-mKhicha;
			mDhanush.transform.GetChild(1).transform.localPosition=pos;
			// Clamps the nock so it is never drawn further back than child 4's local x.
			if(mDhanush.transform.GetChild(1).transform.localPosition.x<mDhanush.transform.GetChild(4).transform.localPosition.x)
			{
				pos.x=mDhanush.transform.GetChild(4).transform.localPosition.x;
				mDhanush.transform.GetChild(1).transform.localPosition=pos;
			}
		}
		else
		{
			// While shooting, the nock sits at child 3, so both lines end there.
			mDhanush.transform.GetChild(1).transform.position=mDhanush.transform.GetChild(3).position;
		}
		mLine1.GetComponent<LineRenderer>().widthMultiplier=0.02f;
		mLine1.GetComponent<LineRenderer>().SetPosition(0,mDhanush.transform.GetChild(0).position);
		mLine1.GetComponent<LineRenderer>().SetPosition(1,mDhanush.transform.GetChild(1).position);

		mLine2.GetComponent<LineRenderer>().widthMultiplier=0.02f;
		mLine2.GetComponent<LineRenderer>().SetPosition(0,mDhanush.transform.GetChild(1).position);
		mLine2.GetComponent<LineRenderer>().SetPosition(1,mDhanush.transform.GetChild(2).position);
	}
	void CreateNew()
	{
		// The new arrow is parented to mDhanush, so it turns with the rig while it waits.
		mOppArrow = Instantiate (mOppArrowClone, mDhanush.transform.GetChild (1).transform.position, Quaternion.identity);
		mOppArrow.transform.parent = mDhanush.transform;
		mOppArrow.transform.position=mDhanush.transform.GetChild(1).transform.position;
		mStartTime=0;
		mOppArrow.transform.name="OppArrow";
		mIsShoot=false;
		mKhicha=0.114f;
		mOppAng=225;
		// Range's max is exclusive, giving -50 to -31.
		mFireTime=UnityEngine.Random.Range(-50,-30);

	}
}
