/*
 * Raises LoginComplete with true and the token from DidLogin, or with false and null from
 * DidNotLogin; Close destroys the helper's GameObject.
 */
using System;
using UnityEngine;

public class IOSHelper : MonoBehaviour
{
	public event Action<bool, string> LoginComplete;

	public const string GAMEOBJECT = "IOSLOGIN";

	public void Login(string appId)
	{
	}

	public void Close()
	{
		Destroy(gameObject);
	}

	public void DidLogin(string accessToken)
	{
		if (LoginComplete != null)
		{
			LoginComplete(true, accessToken);
		}
	}

	public void DidNotLogin()
	{
		if (LoginComplete != null)
		{
			LoginComplete(false, null);
		}
	}
}
