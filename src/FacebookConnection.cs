/*
 * Starts a platform Facebook login and, when a usable token comes back, stores it in GameUserModel
 * and starts the HttpRequestControls chain that fetches and uploads the user's Facebook ID.
 */
using System;
using UnityEngine;

public class FacebookConnection : MonoBehaviour
{
	public const string FB_APP_ID = "YOUR_FACEBOOK_APP_ID";

	private FacebookLogin facebookLogin;

	public static readonly string[] permissions = new string[]
	{
		"offline_access",
		"publish_stream",
		"read_stream",
		"read_friendlists",
		"friends_photos",
		"user_photos"
	};

	public void Login()
	{
		facebookLogin = FacebookLogin.Create();
		// When Create returns null, the attempt ends with only a log line.
		if (facebookLogin == null)
		{
			Debug.Log("Not Usable Facebook");
			return;
		}
		facebookLogin.StartLogin(FB_APP_ID);
		facebookLogin.LoginComplete += OnLogined;
	}

	private string GetComparePermissionWP8()
	{
		string text = string.Empty;
		foreach (string permission in permissions)
		{
			text += permission + ",";
		}
		return text.TrimEnd(',');
	}

	public void OnLogined(bool success, string accessToken)
	{
		// A token that is empty or contains "error" is ignored, and GameUserModel.facebookModel
		// stays unchanged.
		if (!string.IsNullOrEmpty(accessToken) && !accessToken.Contains("error"))
		{
			GameUserModel.facebookModel = new FacebookModel
			{
				AccessToken = accessToken
			};
			// Needs a GameObject named Manager that carries HttpRequestControls.
			StartCoroutine(GameObject.Find("Manager").GetComponent<HttpRequestControls>().FacebookIdCoroutine());
		}
	}
}
