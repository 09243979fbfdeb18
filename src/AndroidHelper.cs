/*
 * Bridges to a Java login object on Android. Awake creates and initializes it and hands it this
 * GameObject's name and DidLogin as its result target. Login asks it to authorize with
 * FacebookConnection.permissions, and DidLogin or DidNotLogin turn the answer into the
 * LoginComplete event.
 */
using UnityEngine;

public class AndroidHelper : MonoBehaviour
{
    public event System.Action<bool, string> LoginComplete;
    public const string GAMEOBJECT = "ANDROIDLOGIN";

    /// <summary>
    /// Needs _objFacebook already built by Awake; called before that, it hits a null reference.
    /// </summary>
    public void SetResultDelegate(string callbackObject, string callbackMethod)
    {
        _objFacebook.Call("setResultDelegate", callbackObject, callbackMethod);
    }

    private AndroidJavaObject _objFacebook;

    /// <summary>
    /// Runs when the component is added, once gameObject is set, so the Java object is ready before Login.
    /// </summary>
    private void Awake()
    {
        if (_objFacebook == null)
        {
            _objFacebook = new AndroidJavaObject("com.pelnotro.unity.FacebookMediator");
            _objFacebook.Call("initialize", "YOUR_FACEBOOK_APP_ID");
            SetResultDelegate(gameObject.name, "DidLogin");
        }
    }

    public void Login(string appId)
    {
        _objFacebook.Call("authorize", 0, FacebookConnection.permissions);
    }

    public void Close()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Listeners get true and the token here, or false and null from DidNotLogin; with no listener
    /// the result is dropped.
    /// </summary>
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
