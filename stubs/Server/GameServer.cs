// Stand-in for the game's server (not the real one, which can't be had): answers the form posts that
// the scripts send, field PRG first, in plain text that they split on ',' and '\n'. Its data lives in
// memory, and each reply is made from what it was sent. An unknown PRG or stage answers 404.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class GameServer
{
	class Stage
	{
		public string CreatorId, Version, CreatorName, Parts;
		public int Votes, Stars;
	}

	readonly HttpListener listener = new HttpListener();
	readonly object gate = new object();
	readonly List<Stage> stages = new List<Stage>();
	readonly Dictionary<string, string> progress = new Dictionary<string, string>();

	/// <summary>GetParam's settings: AdsTimeMax, AdsTimeMin, AdsTimeJitan, AdsClearStage.</summary>
	public string Param = "239,119,39,9";
	public string Url { get; private set; }

	/// <summary>Starts listening on 127.0.0.1 at the port given, or at a free one for 0.</summary>
	public GameServer Start(int port = 0)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		Task.Run(Serve);
		return this;
	}

	public void Stop() { listener.Close(); }

	/// <summary>What the last Progress post of a user sent.</summary>
	public string Progress(string user)
	{
		lock (gate) return progress.TryGetValue(user, out string data) ? data : null;
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			Dictionary<string, string> form = body.Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(pair => pair.Split('=', 2))
				.ToDictionary(kv => WebUtility.UrlDecode(kv[0]), kv => kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty);
			string reply;
			lock (gate) reply = Answer(form);
			context.Response.StatusCode = reply == null ? 404 : 200;
			byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "Not Found");
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	string Answer(Dictionary<string, string> form)
	{
		form.TryGetValue("PRG", out string prg);
		switch (prg)
		{
		case "UserID":
			return "UserID," + Guid.NewGuid().ToString("N").Substring(0, 12);
		case "GetParam":
			return "GetParam," + Param;
		case "Progress":
			progress[Field(form, "USER")] = Field(form, "DATA");
			return "Progress";
		case "GetStageList":
			return "GetStageList," + stages.Count;
		case "SaveStage":
			string[] lines = Field(form, "DATA").Split('\n');
			string[] head = lines[0].Split(',');
			stages.Add(new Stage {
				CreatorId = head[0], Version = head.Length > 1 ? head[1] : "0", CreatorName = head.Length > 2 ? head[2] : string.Empty,
				Parts = string.Join("\n", lines.Skip(1)) });
			return "SaveStage,STAGE_" + stages.Count;
		case "LoadStage":
			Stage load = Find(form, out int number);
			if (load == null) return null;
			return "LoadStage," + number + "," + load.Votes + "," + load.CreatorId + "," + load.Version + "," + load.CreatorName + "\n" + load.Parts;
		case "GetVotes":
			return "GetVotes," + stages.Count + ",\n" + string.Join("\n", stages.Select((s, i) => Line(i + 1)));
		case "GetVoteOne":
			return Find(form, out int one) == null ? null : "GetVoteOne," + Line(one);
		case "SetVote":
			Stage vote = Find(form, out _);
			if (vote == null || !int.TryParse(Field(form, "DATA"), out int stars) || stars < 1 || stars > 5) return null;
			vote.Votes++;
			vote.Stars += stars;
			return "SetVote";
		default:
			return null;
		}
	}

	static string Field(Dictionary<string, string> form, string name)
	{
		return form.TryGetValue(name, out string value) ? value : string.Empty;
	}

	Stage Find(Dictionary<string, string> form, out int number)
	{
		if (!int.TryParse(Field(form, "STAGE"), NumberStyles.None, CultureInfo.InvariantCulture, out number)) return null;
		return number >= 1 && number <= stages.Count ? stages[number - 1] : null;
	}

	string Line(int number)
	{
		Stage s = stages[number - 1];
		return number + "," + (s.Votes == 0 ? 0 : 1) + "," + s.Votes + "," + s.Stars + "," + s.CreatorId + "," + s.Version + ","
			+ s.CreatorName + "," + s.Votes + "," + s.Stars;
	}

	public static void Main(string[] args)
	{
		GameServer server = new GameServer().Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
		Console.WriteLine("Game server stand-in at " + server.Url);
		Thread.Sleep(Timeout.Infinite);
	}
}
