/*
 * Raises LoginComplete with true and the token from DidLogin, or with false and null from
 * DidNotLogin; Close destroys the helper's GameObject.
 */
using System;
using UnityEngine;

public class WP8Helper : MonoBehaviour
{
	public event Action<bool, string> LoginComplete;

	public const string GAMEOBJECT = "WP8LOGIN";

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
