/*
 * Each test starts a ScoreServer on a free loopback port in the constructor and stops it in
 * Dispose, and the game's HttpRequestControls is pointed at that URL. Players are seeded directly
 * with form posts through Call. The test then builds the menu scene's Manager, clicks the menus
 * and steps frames with the local StepUntil, which paces frames in real time while a request is
 * out. menu, http and buttons are per-test state shared by the helpers, so Manager must run before
 * Menu, ScoreMenu or anything that reads menu or http.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;

// Sign-up, leaderboards and Facebook on the menu scene's objects, against the stand-in server.
public class ServerTests : EngineTest
{
	readonly string url;
	readonly ScoreServer server;
	MenuControls menu;
	HttpRequestControls http;
	/// <summary>
	/// Counts the buttons made so far; each new one sits 1.5 units right of the previous one,
	/// starting at x -6, so clicks never hit two.
	/// </summary>
	int buttons;

	public ServerTests()
	{
		// Picks a port the operating system reports free, then builds the server's base URL from
		// it.
		int port = FreePort();
		url = $"http://127.0.0.1:{port}/";
		server = new ScoreServer(port);
		server.Start();
	}

	public override void Dispose()
	{
		// Stops the server before the base cleanup runs.
		server.Stop();
		base.Dispose();
	}

	static int FreePort()
	{
		// Port 0 asks the operating system for any free port; the probe is stopped so that port
		// can be bound again.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	// While a request is out a frame lasts its 20 ms, so that the request's time-out is real time.
	void StepUntil(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		// Gives up after 20 s of real time; the final assertion then fails the test.
		while (!done() && watch.ElapsedMilliseconds < 20000)
		{
			EngineHost.Step();
			Thread.Sleep(http.isRequestCompleted ? 1 : 20);
		}
		Assert.True(done());
	}

	// A score-server call made as another player's game would, answering its JSON.
	JsonElement Call(string function, string form)
	{
		using var client = new HttpClient();
		string text = client.PostAsync(url + function, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.Content.ReadAsStringAsync().Result;
		// Parses only the text from the first '{' to the last '}', so anything around the JSON
		// object is ignored.
		return JsonDocument.Parse(text.Substring(text.IndexOf('{'), text.LastIndexOf('}') - text.IndexOf('{') + 1)).RootElement;
	}

	JsonElement Player(string name, int score, int endlessScore, string facebookId = null)
	{
		// Registers the player with the given scores and returns the server's reply, whose Id and
		// GameKey later calls need.
		JsonElement user = Call("InsertNewUser", $"name={name}&score={score}&endlessScore={endlessScore}&email=a@b.com&deviceId=d&platformId=11&controlKey=k");
		if (facebookId != null)
			Call("UpdateFacebookId", $"id={user.GetProperty("Id")}&gameKey={user.GetProperty("GameKey")}&facebookId={facebookId}");
		return user;
	}

	static Transform Child(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.transform;
	}

	static GUITextController Text(string name, Transform parent) => Child(name, parent).gameObject.AddComponent<GUITextController>();

	/// <summary>
	/// path may name a nested child, such as "Item9/NameText".
	/// </summary>
	static string TextOf(Transform parent, string path) => parent.Find(path).GetComponent<GUITextController>().text;

	string Message => menu.messageBox.GetComponent<GUITextController>().text;

	// Buttons side by side before the main camera.
	GameObject Button(string name, Transform parent, GameObject target, string message, int? argument = null)
	{
		GameObject button = Child(name, parent).gameObject;
		button.transform.position = new Vector3(-6 + 1.5f * buttons++, 0, 0);
		button.AddComponent<BoxCollider>();
		ButtonControls controls = button.AddComponent<ButtonControls>();
		controls.target = target;
		controls.message = message;
		// With no argument, nothing is sent and the stored argument is 0.
		controls.isArgumentSent = argument.HasValue;
		controls.argument = argument ?? 0;
		return button;
	}

	// The "Manager" object with its menus, message box and loading label; the menu opens on the first frame.
	DatabaseManager Manager(MenuControls.Menus startMenu)
	{
		// Set first so that MenuControls opens this menu on the first frame.
		MenuControls.currentMenu = startMenu;
		var manager = new GameObject("Manager");
		menu = manager.AddComponent<MenuControls>();
		DatabaseManager database = manager.AddComponent<DatabaseManager>();
		http = manager.AddComponent<HttpRequestControls>();
		// Score-server and Facebook requests both go to the same local server.
		http.scoreServerUrl = url;
		http.facebookUrl = url;
		http.facebook = manager.AddComponent<FacebookConnection>();
		Transform camera = Child("MainCamera", null);
		camera.tag = "MainCamera";
		camera.gameObject.AddComponent<Camera>();
		camera.position = new Vector3(0, 0, -10);
		menu.menus = Child("Menus", null);
		menu.messageBox = Text("MessageBox", null).transform;
		menu.messageBox.gameObject.AddComponent<Animation>();
		menu.loadingLabel = Child("LoadingLabel", null);
		// Starts hidden; tests wait for it to go off again to know a request has finished.
		menu.loadingLabel.gameObject.SetActive(false);
		return database;
	}

	T Menu<T>(MenuControls.Menus name) where T : BaseMenu
	{
		Transform m = Child(name.ToString(), menu.menus);
		// Inactive until MenuControls opens it.
		m.gameObject.SetActive(false);
		return m.gameObject.AddComponent<T>();
	}

	Transform Row(string name, Transform parent)
	{
		Transform row = Child(name, parent);
		// Rows start hidden; the score menu shows only those that it fills.
		row.gameObject.SetActive(false);
		foreach (string text in new[] { "NameText", "ScoreText", "NumberText", "NicknameText" })
			Text(text, row);
		Child("Picture", row).gameObject.AddComponent<MeshRenderer>();
		return row;
	}

	ScoreMenuControls ScoreMenu()
	{
		// Every score menu opens on the global list.
		ScoreMenuControls.currentScoreResultType = ScoreMenuControls.SCORE_RESULT_TYPE.Global;
		ScoreMenuControls scores = Menu<ScoreMenuControls>(MenuControls.Menus.ScoreMenu);
		scores.httpRequestControls = http;
		http.scoreMenuControls = scores;
		scores.queueList = Child("QueueList", scores.transform);
		// Ten rows, Item0 to Item9, make one page.
		for (int i = 0; i < 10; i++)
			Row("Item" + i, scores.queueList);
		scores.myQueue = Row("MyQueue", scores.transform);
		// The arrows send +1 and -1 as the page step.
		scores.scoreRightBtn = Button("RightBtn", scores.transform, scores.gameObject, "PageArrowBtnClicked", 1).transform;
		scores.scoreLeftBtn = Button("LeftBtn", scores.transform, scores.gameObject, "PageArrowBtnClicked", -1).transform;
		return scores;
	}

	// A registered player whose game has a newer score than the server.
	void SignedIn(DatabaseManager database, string name, int score, int endlessScore, JsonElement user)
	{
		database.SaveUserInfo(new UserInfoModel { Name = name, Email = "me@mail.com" });
		// The Id and GameKey come from the server's insert reply, so the game's score update
		// matches that account.
		database.SaveUserSecretKeys(new UserKeyModel { Id = user.GetProperty("Id").GetInt32(), GameKey = user.GetProperty("GameKey").GetString() });
		DatabaseManager.SaveScore(score);
		DatabaseManager.SaveEndlessScore(endlessScore);
	}

	// The form refuses a bad e-mail and an empty name without sending, saves and registers a
	// valid (filtered) one, and Skip goes on unregistered.
	[Fact]
	public void SignUp()
	{
		Manager(MenuControls.Menus.UserInfoMenu);
		UserInfoMenuControls form = Menu<UserInfoMenuControls>(MenuControls.Menus.UserInfoMenu);
		form.manager = GameObject.Find("Manager").transform;
		// Empty name and e-mail, the state in which the form is first shown.
		form.userName = form.userEmail = "";
		form.backBtn = Child("BackBtn", menu.menus).gameObject;
		form.skipBtn = Button("SkipBtn", menu.menus, form.gameObject, "SkipBtnClicked");
		form.focusTextBackgroundAnimControl = Child("FocusText", form.transform).gameObject.AddComponent<FormComponentAnimationMove>();
		GameObject ok = Button("OkBtn", form.transform, form.gameObject, "UserInfoOkBtnClicked");
		// The menu that both Skip and a successful sign-up lead to.
		Menu<BaseMenu>(MenuControls.Menus.SpaceShipSelectMenu);
		EngineHost.Step();

		TestSupport.Click(form.skipBtn);
		StepUntil(() => MenuControls.currentMenu == MenuControls.Menus.SpaceShipSelectMenu);
		Assert.Null(GameUserModel.userKey);

		menu.SetMenuActivity(MenuControls.Menus.UserInfoMenu);
		StepUntil(() => form.gameObject.activeSelf);
		form.userEmail = "ann@mail";
		TestSupport.Click(ok);
		Assert.Equal("*E-mail is Incorrect\n*Nickname is Incorrect\n", Message);
		// The query for id 1 checks that the refused form sent nothing to the server.
		Assert.Equal(0, Call("GetMyQueue?id=1", "").GetProperty("ResultType").GetInt32());

		// The underscore and "!" are dropped, so the name is saved and registered as "AnnB".
		form.userName = "Ann_B!";
		form.userEmail = "ann@mail.com";
		EngineHost.Step();
		TestSupport.Click(ok);
		Assert.Equal("Your Account has been created !", Message);
		StepUntil(() => GameUserModel.userKey != null);
		Assert.Equal("AnnB", DatabaseManager.GetUserInfo().Name);
		Assert.Equal(GameUserModel.userKey.GameKey, PlayerPrefs.GetString("GameKey"));
		Assert.Equal("AnnB", Call("GetMyQueue?id=" + GameUserModel.userKey.Id, "").GetProperty("Name").GetString());
		StepUntil(() => MenuControls.currentMenu == MenuControls.Menus.SpaceShipSelectMenu);
	}

	// The score menu sends my changed scores, shows my place and the first ten, the right
	// arrow the next page, and the endless list orders by endless scores.
	[Fact]
	public void Leaderboards()
	{
		for (int i = 1; i <= 11; i++)
			Player("P" + i, i * 100, (12 - i) * 10);
		JsonElement me = Player("Me", 0, 0);
		DatabaseManager database = Manager(MenuControls.Menus.ScoreMenu);
		ScoreMenuControls scores = ScoreMenu();
		GameObject endless = Button("EndlessBtn", scores.transform, scores.gameObject, "EndlessScoreBtnClicked");
		SignedIn(database, "Me", 550, 75, me);

		Transform first = scores.queueList.Find("Item0");
		StepUntil(() => first.gameObject.activeSelf && !menu.loadingLabel.gameObject.activeSelf);
		Assert.True(DatabaseManager.IsScoreUpdated());
		// Six players score above 550 (600 to 1100), so Me is 7th. The first page runs P11 down to
		// P3, with Me between P6 and P5.
		Assert.Equal(new[] { "Me", "550", "7" }, new[] { TextOf(scores.myQueue, "NameText"), TextOf(scores.myQueue, "ScoreText"), TextOf(scores.myQueue, "NumberText") });
		Assert.Equal(new[] { "P11", "1100", "1" }, new[] { TextOf(first, "NameText"), TextOf(first, "ScoreText"), TextOf(first, "NumberText") });
		Assert.Equal("P3", TextOf(scores.queueList, "Item9/NameText"));
		Assert.True(scores.scoreRightBtn.gameObject.activeSelf);
		Assert.False(scores.scoreLeftBtn.gameObject.activeSelf);

		TestSupport.Click(scores.scoreRightBtn.gameObject);
		StepUntil(() => !scores.queueList.Find("Item2").gameObject.activeSelf);
		// The second page has only P2 and P1, so Item2 is hidden and P1 is 12th of 12.
		Assert.Equal(new[] { "P1", "100", "12" }, new[] { TextOf(scores.queueList, "Item1/NameText"), TextOf(scores.queueList, "Item1/ScoreText"), TextOf(scores.queueList, "Item1/NumberText") });
		Assert.False(scores.scoreRightBtn.gameObject.activeSelf);
		Assert.True(scores.scoreLeftBtn.gameObject.activeSelf);

		TestSupport.Click(endless);
		StepUntil(() => TextOf(first, "NameText") == "P1");
		Assert.Equal("110", TextOf(first, "ScoreText"));
		// The endless scores are P1 110, P2 100, P3 90, P4 80 and then Me at 75, so Me is 5th and
		// on row 4.
		Assert.Equal("Me", TextOf(scores.queueList, "Item4/NameText"));
		Assert.Equal(new[] { "75", "5" }, new[] { TextOf(scores.myQueue, "ScoreText"), TextOf(scores.myQueue, "NumberText") });
	}

	// Elsewhere there is no login; on Android the device's DidLogin gives the token, whose
	// Facebook id is fetched, saved and sent; my score is shared; friends come sorted by score, highest
	// first, and the next page gets its pictures too.
	[Fact]
	public void Facebook()
	{
		Player("Ada", 300, 0, "200001");
		Player("Bob", 100, 0, "200002");
		// Cy has no Facebook id and does not appear among the friends, though he scores highest.
		Player("Cy", 900, 0);
		JsonElement me = Player("Me", 500, 0);
		DatabaseManager database = Manager(MenuControls.Menus.ScoreMenu);
		ScoreMenuControls scores = ScoreMenu();
		GameObject friends = Button("FacebookBtn", scores.transform, scores.gameObject, "FacebookFriendScoreBtnClicked");
		GameObject share = Button("ShareBtn", scores.transform, scores.gameObject, "ShareMyScoreOnFacebookBtnClicked");
		SignedIn(database, "Me", 500, 0, me);
		StepUntil(() => scores.queueList.Find("Item3").gameObject.activeSelf && !menu.loadingLabel.gameObject.activeSelf);

		TestSupport.Click(friends);
		// Off Android the button only logs and makes no native calls.
		Assert.Contains("Not Usable Facebook", EngineHost.Log);
		Assert.Null(GameObject.Find("ANDROIDLOGIN"));
		Assert.Empty(AndroidJavaObject.Calls);

		EngineHost.Platform = RuntimePlatform.Android;
		TestSupport.Click(friends);
		Assert.Contains("com.pelnotro.unity.FacebookMediator.setResultDelegate(ANDROIDLOGIN, DidLogin)", AndroidJavaObject.Calls);
		// Plays the device's login callback; the Facebook id for the token is then fetched from
		// the server and saved.
		GameObject.Find("ANDROIDLOGIN").SendMessage("DidLogin", "token-1");
		StepUntil(() => DatabaseManager.IsFacebookIdSavedOnServer());
		Assert.Equal("100001", GameUserModel.facebookModel.UserID);
		Assert.Equal("100001", PlayerPrefs.GetString("FacebookUserID"));
		Assert.Equal("token-1", PlayerPrefs.GetString("FacebookAccessToken"));

		TestSupport.Click(share);
		StepUntil(() => http.isRequestCompleted && !menu.loadingLabel.gameObject.activeSelf);
		Assert.Equal("Your Score Shared On Your Facebook !", Message);

		TestSupport.Click(friends);
		StepUntil(() => TextOf(scores.queueList, "Item0/NameText") == "Ada" && !menu.loadingLabel.gameObject.activeSelf);
		Assert.Equal(new[] { "300", "(Ada)" }, new[] { TextOf(scores.queueList, "Item0/ScoreText"), TextOf(scores.queueList, "Item0/NicknameText") });
		Assert.Equal(new[] { "Bob", "100" }, new[] { TextOf(scores.queueList, "Item1/NameText"), TextOf(scores.queueList, "Item1/ScoreText") });
		Assert.False(scores.queueList.Find("Item2").gameObject.activeSelf);
		Assert.True(scores.myQueue.Find("Picture").gameObject.activeSelf);

		// Nine more friends with scores 1 to 9 give 11 in all. Ada, Bob and F9 to F2 fill the
		// first page, so F1 opens the second.
		for (int i = 1; i <= 9; i++)
			Player("F" + i, i, 0, "30000" + i);
		TestSupport.Click(friends);
		StepUntil(() => scores.scoreRightBtn.gameObject.activeSelf && !menu.loadingLabel.gameObject.activeSelf);
		TestSupport.Click(scores.scoreRightBtn.gameObject);
		StepUntil(() => TextOf(scores.queueList, "Item0/NameText") == "F1" && !menu.loadingLabel.gameObject.activeSelf);
		Assert.Equal("(F1)", TextOf(scores.queueList, "Item0/NicknameText"));
	}

	// A request that fails, times out or gets the server's error marks itself failed; one that shows
	// the loading label shows "Request Failed" and releases the label.
	[Fact]
	public void FailedRequests()
	{
		Manager(MenuControls.Menus.AboutUsMenu);
		Menu<BaseMenu>(MenuControls.Menus.AboutUsMenu);
		// A free port with nothing listening, so the connection itself fails.
		http.scoreServerUrl = $"http://127.0.0.1:{FreePort()}/";
		http.GetQueueList(1);
		Assert.True(menu.loadingLabel.gameObject.activeSelf);
		StepUntil(() => http.isRequestCompleted);
		Assert.Equal("Request Failed", Message);
		Assert.False(menu.loadingLabel.gameObject.activeSelf);
		Assert.False(http.isLastRequestSucces);

		// Accepts connections but never answers, so only the time-out can end the request.
		var silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		http.scoreServerUrl = $"http://127.0.0.1:{((IPEndPoint)silent.LocalEndpoint).Port}/";
		http.requestTimeOutLimit = 1f;
		menu.messageBox.GetComponent<GUITextController>().SetText("");
		http.GetEndlessQueueList(1);
		// At 20 ms per frame while the request is out, 45 frames are about 0.9 s, just under the 1
		// s limit.
		EngineHost.Step(45);
		Assert.False(http.isRequestCompleted);
		StepUntil(() => http.isRequestCompleted);
		silent.Stop();
		Assert.Equal("Request Failed", Message);
		Assert.False(menu.loadingLabel.gameObject.activeSelf);
		Assert.Contains("HTTP ERROR : Request Time Out", EngineHost.Log);

		// A reply that is not JSON fails the request and leaves the next one free to go.
		var page = new HttpListener();
		page.Prefixes.Add($"http://127.0.0.1:{FreePort()}/");
		page.Start();
		page.BeginGetContext(r => { HttpListenerResponse reply = page.EndGetContext(r).Response; reply.OutputStream.Write(Encoding.UTF8.GetBytes("<html>Service Unavailable</html>")); reply.Close(); }, null);
		http.scoreServerUrl = page.Prefixes.Single();
		menu.messageBox.GetComponent<GUITextController>().SetText("");
		http.GetQueueList(1);
		StepUntil(() => http.isRequestCompleted);
		page.Stop();
		Assert.Equal("Request Failed", Message);
		Assert.False(http.isLastRequestSucces);

		http.scoreServerUrl = url;
		// A real account with a wrong game key, which the server answers with an error.
		GameUserModel.userKey = new UserKeyModel { Id = Player("Me", 0, 0).GetProperty("Id").GetInt32(), GameKey = "wrong" };
		DatabaseManager.SaveScore(10);
		http.UpdateScore();
		StepUntil(() => http.isRequestCompleted);
		Assert.False(http.isLastRequestSucces);
		// A refused update leaves the score marked as not yet sent.
		Assert.False(DatabaseManager.IsScoreUpdated());
		Assert.Contains("HTTP ERROR : Wrong game key", EngineHost.Log);
	}
}
