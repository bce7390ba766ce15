/*
 * Animates a rig and its arrow. FixedUpdate turns child 2 and mDhanush to mOppAng, places the nock
 * (mDhanush child 1) from mKhicha, and redraws two LineRenderers through it. Update holds the
 * unfired arrow on that nock. Once mIsShoot is set elsewhere, Update counts down a reload, then
 * CreateNew spawns a fresh arrow and resets the draw, the angle and the flag. Children are found
 * by index, so the prefab's child order must match.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class MenuPlayer : MonoBehaviour
{
	[SerializeField]GameObject				mOppArrowClone;
	GameObject				mDhanush,mLine1,mLine2;
	GameObject 				mOppArrow;
	public float			mOppAng;
	public float			mKhicha;
	float 					mStartTime;
	public  bool 			mIsShoot;
	public int mFireTime;

	// Use this for initialization
	void Start () 
	{
		// Start must cache these before calling CreateNew, because CreateNew reads mDhanush's
		// children.
		mDhanush=transform.GetChild(9).gameObject;
		mLine1=mDhanush.transform.GetChild(0).gameObject;
		mLine2=mDhanush.transform.GetChild(2).gameObject;

		mStartTime=0;
		mFireTime=UnityEngine.Random.Range(-150,-30);
		CreateNew();
		if (UiManager.GameScreen == UiManager.Scr.GameMenu && transform.name == "Archer1")
		{
			mOppAng=0;
		}
		else
		{
			mOppAng=225;
		}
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
			// This counts up by 4 per second, so the next arrow appears about 0.5 s after the shot
			// (2 / 4).
			mStartTime+=Time.deltaTime*4;
			if(mStartTime>2)
				CreateNew();
		}
		else
		{
			if(mOppArrow!=null)
				mOppArrow.transform.position=mDhanush.transform.GetChild(1).transform.position;
		}
	}
	Vector2 pos;
	void DrawDhanushRassi()
	{
		transform.GetChild(2).transform.rotation=Quaternion.AngleAxis(mOppAng,Vector3.forward);
		mDhanush.transform.rotation=Quaternion.AngleAxis(mOppAng,Vector3.forward);
		if(!mIsShoot)
		{
			// pos.y stays 0, so the nock sits on the local x-axis, pulled back by mKhicha. Child 4
			// marks the furthest back it may go: mKhicha 0.114 gives x = -0.114, held at -0.1 if
			// child 4 sits there.
			pos.x=-mKhicha;
			mDhanush.transform.GetChild(1).transform.localPosition=pos;
			if(mDhanush.transform.GetChild(1).transform.localPosition.x<mDhanush.transform.GetChild(4).transform.localPosition.x)
			{
				pos.x=mDhanush.transform.GetChild(4).transform.localPosition.x;
				mDhanush.transform.GetChild(1).transform.localPosition=pos;
			}
		}
		else
		{
			// After the shot the nock jumps to child 3, so both lines meet there until CreateNew
			// clears mIsShoot.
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
		mOppArrow = Instantiate (mOppArrowClone, mDhanush.transform.GetChild (1).transform.position, Quaternion.identity);
		mOppArrow.transform.parent = mDhanush.transform;
		mOppArrow.transform.position=mDhanush.transform.GetChild(1).transform.position;
		mStartTime=0;
		mOppArrow.transform.name="Arrow";
		mIsShoot=false;
		mKhicha=0.114f;
		if (UiManager.GameScreen == UiManager.Scr.GameMenu && transform.name == "Archer1")
		{
			mOppAng=0;
		}
		else
		{
			mOppAng=225;
		}
		// Range's max is exclusive, giving -150 to -31.
		mFireTime=UnityEngine.Random.Range(-150,-30);

	}
}
