/*
 * Keeps one persistent instance across scene loads and takes over screen rotation. Start turns off
 * the platform's automatic rotation unless m_iPhoneAllowKeyboardAutoRotate is set. Update then
 * sets Screen.orientation itself to follow the device whenever the matching allow flag is true.
 */
using UnityEngine;

public class StartupSettingsManager : MonoBehaviour {
	/// <summary>
	/// Static, so it outlives scene loads. The first instance to wake sets it, and later copies
	/// destroy themselves in Awake.
	/// </summary>
	static bool m_Init = false;

	public bool m_iPhoneAllowKeyboardAutoRotate = false;

	public string m_FlurryAPIKey;
	public bool m_AllowAutoRotatePortrait           = false;
	public bool m_AllowAutoRotatePortraitUpsideDown = false;
	public bool m_AllowAutoRotateLandscapeRight     = true;
	public bool m_AllowAutoRotateLandscapeLeft      = true;

	void Start()
	{
		if( !m_iPhoneAllowKeyboardAutoRotate )
		{
			Screen.autorotateToPortrait           = m_AllowAutoRotatePortrait;
			Screen.autorotateToPortraitUpsideDown = m_AllowAutoRotatePortraitUpsideDown;
			Screen.autorotateToLandscapeRight     = m_AllowAutoRotateLandscapeRight;
			Screen.autorotateToLandscapeLeft      = m_AllowAutoRotateLandscapeLeft;
			
			
			// These assignments overwrite the four just made, so after Start all automatic
			// rotation is off whatever the allow flags say.
			Screen.autorotateToPortrait           = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeRight     = false;
			Screen.autorotateToLandscapeLeft      = false;
		}
	}
	
	void Awake()
	{
		if( !m_Init )
		{
			DontDestroyOnLoad( gameObject );
			m_Init = true;
		}
		else
		{
			// Destroying in Awake removes the duplicate before its Start or Update can run.
			DestroyImmediate( gameObject );
		}
	
	}

	void OnApplicationPause( bool paused )
	{
	}

	void OnApplicationQuit()
	{
	}

	void Update()
	{
		// Face-up, face-down and unknown orientations match no case and leave the screen as it is.
		switch (Input.deviceOrientation) 
		{
		case DeviceOrientation.LandscapeLeft:
			if( m_AllowAutoRotateLandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft )
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
			break;

		case DeviceOrientation.LandscapeRight:
			if( m_AllowAutoRotateLandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight )
			{
				Screen.orientation = ScreenOrientation.LandscapeRight;
			}
			break;

		case DeviceOrientation.Portrait:
			if( m_AllowAutoRotatePortrait && Screen.orientation != ScreenOrientation.Portrait )
			{
				Screen.orientation = ScreenOrientation.Portrait;
			}
			break;

		case DeviceOrientation.PortraitUpsideDown:
			if( m_AllowAutoRotatePortraitUpsideDown && Screen.orientation != ScreenOrientation.PortraitUpsideDown )
			{
				Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			}
			break;
		}
	}
}
