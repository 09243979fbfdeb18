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
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void DidLogin(string accessToken)
	{
		if (this.LoginComplete != null)
		{
			this.LoginComplete(arg1: true, accessToken);
		}
	}

	public void DidNotLogin()
	{
		if (this.LoginComplete != null)
		{
			this.LoginComplete(arg1: false, null);
		}
	}
}
