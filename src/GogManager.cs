/*
 * Keeps a single persistent Galaxy SDK session: the first instance to wake initialises the SDK,
 * starts sign-in and hooks up the auth listener, then pumps SDK data every frame and shuts the SDK
 * down when destroyed.
 */
using UnityEngine;
using System;
using Galaxy.Api;

[DisallowMultipleComponent]
public class GogManager : MonoBehaviour
{
	private bool _isInited  = false;
	
	private static GogManager s_instance = null;
	public static GogManager Instance
	{
		get
		{
			if(s_instance == null)
			{
				s_instance = Guaranteed<GogManager>.Instance;
			}
			return s_instance;
		}
	}
	
	public string DebugIsInited
	{
		get { return "" + _isInited + " && " + GogAuthListener.Valid; }
	}
	
	public bool IsInited
	{
		// Readiness needs both a successful Init call and an auth success callback, and that
		// callback only arrives after Awake, so this stays false for a while.
		get { return _isInited && GogAuthListener.Valid; }
	}
	
	void Awake()
	{
		Debug.LogWarning("-*-*-*- GogManager Awake -*-*-*-");
		// A later duplicate destroys itself, so only the first instance owns the SDK.
		if (s_instance != null && s_instance != this) {
			Destroy(gameObject);
			return;
		}
		
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		
		try {
			GalaxyInstance.Init("YOUR_CLIENT_ID", "YOUR_CLIENT_SECRET");
			GalaxyInstance.User().SignIn();
			GogAuthListener auth = GogAuthListener.Instance;
			
			_isInited = true;
		}
		catch(Exception e)
		{
			Debug.LogError("GogManager.Awake " + e);
			_isInited = false;
		}
	}
	
	void OnDestroy()
	{
		if(!_isInited)
			return;
		
		if(s_instance != this)
			return;
		
		s_instance = null;
		
		GalaxyInstance.Shutdown();
	}
	
	/**
	 * Update the GOG interface. Should be called at least once a frame.
	 */
	void Update ()
	{
		if(!_isInited)
			return;
		
		GalaxyInstance.ProcessData();
	}
}
