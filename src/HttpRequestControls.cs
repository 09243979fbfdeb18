/*
 * Sends HTTP requests to the score server and the Facebook Graph API one at a time, and hands each
 * parsed reply to a named result method on the same GameObject. Public operations build a
 * parameter dictionary and call SendHttpRequest. SendHttpRequestCoroutine performs the request,
 * parses the JSON into lastRequestResult and uses SendMessage to run the matching XxxResult
 * method, which copies the data into ScoreMenuControls, DatabaseManager or GameUserModel.
 * isRequestCompleted is the shared gate: while it is false, new requests are dropped, and callers
 * poll it together with isLastRequestSucces. Facebook operations need a stored token and server
 * operations a user key; otherwise they start login or registration instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class HttpRequestControls : MonoBehaviour
{
	/// <summary>
	/// Values mirror the server's ResultType field; a reply with 0 (Error) is treated as a failure.
	/// </summary>
	private enum RESULT_TYPE
	{
		Error,
		Success
	}

	private enum HTTP_REQUEST_TYPE
	{
		Get,
		Post
	}

	private const string SPACE_CAKE_SERVER_BASE_URL = "https://www.score-server.example/SpaceCake/SpaceCakeServer.asmx/";

	private const string FB_BASE_URL = "https://graph.facebook.com/";

	public string scoreServerUrl = SPACE_CAKE_SERVER_BASE_URL;

	public string facebookUrl = FB_BASE_URL;

	[NonSerialized]
	public bool isLastRequestSucces;

	[NonSerialized]
	public bool isRequestCompleted = true;

	/// <summary>
	/// Seconds of real time before a pending request is abandoned.
	/// </summary>
	public float requestTimeOutLimit = 15f;

	private float requestStartTime;

	/// <summary>
	/// Parsed JSON of the latest reply; result methods read it during their SendMessage call, and
	/// it is reset to null when the next request starts.
	/// </summary>
	public JSONNode lastRequestResult;

	[NonSerialized]
	public Texture2D lastRequestTexture;

	public ScoreMenuControls scoreMenuControls;

	public FacebookConnection facebook;

	/// <summary>
	/// The current WWW; RequestTimeOutCoroutine sets it to null to signal a time-out.
	/// </summary>
	private WWW httpRequestObj;

	/// <summary>
	/// Shared failure path that reopens the gate and marks failure. The message box and loading
	/// label are touched only for requests that showed the label, so background calls fail with
	/// just the log line.
	/// </summary>
	private void HttpRequestFailed(string logMessage, bool isShowLoadingLabel, string messageBoxText = null)
	{
		if (isShowLoadingLabel)
		{
			MenuControls.instance.ShowMessageBox((messageBoxText == null) ? "Request Failed" : messageBoxText);
			MenuControls.instance.SetLoadingLabelStatus(false);
		}
		isRequestCompleted = true;
		isLastRequestSucces = false;
		Debug.Log("HTTP ERROR : " + logMessage);
	}

	private IEnumerator RequestTimeOutCoroutine()
	{
		// Uses real time, so the limit holds even when Time.timeScale is 0; it polls once per
		// frame until the limit passes or the request completes.
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < startTime + requestTimeOutLimit && !isRequestCompleted)
		{
			yield return 0;
		}
		// If the request is still pending after the limit, disposing the WWW and clearing the
		// field lets SendHttpRequestCoroutine report a time-out when it resumes.
		if (!isRequestCompleted)
		{
			httpRequestObj.Dispose();
			httpRequestObj = null;
		}
	}

	private void SendHttpRequest(string baseUrl, string function, Dictionary<string, object> parametres, HTTP_REQUEST_TYPE requestType, string returnFunction = null, bool isShowLoadingLabel = false)
	{
		// A call made while another request is in flight is dropped without notice.
		if (isRequestCompleted)
		{
			StartCoroutine(SendHttpRequestCoroutine(baseUrl, function, parametres, requestType, returnFunction, isShowLoadingLabel));
			// Started by name so that the StopCoroutine string overload in
			// SendHttpRequestCoroutine can cancel it; Unity stops coroutines by name only when
			// they were started by name.
			StartCoroutine("RequestTimeOutCoroutine");
		}
	}

	private IEnumerator SendHttpRequestCoroutine(string baseUrl, string function, Dictionary<string, object> parametres, HTTP_REQUEST_TYPE requestType, string returnFunction, bool isShowLoadingLabel)
	{
		if (isShowLoadingLabel)
		{
			MenuControls.instance.SetLoadingLabelStatus(true);
		}
		// Closes the gate and clears the previous result before the request is built.
		isRequestCompleted = false;
		lastRequestResult = null;
		isLastRequestSucces = false;
		httpRequestObj = null;
		switch (requestType)
		{
		case HTTP_REQUEST_TYPE.Get:
		{
			// Builds key=value pairs joined by &. For example, {access_token: T, field: id} with
			// function "me" gives base + "me?access_token=T&field=id". With null or no parameters,
			// no ? is added.
			string paramResult = string.Empty;
			if (parametres != null)
			{
				foreach (KeyValuePair<string, object> item in parametres)
				{
					paramResult += item.Key + "=" + item.Value + "&";
				}
				paramResult = paramResult.TrimEnd('&');
			}
			httpRequestObj = new WWW(string.IsNullOrEmpty(paramResult) ? (baseUrl + function) : baseUrl + function + "?" + paramResult);
			break;
		}
		case HTTP_REQUEST_TYPE.Post:
		{
			// Each value is sent in its ToString form; parametres must not be null here, unlike in
			// the Get branch.
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, object> parametre in parametres)
			{
				form.AddField(parametre.Key, parametre.Value.ToString());
			}
			httpRequestObj = new WWW(baseUrl + function, form);
			break;
		}
		}
		yield return httpRequestObj;
		// Null here means RequestTimeOutCoroutine gave up. A time-out always shows the message
		// box, whatever isShowLoadingLabel says.
		if (httpRequestObj == null)
		{
			HttpRequestFailed("Request Time Out", true);
			yield break;
		}
		// The response arrived in time, so the pending time-out check is cancelled.
		StopCoroutine("RequestTimeOutCoroutine");
		// Both a transport error and an empty body count as failure.
		if (!string.IsNullOrEmpty(httpRequestObj.error) || string.IsNullOrEmpty(httpRequestObj.text))
		{
			HttpRequestFailed(httpRequestObj.error, isShowLoadingLabel);
			yield break;
		}
		string result = httpRequestObj.text;
		result = result.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty);
		result = result.Replace("<string xmlns=\"http://tempuri.org/\">", string.Empty);
		result = result.Replace("</string>", string.Empty);
		try
		{
			lastRequestResult = JSONNode.Parse(result);
		}
		catch (Exception ex)
		{
			HttpRequestFailed(ex.Message, isShowLoadingLabel);
			yield break;
		}
		// A ResultType of 0 sends the server's Message to the log, while the box shows the generic
		// text. Replies without ResultType, such as Graph API replies, skip this check.
		if (lastRequestResult["ResultType"] != null && lastRequestResult["ResultType"].AsInt == 0)
		{
			HttpRequestFailed(lastRequestResult["Message"], isShowLoadingLabel);
			yield break;
		}
		if (!string.IsNullOrEmpty(returnFunction))
		{
			// Runs the named result method on this GameObject while the gate is still closed, so
			// any request started from inside a result method is dropped.
			gameObject.SendMessage(returnFunction);
		}
		if (isShowLoadingLabel)
		{
			MenuControls.instance.SetLoadingLabelStatus(false);
		}
		// The success flags are raised only after the result method returns.
		isLastRequestSucces = true;
		isRequestCompleted = true;
	}

	/// <summary>
	/// Fetches the Facebook user ID, waits for the gate to reopen and, if that request succeeded,
	/// sends the ID to the score server. FacebookConnection starts this after a login that returns
	/// a usable token.
	/// </summary>
	public IEnumerator FacebookIdCoroutine()
	{
		GetFacebookUserId();
		while (!isRequestCompleted)
		{
			yield return 0;
		}
		// GetFacebookUserIdResult has already stored UserID by now, because it runs before the
		// success flag is set.
		if (isLastRequestSucces)
		{
			UpdateFacebookId(GameUserModel.userKey, GameUserModel.facebookModel.UserID);
		}
	}

	/// <summary>
	/// Without a stored Facebook token, this starts a login and returns false. The calling
	/// operation is then skipped, not queued, and has to be called again after login.
	/// </summary>
	private bool IsFacebookOperationsAvaiable()
	{
		if (GameUserModel.facebookModel == null)
		{
			isLastRequestSucces = false;
			facebook.Login();
			return false;
		}
		return true;
	}

	public void GetFacebookUserId()
	{
		if (IsFacebookOperationsAvaiable())
		{
			Dictionary<string, object> parametres = new Dictionary<string, object>();
			parametres["access_token"] = GameUserModel.facebookModel.AccessToken;
			parametres["field"] = "id";
			SendHttpRequest(facebookUrl, "me", parametres, HTTP_REQUEST_TYPE.Get, "GetFacebookUserIdResult");
		}
	}

	/// <summary>
	/// Stores the ID in the model and persists it; UpdateFacebookId later reads UserID from here.
	/// </summary>
	public void GetFacebookUserIdResult()
	{
		GameUserModel.facebookModel.UserID = lastRequestResult["id"];
		DatabaseManager.SaveFacebookTokens(GameUserModel.facebookModel);
	}

	/// <summary>
	/// Downloads an image outside SendHttpRequest, so there is no time-out and the gate is not
	/// checked, but it closes and reopens isRequestCompleted like the other requests. The result
	/// method runs only on success; the gate reopens either way.
	/// </summary>
	public IEnumerator GetFacebookPicture(string url, string returnFunction = null)
	{
		isRequestCompleted = false;
		isLastRequestSucces = false;
		lastRequestTexture = null;
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error) && www.texture != null)
		{
			lastRequestTexture = www.texture;
			isLastRequestSucces = true;
			if (!string.IsNullOrEmpty(returnFunction))
			{
				gameObject.SendMessage(returnFunction);
			}
		}
		isRequestCompleted = true;
	}

	public void GetMyFacebookPicture()
	{
		if (IsFacebookOperationsAvaiable())
		{
			StartCoroutine(GetFacebookPicture(facebookUrl + "me/picture?access_token=" + GameUserModel.facebookModel.AccessToken, "GetMyFacebookPictureResult"));
		}
	}

	public void GetMyFacebookPictureResult()
	{
		// Passes the downloaded texture to the score menu.
		scoreMenuControls.myPicture = lastRequestTexture;
	}

	/// <summary>
	/// Posts to the user's feed with the loading label shown, using the default message when
	/// message is null or empty. returnFunction lets ShareMyScoreOnFacebook reuse this with its own
	/// result method.
	/// </summary>
	public void ShareSpaceCakeOnFacebook(string message = null, string returnFunction = "ShareSpaceCakeOnFacebookResult")
	{
		if (IsFacebookOperationsAvaiable())
		{
			Dictionary<string, object> parametres = new Dictionary<string, object>();
			parametres["access_token"] = GameUserModel.facebookModel.AccessToken;
			parametres["message"] = (string.IsNullOrEmpty(message) ? "Are you ready to fight  Space Cake Universe ? www.game-home.example" : message);
			parametres["link"] = "http://www.game-home.example";
			parametres["picture"] = "http://www.game-home.example/images/spacecakeicon.jpg";
			SendHttpRequest(facebookUrl, "me/feed?", parametres, HTTP_REQUEST_TYPE.Post, returnFunction, true);
		}
	}

	public void ShareSpaceCakeOnFacebookResult()
	{
		// The Graph API returns the new post's id when the post is created.
		if (lastRequestResult["id"] != null)
		{
			MenuControls.instance.ShowMessageBox("Space Cake Shared On Your Facebook !");
		}
		else
		{
			MenuControls.instance.ShowMessageBox("Did not Shared On Facebook");
		}
	}

	public void ShareMyScoreOnFacebook()
	{
		// For example, a stored score of 1200 gives the message "Space Cake ! \n  My SCORE  ->1200
		// ! <-".
		ShareSpaceCakeOnFacebook("Space Cake ! \n  My SCORE  ->" + DatabaseManager.GetScore() + " ! <-", "ShareMyScoreOnFacebookResult");
	}

	public void ShareMyScoreOnFacebookResult()
	{
		if (lastRequestResult["id"] != null)
		{
			MenuControls.instance.ShowMessageBox("Your Score Shared On Your Facebook !");
		}
		else
		{
			MenuControls.instance.ShowMessageBox("Did not Shared On Facebook");
		}
	}

	public void GetFacebookFriendPlayerList()
	{
		if (IsFacebookOperationsAvaiable())
		{
			Dictionary<string, object> parametres = new Dictionary<string, object>();
			// FQL query for friends who also use the app; spaces are already written as +.
			parametres["q"] = "select+uid,name,pic_square+from+user+where+uid+in+(select+uid2+from+friend+where+uid1=me())+and+is_app_user=1";
			parametres["access_token"] = GameUserModel.facebookModel.AccessToken;
			SendHttpRequest(facebookUrl, "fql", parametres, HTTP_REQUEST_TYPE.Get, "GetFacebookFriendPlayerListResult");
		}
	}

	public void GetFacebookFriendPlayerListResult()
	{
		// The list is rebuilt from scratch, so GetScoreFacebookFriends later works on exactly
		// these entries, in this order.
		scoreMenuControls.facebookFriendList.Clear();
		foreach (JSONNode item in lastRequestResult["data"].AsArray)
		{
			string pictureUrl = item["pic_square"];
			// Removes backslashes left in the picture URL.
			pictureUrl = pictureUrl.Replace("\\", string.Empty);
			scoreMenuControls.facebookFriendList.Add(new ScoreMenuControls.FacebookUserInfo
			{
				Name = item["name"],
				FacebookID = item["uid"],
				PictureURL = pictureUrl
			});
		}
	}

	/// <summary>
	/// Without a server user key, this starts registration and returns false, so the calling
	/// operation is skipped.
	/// </summary>
	private bool IsServerOperationsAvaiable()
	{
		if (GameUserModel.userKey == null)
		{
			isLastRequestSucces = false;
			InsertNewUser();
			return false;
		}
		return true;
	}

	public void GetScoreFacebookFriends()
	{
		// Repeats the facebookIds parameter once per friend inside the function path. For example,
		// IDs 5 and 9 give "GetScoreFacebookFriends?facebookIds=5&facebookIds=9"; with no friends,
		// the path ends in ?.
		string facebookIds = string.Empty;
		foreach (ScoreMenuControls.FacebookUserInfo facebookFriend in scoreMenuControls.facebookFriendList)
		{
			facebookIds += "facebookIds=" + facebookFriend.FacebookID + "&";
		}
		facebookIds = facebookIds.TrimEnd('&');
		SendHttpRequest(scoreServerUrl, "GetScoreFacebookFriends?" + facebookIds, null, HTTP_REQUEST_TYPE.Get, "GetScoreFacebookFriendsResult");
	}

	public void GetScoreFacebookFriendsResult()
	{
		// Scores are matched to friends by position: entry i of FBScoreResults updates
		// facebookFriendList[i], so the reply has to keep the request's order.
		for (int i = 0; i < lastRequestResult["FBScoreResults"].AsArray.Count; i++)
		{
			JSONNode friendScore = lastRequestResult["FBScoreResults"].AsArray[i];
			scoreMenuControls.facebookFriendList[i].Score = friendScore["Score"].AsInt;
			scoreMenuControls.facebookFriendList[i].Nickname = friendScore["Name"];
		}
	}

	public void InsertNewUser()
	{
		// Registers only when no key exists and the local profile has both a name and an email;
		// otherwise nothing is sent.
		if (GameUserModel.userKey == null)
		{
			UserInfoModel userInfo = DatabaseManager.GetUserInfo();
			if (!string.IsNullOrEmpty(userInfo.Name) && !string.IsNullOrEmpty(userInfo.Email))
			{
				Dictionary<string, object> parametres = new Dictionary<string, object>();
				parametres["name"] = userInfo.Name;
				parametres["score"] = DatabaseManager.GetScore();
				parametres["endlessScore"] = DatabaseManager.GetEndlessScore();
				parametres["email"] = userInfo.Email;
				parametres["deviceId"] = SystemInfo.deviceUniqueIdentifier;
				// The RuntimePlatform value is sent as its integer.
				parametres["platformId"] = (int)Application.platform;
				// The device ID and the email, joined with ~.
				parametres["controlKey"] = SystemInfo.deviceUniqueIdentifier + "~" + userInfo.Email;
				SendHttpRequest(scoreServerUrl, "InsertNewUser", parametres, HTTP_REQUEST_TYPE.Post, "InsertNewUserResult");
			}
		}
	}

	public void InsertNewUserResult()
	{
		// Needs a DatabaseManager component on this GameObject, unlike the static DatabaseManager
		// calls elsewhere.
		GetComponent<DatabaseManager>().SaveUserSecretKeys(new UserKeyModel
		{
			GameKey = lastRequestResult["GameKey"],
			Id = lastRequestResult["Id"].AsInt
		});
	}

	/// <summary>
	/// Requests one page of the ranking with the loading label shown; the reply's
	/// IsNextPageAvailable tells the score menu whether another page exists.
	/// </summary>
	public void GetQueueList(int pageNumber)
	{
		Dictionary<string, object> parametres = new Dictionary<string, object>();
		parametres["pageNumber"] = pageNumber;
		SendHttpRequest(scoreServerUrl, "GetQueueList", parametres, HTTP_REQUEST_TYPE.Get, "GetQueueListResult", true);
	}

	public void GetQueueListResult()
	{
		List<ScoreMenuControls.QueueUserInfo> list = new List<ScoreMenuControls.QueueUserInfo>();
		foreach (JSONNode item in lastRequestResult["QueueLists"].AsArray)
		{
			list.Add(new ScoreMenuControls.QueueUserInfo
			{
				Name = item["Name"],
				QueueNumber = item["QueueNumber"].AsInt,
				Score = item["Score"].AsInt
			});
		}
		scoreMenuControls.SetQueueList(list.ToArray(), lastRequestResult["IsNextPageAvailable"].AsBool);
	}

	public void GetMyQueue()
	{
		if (IsServerOperationsAvaiable())
		{
			Dictionary<string, object> parametres = new Dictionary<string, object>();
			parametres["id"] = GameUserModel.userKey.Id;
			SendHttpRequest(scoreServerUrl, "GetMyQueue", parametres, HTTP_REQUEST_TYPE.Get, "GetMyQueueResult");
		}
	}

	public void GetMyQueueResult()
	{
		scoreMenuControls.SetMyQueue(new ScoreMenuControls.QueueUserInfo
		{
			Name = lastRequestResult["Name"],
			QueueNumber = lastRequestResult["QueueNumber"].AsInt,
			Score = lastRequestResult["Score"].AsInt
		});
	}

	/// <summary>
	/// Same as GetQueueList but for the endless ranking; both replies feed SetQueueList.
	/// </summary>
	public void GetEndlessQueueList(int pageNumber)
	{
		Dictionary<string, object> parametres = new Dictionary<string, object>();
		parametres["pageNumber"] = pageNumber;
		SendHttpRequest(scoreServerUrl, "GetEndlessQueueList", parametres, HTTP_REQUEST_TYPE.Get, "GetEndlessQueueListResult", true);
	}

	public void GetEndlessQueueListResult()
	{
		List<ScoreMenuControls.QueueUserInfo> list = new List<ScoreMenuControls.QueueUserInfo>();
		foreach (JSONNode item in lastRequestResult["QueueLists"].AsArray)
		{
			list.Add(new ScoreMenuControls.QueueUserInfo
			{
				Name = item["Name"],
				QueueNumber = item["QueueNumber"].AsInt,
				Score = item["Score"].AsInt
			});
		}
		scoreMenuControls.SetQueueList(list.ToArray(), lastRequestResult["IsNextPageAvailable"].AsBool);
	}

	public void GetMyEndlessQueue()
	{
		if (IsServerOperationsAvaiable())
		{
			Dictionary<string, object> parametres = new Dictionary<string, object>();
			parametres["id"] = GameUserModel.userKey.Id;
			SendHttpRequest(scoreServerUrl, "GetMyEndlessQueue", parametres, HTTP_REQUEST_TYPE.Get, "GetMyEndlessQueueResult");
		}
	}

	public void GetMyEndlessQueueResult()
	{
		scoreMenuControls.SetMyQueue(new ScoreMenuControls.QueueUserInfo
		{
			Name = lastRequestResult["Name"],
			QueueNumber = lastRequestResult["QueueNumber"].AsInt,
			Score = lastRequestResult["Score"].AsInt
		});
	}

	/// <summary>
	/// Posts both stored scores with the id and gameKey from registration; on success, the local
	/// score is marked as sent.
	/// </summary>
	public void UpdateScore()
	{
		if (IsServerOperationsAvaiable())
		{
			UserKeyModel userKey = GameUserModel.userKey;
			Dictionary<string, object> parametres = new Dictionary<string, object>();
			parametres["id"] = userKey.Id;
			parametres["gameKey"] = userKey.GameKey;
			parametres["score"] = DatabaseManager.GetScore();
			parametres["endlessScore"] = DatabaseManager.GetEndlessScore();
			SendHttpRequest(scoreServerUrl, "UpdateScore", parametres, HTTP_REQUEST_TYPE.Post, "UpdateScoreResult");
		}
	}

	public void UpdateScoreResult()
	{
		DatabaseManager.SetScoreUpdated();
	}

	/// <summary>
	/// Uses the key passed in, while the availability check still looks at GameUserModel.userKey.
	/// </summary>
	public void UpdateFacebookId(UserKeyModel userKeyModel, string facebookId)
	{
		if (IsServerOperationsAvaiable())
		{
			Dictionary<string, object> parametres = new Dictionary<string, object>();
			parametres["id"] = userKeyModel.Id;
			parametres["gameKey"] = userKeyModel.GameKey;
			parametres["facebookId"] = facebookId;
			SendHttpRequest(scoreServerUrl, "UpdateFacebookId", parametres, HTTP_REQUEST_TYPE.Post, "UpdateFacebookIdResult");
		}
	}

	public void UpdateFacebookIdResult()
	{
		// Records locally that the server now holds the Facebook ID.
		DatabaseManager.FacebookIdSavedOnServer();
	}
}
