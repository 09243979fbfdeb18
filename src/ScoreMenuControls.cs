/*
 * Drives a leaderboard menu that shows a global ranking, an endless-mode ranking or a ranking of
 * the player's Facebook friends, ten entries per page. Coroutines start requests on
 * HttpRequestControls one after another and poll its isRequestCompleted flag between them. Rows
 * and the player's own entry are filled by SetMyQueue and SetQueueList. This class's own
 * isRequestCompleted flag keeps button handlers from starting a new load or page change while one
 * is running. Friend scores are sorted and paged locally in facebookFriendList, and a friend's
 * picture is only downloaded when that friend's page is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreMenuControls : BaseMenu {
	/// <summary>
	/// Derives from QueueUserInfo so friend entries can pass through SetQueueList, which casts an
	/// entry back to FacebookUserInfo only while the current type is Facebook.
	/// </summary>
	public class FacebookUserInfo : QueueUserInfo {
		public string Nickname { get; set; }
		public Texture2D Picture { get; set; }
		public string PictureURL { get; set; }
		public string FacebookID { get; set; }
	}
	
	public class QueueUserInfo {
		public int QueueNumber { get; set; }
		public long Score { get; set; }
		public string Name { get; set; }
	}
	
	public enum SCORE_RESULT_TYPE
	{
		Global,
		Facebook,
		EndlessScore
	}
	
	public Transform queueList;
	public Transform myQueue;
	public HttpRequestControls httpRequestControls;
	public Transform scoreRightBtn;
	public Transform scoreLeftBtn;
	/// <summary>
	/// Static, so every instance shares it; OnEnable loads whatever it holds and OnDisable resets
	/// it to Global.
	/// </summary>
	public static SCORE_RESULT_TYPE currentScoreResultType;
	/// <summary>
	/// One-based page index; page 2 covers list indices 10 to 19.
	/// </summary>
	public int pageNumber = 1;
	public Texture2D myPicture;
	public List<FacebookUserInfo> facebookFriendList = new List<FacebookUserInfo>();
	/// <summary>
	/// False while a coroutine here is loading; the page, global, endless and share handlers return
	/// early until it is true again.
	/// </summary>
	bool isRequestCompleted = true;
	
	public void OnEnable()
	{
		StartCoroutine(GlobalScoreCoroutine(currentScoreResultType));
	}
	
	public void OnDisable()
	{
		// Expects children named Item0, Item1 and so on, one for each child of queueList.
		for(int i = 0; i < queueList.childCount; i++)
		{
			queueList.FindChild("Item" + i).gameObject.SetActive(false);
		}
		myQueue.gameObject.SetActive(false);
		scoreRightBtn.gameObject.SetActive(false);
		scoreLeftBtn.gameObject.SetActive(false);
		currentScoreResultType = SCORE_RESULT_TYPE.Global;
	}
	
	//Coroutin
	IEnumerator GlobalScoreCoroutine(SCORE_RESULT_TYPE scoreResultType)
	{
		// No busy check happens here, so the button handlers check the flag before starting this
		// coroutine.
		isRequestCompleted = false;
		MenuControls.instance.SetLoadingLabelStatus(true);
		
		currentScoreResultType = scoreResultType;
		pageNumber = 1;
		
		//Check my user key.
		if(GameUserModel.userKey != null)
		{
			//Check the user is save his FB Id.
			if(!DatabaseManager.IsFacebookIdSavedOnServer() && GameUserModel.facebookModel != null && !string.IsNullOrEmpty(GameUserModel.facebookModel.UserID))
			{
				httpRequestControls.UpdateFacebookId(GameUserModel.userKey, GameUserModel.facebookModel.UserID);
			}
			
			if(!DatabaseManager.IsScoreUpdated())
			{
				httpRequestControls.UpdateScore();
			}
			while(!httpRequestControls.isRequestCompleted) yield return 0;
			
			if(scoreResultType == SCORE_RESULT_TYPE.Global)
			{
				httpRequestControls.GetMyQueue();
			}
			else
			{
				httpRequestControls.GetMyEndlessQueue();
			}
		}
		else
		{
			//There is no user key, Insert new user.
			httpRequestControls.InsertNewUser();
			while(!httpRequestControls.isRequestCompleted) yield return 0;
			
			//Check the result.
			if(httpRequestControls.isLastRequestSucces)
			{
				//Get my score.
				if(scoreResultType == SCORE_RESULT_TYPE.Global)
				{
					httpRequestControls.GetMyQueue();
				}
				else
				{
					httpRequestControls.GetMyEndlessQueue();
				}
			}
		}
			
		while(!httpRequestControls.isRequestCompleted) yield return 0;
		
		//Download queue list.
		if(scoreResultType == SCORE_RESULT_TYPE.Global)
		{
			httpRequestControls.GetQueueList(pageNumber);
		}
		else
		{
			httpRequestControls.GetEndlessQueueList(pageNumber);
		}
		// Set as soon as the list request is issued, not when its result arrives.
		isRequestCompleted = true;
	}
	
	//Coroutin
	void FacebookFriendScoreCoroutineFailed()
	{
		isRequestCompleted = true;
		MenuControls.instance.SetLoadingLabelStatus(false);
	}

	//Coroutin
	IEnumerator FacebookFriendScoreCoroutine()
	{
		// This guard stands in for the one the button handler does not have.
		if(!isRequestCompleted) yield break;
		
		MenuControls.instance.SetLoadingLabelStatus(true);
		pageNumber = 1;
		isRequestCompleted = false;
		
		//Download my picture.
		httpRequestControls.GetMyFacebookPicture();
		while(!httpRequestControls.isRequestCompleted) yield return 0;
		
		// On failure the flag and loading label are reset, so the buttons work again.
		if(!httpRequestControls.isLastRequestSucces)
		{
			FacebookFriendScoreCoroutineFailed();
			yield break;
		}
		SetMyFacebookPicture();
		currentScoreResultType = SCORE_RESULT_TYPE.Facebook;
		
		httpRequestControls.GetFacebookFriendPlayerList();
		while(!httpRequestControls.isRequestCompleted) yield return 0;
		
		if(!httpRequestControls.isLastRequestSucces)
		{
			FacebookFriendScoreCoroutineFailed();
			yield break;
		}
		//Download score.
		httpRequestControls.GetScoreFacebookFriends();
		while(!httpRequestControls.isRequestCompleted) yield return 0;
		
		// Sorting before paging puts the highest scores on page 1.
		BubbleSort(facebookFriendList);
		//Download friend's picture.
		StartCoroutine(DownloadFacebookFriendPicture());
	}
	
	//Coroutin
	IEnumerator DownloadFacebookFriendPicture()
	{
		MenuControls.instance.SetLoadingLabelStatus(true);
		isRequestCompleted = false;
		
		// With pageNumber 2 and 15 friends, i runs from 10 to 14. A picture is kept on its entry
		// once fetched, so revisiting a page skips the download.
		for(int i = (pageNumber - 1) * 10 ; i < pageNumber * 10 && i < facebookFriendList.Count ; i++)
		{
			if(facebookFriendList[i].Picture == null)
			{
				// The download runs as its own coroutine. This loop polls the shared flag and then
				// reads lastRequestTexture.
				StartCoroutine(httpRequestControls.GetFacebookPicture(facebookFriendList[i].PictureURL, null));
				while(!httpRequestControls.isRequestCompleted) yield return 0;
				
				facebookFriendList[i].Picture = httpRequestControls.lastRequestTexture;
			}
		}
		SetQueueFacebookList();
		MenuControls.instance.SetLoadingLabelStatus(false);
		isRequestCompleted = true;
	}
	
	//Call from HttpRequestControls when it is completed.
	public void SetMyQueue(object queueUserInfo)
	{
		myQueue.gameObject.SetActive(true);
		myQueue.FindChild("NameText").GetComponent<GUITextController>().SetText(((QueueUserInfo)queueUserInfo).Name);
		myQueue.FindChild("ScoreText").GetComponent<GUITextController>().SetText(((QueueUserInfo)queueUserInfo).Score.ToString());
		myQueue.FindChild("NumberText").GetComponent<GUITextController>().SetText(((QueueUserInfo)queueUserInfo).QueueNumber.ToString());
		Transform picture = myQueue.FindChild("Picture").transform;
		picture.gameObject.SetActive(false);
	}
	
	//Call from HttpRequestControls when it is completed.
	public void SetQueueList(object[] queueUserInfoList, bool isNextPageAvailable)
	{
		scoreRightBtn.gameObject.SetActive(isNextPageAvailable);
		// The left arrow is hidden on the first page.
		scoreLeftBtn.gameObject.SetActive(pageNumber != 1);
		// Runs to the larger of the row count and the entry count. Rows past the last entry are
		// hidden.
		for(int i = 0; i < queueList.childCount || i < queueUserInfoList.Length; i++)
		{
			Transform item = queueList.FindChild("Item" + i);
			if( i < queueUserInfoList.Length )
			{
				item.gameObject.SetActive(true);
				item.FindChild("NameText").GetComponent<GUITextController>().SetText(((QueueUserInfo)queueUserInfoList[i]).Name);
				item.FindChild("ScoreText").GetComponent<GUITextController>().SetText(((QueueUserInfo)queueUserInfoList[i]).Score.ToString());
				// The rank comes from the position, not from the entry: page 3, i = 4 gives 25.
				item.FindChild("NumberText").GetComponent<GUITextController>().SetText(((pageNumber - 1) * 10 + i + 1).ToString());
				Transform picture = item.FindChild("Picture").transform;
				Transform nickName = item.FindChild("NicknameText").transform;
				picture.gameObject.SetActive(currentScoreResultType == SCORE_RESULT_TYPE.Facebook);
				nickName.gameObject.SetActive(currentScoreResultType == SCORE_RESULT_TYPE.Facebook);
				// The nickname and picture are only written when a picture exists. Otherwise the
				// row keeps what it showed before.
				if(currentScoreResultType == SCORE_RESULT_TYPE.Facebook && ((FacebookUserInfo)queueUserInfoList[i]).Picture != null)
				{
					nickName.GetComponent<GUITextController>().SetText("(" + ((FacebookUserInfo)queueUserInfoList[i]).Nickname + ")");
					picture.renderer.material.mainTexture = ((FacebookUserInfo)queueUserInfoList[i]).Picture;
				}
			}
			else
			{
				item.gameObject.SetActive(false);
			}
		}
	}
	
	//Builds the current page of the facebook friend list and shows it.
	public void SetQueueFacebookList()
	{
		List<FacebookUserInfo> list = new List<FacebookUserInfo>();
		
		// Add the array of facebook user model.(facebookFriendList)
		for( int i = (pageNumber - 1) * 10 ; i < pageNumber * 10 && i < facebookFriendList.Count; i++)
		{
			list.Add(facebookFriendList[i]);
		}
		// A next page exists only when more than pageNumber * 10 friends remain. With 20 friends
		// on page 2 this is false.
		SetQueueList(list.ToArray(), facebookFriendList.Count > pageNumber * 10);
	}
	
	void SetMyFacebookPicture()
	{
		//Set my facebook picture.
		if(myPicture != null)
		{
			// Only this row's picture is shown here. SetMyQueue hides it again when it runs.
			Transform picture = myQueue.FindChild("Picture").transform;
			picture.renderer.material.mainTexture = myPicture;
			picture.gameObject.SetActive(true);
		}
	}
	
	public void PageArrowBtnClicked(int nextPage)
	{
		if(!isRequestCompleted) return;
		
		// nextPage is added without bounds. Only the arrow visibility set in SetQueueList keeps
		// the page in range.
		pageNumber += nextPage;
		switch(currentScoreResultType) {
		case SCORE_RESULT_TYPE.Facebook:
			// Facebook pages come from the local list, so no list request is made; only missing
			// pictures are fetched.
			StartCoroutine(DownloadFacebookFriendPicture());
			break;
		case SCORE_RESULT_TYPE.Global:
			httpRequestControls.GetQueueList(pageNumber);
			break;
		case SCORE_RESULT_TYPE.EndlessScore:
			httpRequestControls.GetEndlessQueueList(pageNumber);
			break;
		}
	}
	
	public void EndlessScoreBtnClicked()
	{
		if(!isRequestCompleted) return;
		
		StartCoroutine(GlobalScoreCoroutine(SCORE_RESULT_TYPE.EndlessScore));
	}
	
	public void GlobalScoreBtnClicked()
	{
		if(!isRequestCompleted) return;
		
		StartCoroutine(GlobalScoreCoroutine(SCORE_RESULT_TYPE.Global));
	}
	
	public void ShareMyScoreOnFacebookBtnClicked()
	{
		if(!isRequestCompleted) return;
		
		httpRequestControls.ShareMyScoreOnFacebook();
	}
	
	public void FacebookFriendScoreBtnClicked()
	{
		// No busy check here, because FacebookFriendScoreCoroutine checks the flag itself.
		StartCoroutine(FacebookFriendScoreCoroutine());
	}
	
	void BubbleSort(List<FacebookUserInfo> list)
	{
		// The outer loop runs Count passes, so the sort always makes Count full sweeps even when
		// the list is already ordered.
		for(int i = list.Count - 1 ; i >= 0 ; i--)
		{
			for(int j = 1 ; j <= list.Count-1 ; j++)
			{
				// A swap happens when the earlier score is smaller, so the list ends in descending
				// score order. The outer loop only counts passes.
				if(list[j-1].Score < list[j].Score)
				{
					FacebookUserInfo temp = list[j-1];
					list[j-1] = list[j];
					list[j] = temp;
				}
			}
		}
	}
}
