/*
 * Adapts WP8Helper to FacebookLogin: the app ID goes to the helper, and its LoginComplete result
 * goes to LoginCallback.
 */
using UnityEngine;

public class WP8Login : FacebookLogin
{
	private WP8Helper helper;

	public WP8Login()
	{
		// The name equals WP8Helper.GAMEOBJECT.
		GameObject gameObject = new GameObject("WP8LOGIN");
		helper = gameObject.AddComponent<WP8Helper>();
		helper.LoginComplete += OnWP8Logined;
	}

	protected override void Login(string facebookAppID)
	{
		helper.Login(facebookAppID);
	}

	private void OnWP8Logined(bool success, string token)
	{
		LoginCallback(success, token);
	}
}
