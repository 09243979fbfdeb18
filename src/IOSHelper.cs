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
