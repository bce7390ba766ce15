/*
 * Sets a 1280x720 full-screen mode, sizes the orthographic camera so the design width stays
 * visible, and holds the frame rate at 60 with vSync off.
 */
using UnityEngine;


public class SetScreenRatio : MonoBehaviour {

	int mTargetRate=60;


	void Awake()
	{
		Camera.main.orthographicSize =3.6f;  //Important: Always init Camera before setting resolution
	}
	void Start() 
	{
		float width = 1280;
		float height = 720;
		Screen.SetResolution( (int)width, (int)height,true);
		int pixelsPerUnit=100;
		float aspectRatio = width/height; 
		float currentAspectRatio = (float) Screen.width / Screen.height;
		if(currentAspectRatio >= aspectRatio)
		{
			Camera.main.orthographicSize = height / 2 / pixelsPerUnit;
		}
		else
		{
			// On a 4:3 screen the ratio is 1.778 / 1.333 = 1.333, so the size grows from 3.6 to
			// 4.8 and the full width still fits.
			float differenceInSize = aspectRatio / currentAspectRatio;
			Camera.main.orthographicSize = height / 2 / pixelsPerUnit * differenceInSize;
		}
		mTargetRate=60;
		QualitySettings.vSyncCount=0;

	}
	void Update()
	{
		if (Application.targetFrameRate!=mTargetRate) 
		{
			Application.targetFrameRate=mTargetRate;
		}
	}


}
