// The engine's stand-in: WWW (real HTTP in the background), WWWForm, PlayerPrefs (in memory, saved to the host's file) and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	/// GET, or POST of a WWWForm as form-urlencoded; a coroutine yielding it resumes once isDone.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] data;
		string failure;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			System.Threading.Tasks.Task.Run(async () =>
			{
				try
				{
					var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
					HttpResponseMessage r = await client.SendAsync(request, cancel.Token);
					data = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) failure = $"{(int)r.StatusCode} {r.ReasonPhrase}";
				}
				catch (Exception ex) { failure = ex.GetBaseException().Message; }
				done = true;
			});
		}

		public string url { get; }
		public bool isDone => done;
		public string error => done ? failure : null;
		public byte[] bytes => done ? data ?? new byte[0] : null;
		public string text => done && data != null ? Encoding.UTF8.GetString(data) : "";
		/// <summary>
		/// Nothing is decoded here: the texture only holds the downloaded bytes, where Unity loads
		/// them as a PNG or JPG image.
		/// </summary>
		public Texture2D texture => new Texture2D { data = bytes };
		public void Dispose() => cancel.Cancel();
	}

	/// Kept in memory; every change is written to the file the host chose (EngineHost.SetPlayerPrefsFile).
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values = new Dictionary<string, string>();
		internal static string file;

		internal static void Load(string path)
		{
			file = path;
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}
		static void Set(string key, string value) { values[key] = value; Save(); }
		static string Get(string key, char type) => values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;

		public static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values)); }
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "s:" + value);
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
	}

	/// What the host registered under the path (EngineHost.RegisterResource), else null.
	public static class Resources
	{
		public static Object Load(string path) => Engine.resources.TryGetValue(path, out Object o) ? o : null;
		public static Object Load(string path, Type systemTypeInstance) => Load(path) is Object o && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		/// <summary>
		/// This answers from the registered resources just as Load does, even outside the editor,
		/// while in Unity this call works only in the editor and gives null in a built player.
		/// </summary>
		public static Object LoadAssetAtPath(string assetPath, Type type) => Load(assetPath, type);
	}
}
