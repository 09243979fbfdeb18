// Stand-in of the game's score server (an .asmx web service answering JSON inside its string envelope)
// and of the graph API calls the game makes (me, me/picture, me/feed, fql), on 127.0.0.1 at a given port.
// Users and scores are kept in memory while it runs. A request is routed by the last part of its path,
// so both server settings of the game may point at http://127.0.0.1:PORT/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public class ScoreServer
{
	private class User
	{
		public int Id, Score, EndlessScore;
		public string GameKey, Name, FacebookId;
	}

	private static readonly byte[] BlankPicture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

	private readonly HttpListener listener = new HttpListener();
	private readonly List<User> users = new List<User>();
	private readonly Dictionary<string, string> facebookIds = new Dictionary<string, string>(); // access token -> Facebook id
	private int posts;

	public ScoreServer(int port)
	{
		listener.Prefixes.Add($"http://127.0.0.1:{port}/");
	}

	public void Start()
	{
		listener.Start();
		Task.Run(Serve);
	}

	public void Stop()
	{
		listener.Close();
	}

	// One request at a time, so the lists need no lock.
	private async Task Serve()
	{
		while (true)
		{
			HttpListenerContext c;
			try { c = await listener.GetContextAsync(); }
			catch (Exception) { return; } // stopped
			Answer(c);
		}
	}

	private void Answer(HttpListenerContext c)
	{
		var p = HttpUtility.ParseQueryString(c.Request.Url.Query);
		p.Add(HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd()));
		string function = c.Request.Url.AbsolutePath.Split('/').Last();
		bool endless = function.Contains("Endless");
		User user = users.Find(u => u.Id.ToString() == p["id"]);
		List<User> ranked = users.OrderByDescending(u => endless ? u.EndlessScore : u.Score).ToList();
		switch (function)
		{
		case "InsertNewUser":
			user = new User { Id = users.Count + 1, GameKey = Guid.NewGuid().ToString("N"), Name = p["name"], Score = int.Parse(p["score"]), EndlessScore = int.Parse(p["endlessScore"]) };
			users.Add(user);
			Asmx(c, new { ResultType = 1, user.Id, user.GameKey });
			break;
		case "UpdateScore":
		case "UpdateFacebookId":
			if (user == null || user.GameKey != p["gameKey"])
			{
				Asmx(c, new { ResultType = 0, Message = user == null ? "Unknown id" : "Wrong game key" });
				break;
			}
			if (function == "UpdateScore")
			{
				user.Score = int.Parse(p["score"]);
				user.EndlessScore = int.Parse(p["endlessScore"]);
			}
			else
			{
				user.FacebookId = p["facebookId"];
			}
			Asmx(c, new { ResultType = 1 });
			break;
		case "GetMyQueue":
		case "GetMyEndlessQueue":
			if (user == null)
				Asmx(c, new { ResultType = 0, Message = "Unknown id" });
			else
				Asmx(c, new { ResultType = 1, user.Name, QueueNumber = ranked.IndexOf(user) + 1, Score = endless ? user.EndlessScore : user.Score });
			break;
		case "GetQueueList":
		case "GetEndlessQueueList":
			int first = (int.Parse(p["pageNumber"]) - 1) * 10;
			var page = ranked.Skip(first).Take(10).Select((u, i) => new { u.Name, QueueNumber = first + i + 1, Score = endless ? u.EndlessScore : u.Score });
			Asmx(c, new { ResultType = 1, QueueLists = page, IsNextPageAvailable = ranked.Count > first + 10 });
			break;
		case "GetScoreFacebookFriends":
			var friends = (p.GetValues("facebookIds") ?? new string[0]).Select(id => users.Find(u => u.FacebookId == id));
			Asmx(c, new { ResultType = 1, FBScoreResults = friends.Select(u => new { u.Score, u.Name }) });
			break;
		case "me":
			Send(c, "application/json", JsonSerializer.SerializeToUtf8Bytes(new { id = FacebookId(p["access_token"]) }));
			break;
		case "feed":
			Send(c, "application/json", JsonSerializer.SerializeToUtf8Bytes(new { id = FacebookId(p["access_token"]) + "_" + ++posts }));
			break;
		case "fql":
			string me = FacebookId(p["access_token"]);
			var data = users.Where(u => u.FacebookId != null && u.FacebookId != me)
				.Select(u => new { uid = u.FacebookId, name = u.Name, pic_square = $"http://{c.Request.Url.Authority}/{u.FacebookId}/picture" });
			Send(c, "application/json", JsonSerializer.SerializeToUtf8Bytes(new { data }));
			break;
		case "picture":
			Send(c, "image/png", BlankPicture);
			break;
		default:
			c.Response.StatusCode = 404;
			c.Response.Close();
			break;
		}
	}

	// The Facebook id of a token's user: a new id for each token first seen.
	private string FacebookId(string accessToken)
	{
		if (!facebookIds.ContainsKey(accessToken))
			facebookIds[accessToken] = (100001 + facebookIds.Count).ToString();
		return facebookIds[accessToken];
	}

	private static void Asmx(HttpListenerContext c, object result)
	{
		string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<string xmlns=\"http://tempuri.org/\">" + JsonSerializer.Serialize(result) + "</string>";
		Send(c, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(envelope));
	}

	private static void Send(HttpListenerContext c, string contentType, byte[] body)
	{
		c.Response.ContentType = contentType;
		c.Response.OutputStream.Write(body, 0, body.Length);
		c.Response.Close();
	}
}
