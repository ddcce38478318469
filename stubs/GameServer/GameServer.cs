// Stand-in for the game's REST server (not rebuilt): it answers the paths the game calls from what
// it is sent and from a data file (presents, each device's last login day), keeping state in memory.
// Usage: GameServer PORT DATAFILE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer
{
	readonly HttpListener listener = new HttpListener();
	readonly JsonArray presents;
	readonly Dictionary<string, DateTime> lastLogin = new Dictionary<string, DateTime>();
	readonly Dictionary<string, Dictionary<int, string>> received = new Dictionary<string, Dictionary<int, string>>();
	public readonly List<(string path, Dictionary<string, string> form)> requests = new List<(string, Dictionary<string, string>)>();
	public Action<string> beforeAnswer; // a test's own step while a request waits for its answer

	public GameServer(int port, string dataFile)
	{
		var data = JsonNode.Parse(File.ReadAllText(dataFile));
		presents = data["presents"]?.AsArray() ?? new JsonArray();
		foreach (var pair in data["lastLogin"]?.AsObject() ?? new JsonObject())
			lastLogin[pair.Key] = DateTime.Parse((string)pair.Value);
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		for (int i = 0; i < 4; i++) new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split('=', 2))
				.ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : string.Empty);
			string path = context.Request.Url.AbsolutePath;
			string answer;
			if (beforeAnswer != null) beforeAnswer(path);
			lock (requests)
			{
				requests.Add((path, form));
				answer = Answer(path.Substring(path.IndexOf("/rest/") + 6), form);
			}
			Console.WriteLine(path + " " + string.Join(" ", form.Select(pair => pair.Key + "=" + pair.Value)));
			byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "{}");
			context.Response.StatusCode = answer == null ? 404 : 200;
			context.Response.ContentType = "application/json";
			context.Response.KeepAlive = false;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	string Answer(string path, Dictionary<string, string> form)
	{
		string device;
		if (!form.TryGetValue("device_id", out device)) device = string.Empty;
		if (!received.ContainsKey(device)) received[device] = new Dictionary<int, string>();
		var got = received[device];
		switch (path)
		{
			case "user/checkUtil":
				DateTime last;
				bool known = lastLogin.TryGetValue(device, out last);
				if (known && last.Date == DateTime.Today) return "{\"bonus_flg\":0,\"is_renzoku\":0,\"eof\":true}";
				lastLogin[device] = DateTime.Today;
				bool yesterday = known && last.Date == DateTime.Today.AddDays(-1);
				return "{\"bonus_flg\":1,\"is_renzoku\":" + (yesterday ? 1 : 0) + ",\"eof\":true}";
			case "user/requestPresentList":
				return PresentList(got, false);
			case "user/requestPresentHistory":
				return PresentList(got, true);
			case "user/requestPresentItem":
				got[int.Parse(form["present_id"])] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				return "{\"eof\":true}";
			case "battle/insertUserScore":
			case "history/insertUserPurchase":
				return "{\"eof\":true}";
		}
		return null;
	}

	// The presents this device has not received, or (history) has received, with the time it got them.
	string PresentList(Dictionary<int, string> got, bool history)
	{
		var list = new JsonArray();
		foreach (var present in presents)
		{
			int id = (int)present["id"];
			if (got.ContainsKey(id) != history) continue;
			var copy = present.DeepClone();
			if (history) copy["presentGetTime"] = got[id];
			list.Add(copy);
		}
		return new JsonObject { ["present_list"] = list }.ToJsonString();
	}

	public static void Main(string[] args)
	{
		new GameServer(int.Parse(args[0]), args[1]);
		Console.WriteLine("game server stand-in on http://127.0.0.1:" + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}
}
