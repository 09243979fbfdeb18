/*
 * Adapts an AndroidHelper component to FacebookLogin: Login forwards the app ID to the helper, and
 * the helper's LoginComplete result is passed on to LoginCallback.
 */
using UnityEngine;

public class AndroidLogin : FacebookLogin
{
	private AndroidHelper helper;

	public AndroidLogin()
	{
		GameObject gameObject = new GameObject("ANDROIDLOGIN");
		helper = gameObject.AddComponent<AndroidHelper>();
		helper.LoginComplete += OnAndroidLogined;
	}

	protected override void Login(string facebookAppID)
	{
		helper.Login(facebookAppID);
	}

	private void OnAndroidLogined(bool success, string token)
	{
		LoginCallback(success, token);
	}
}
