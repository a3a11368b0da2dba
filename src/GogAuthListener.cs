/*
 * Lazily creates one auth listener registered with the Galaxy SDK and keeps a static flag for
 * whether sign-in currently holds; a successful auth starts leaderboards and data gathering.
 */
using UnityEngine;
using Galaxy.Api;

public class GogAuthListener : GlobalAuthListener
{
	// Singleton
	private static bool _valid = false;
	private static GogAuthListener _instance = null;
		
	public static bool Valid
	{
		get { return _valid; }
	}
	
	public static GogAuthListener Instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = new GogAuthListener();
				GalaxyInstance.ListenerRegistrar().Register(ListenerType.AUTH, _instance);
			}
			return _instance;
		}
	}
	
	public override void OnAuthSuccess()
	{
		// Only success sets the flag; failure and loss both clear it, so GogManager.IsInited
		// follows the live auth state.
		_valid = true;
		Debug.LogWarning("GOG.OnAuthSuccess()");
		LeaderboardManager.Init();
		DataGathering.InitGog();
	}
	
	public override void OnAuthFailure(IAuthListener.FailureReason failureReason)
	{
		Debug.LogError("GOG.OnAuthFailure( " + failureReason + " )");
		_valid = false;
	}
	
	public override void OnAuthLost()
	{
		Debug.LogError("GOG.OnAuthLost()");
		_valid = false;
	}
}
