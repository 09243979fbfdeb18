/*
 * Adapts IOSHelper to FacebookLogin: the app ID goes to the helper, and its LoginComplete result
 * goes to LoginCallback.
 */
using UnityEngine;

public class IOSLogin : FacebookLogin
{
	private IOSHelper helper;

	public IOSLogin()
	{
		// The name equals IOSHelper.GAMEOBJECT.
		GameObject gameObject = new GameObject("IOSLOGIN");
		helper = gameObject.AddComponent<IOSHelper>();
		helper.LoginComplete += OnIOSLogined;
	}

	protected override void Login(string facebookAppID)
	{
		helper.Login(facebookAppID);
	}

	private void OnIOSLogined(bool success, string token)
	{
		LoginCallback(success, token);
	}
}
