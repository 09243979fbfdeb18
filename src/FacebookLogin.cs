using System;
using UnityEngine;

/// <summary>
/// Base of the platform Facebook logins. Create gives the one for this device, or null where
/// Facebook is not usable.
/// </summary>
public abstract class FacebookLogin
{
	public event Action<bool, string> LoginComplete;

	public static FacebookLogin Create()
	{
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			return new AndroidLogin();
		case RuntimePlatform.IPhonePlayer:
			return new IOSLogin();
		case RuntimePlatform.WP8Player:
			return new WP8Login();
		}
		return null;
	}

	public void StartLogin(string facebookAppID)
	{
		Login(facebookAppID);
	}

	protected abstract void Login(string facebookAppID);

	protected void LoginCallback(bool success, string token)
	{
		if (LoginComplete != null)
		{
			LoginComplete(success, token);
		}
	}
}
