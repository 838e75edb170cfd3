// The shared base of the tests: before each, a fresh engine with the example's scenes and the
// game's statics and settings back to their start; helpers that play the scenes as the example does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	protected Play()
	{
		Engine.Reset();
		Scenes.Register();
		InGameUI.timeLimit = 60;
		InGameUI.facebookcount = 0;
		StaticHolder.multiplier = 0;
		MoreGameAction.ismoreGameShowing = false;
		BigAdHandler.isShowing = false;
		CrossTarget.shouldShow = false;
		foreach (string v in new[] { "WWW_BASE", "PARSE_DATA", "PARSE_USER" }) Environment.SetEnvironmentVariable(v, null);
	}

	protected static GameObject Go(string name) { return Engine.Objects.FirstOrDefault(g => g.name == name); }
	protected static bool On(string name) { GameObject g = Go(name); return g != null && g.activeSelf; }
	protected static Vector3 Pos(string name) { return Go(name).transform.position; }
	protected static string Tex(string name) { return Go(name).GetComponent<GUITexture>().texture.name; }
	protected static GameManager Game { get { return UnityEngine.Object.FindObjectOfType<GameManager>(); } }

	protected static string Text(string name)
	{
		GameObject g = Go(name);
		return g.GetComponent<Text>()?.text ?? g.GetComponent<GUIText>()?.text ?? g.GetComponent<TextMesh>().text;
	}

	/// <summary>As the example's send: a UI button's click or an animation event.</summary>
	protected static void Send(string name, string method, object arg = null)
	{
		if (arg == null) Go(name).SendMessage(method);
		else Go(name).SendMessage(method, arg);
	}

	protected static void UI(string method, object arg = null) { Send("InGameUI", method, arg); }
	protected static void GM(string method) { Send("GameManager", method); }

	protected static void Click(float x, float y) { Engine.Tap(x, y); Engine.Frame(); }

	/// <summary>What the action prints (OpenURL, Debug.Log, the SDK stand-ins).</summary>
	protected static string Out(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { action(); }
		finally { Console.SetOut(old); }
		return w.ToString();
	}

	protected static void Offline() { Environment.SetEnvironmentVariable("WWW_BASE", "http://127.0.0.1:1"); }

	protected static void Menu() { Engine.LoadScene("Menu"); Engine.Wait(0.1f); }

	/// <summary>The level screen on the given level of stage 0, after its first frame.</summary>
	protected static void Load(int level)
	{
		PlayerPrefs.SetInt("Level0", level);
		Engine.LoadScene("InGame");
		Engine.Frame();
	}

	/// <summary>The challenge panel's button, then frames until the countdown lets play start.</summary>
	protected static void Start()
	{
		GM("OnHidechallege");
		for (int i = 0; i < 150 && !Game.shouldPlay; i++) Engine.Frame();
	}

	protected static void Playing(int level)
	{
		PlayerPrefs.SetInt("IsHelpShow", 1);
		Load(level);
		Start();
	}

	/// <summary>The leaderboard's rows (name, score, ...) in a PARSE_DATA file, the user signed in with the total, then the menu.</summary>
	protected static string Board(string user, int total, params object[] rows)
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "{\"LeaderboardTJ\":[" + string.Join(",", rows.Chunk(2).Select(r => $"{{\"playerName\":\"{r[0]}\",\"Score\":{r[1]}}}")) + "]}");
		Environment.SetEnvironmentVariable("PARSE_DATA", file);
		Environment.SetEnvironmentVariable("PARSE_USER", user);
		PlayerPrefs.SetInt("TotalScore", total);
		Offline();
		Menu();
		return file;
	}

	protected static Dictionary<string, double> Rows(string file)
	{
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			return doc.RootElement.GetProperty("LeaderboardTJ").EnumerateArray()
				.ToDictionary(r => r.GetProperty("playerName").GetString(), r => r.GetProperty("Score").GetDouble());
	}

	/// <summary>The lines appear in this order.</summary>
	protected static void InOrder(string output, params string[] lines)
	{
		int at = -1;
		foreach (string line in lines)
		{
			int i = output.IndexOf(line, at + 1, StringComparison.Ordinal);
			Assert.True(i > at, line);
			at = i;
		}
	}

	/// <summary>The list that MoreGameAction, BigAdHandler and JAdController download.</summary>
	protected static string Xml(int count, int own = -1, string big = "big", string show = "false")
	{
		StringBuilder x = new StringBuilder("<GameName>");
		for (int i = 1; i <= 6; i++)
			x.Append($"<mg{i} appName='G{i}' appId='{(i == own + 1 ? Scenes.PackageId : "g" + i)}' comId='x.'/>");
		x.Append("<exitpic appName='E' appId='g7' comId='x.' appextraname='_exit'/>");
		x.Append($"<moregames noOfMg='{count}' shouldShow='{show}'/>");
		x.Append($"<bigAdToShow appName='B' appId='{big}' comId='x.' shouldUse='false'/>");
		x.Append("<ads menu='ad' levelsel='ad' levelcom='c' levelfail='ad' levelpas='ad' gamewin='ad' adc='false' adtime='5' adctime='5' upgradepage='ad' ctime='20' utime='0'/>");
		return x.Append("</GameName>").ToString();
	}

	/// <summary>A local server behind WWW_BASE: any .jpg gets some bytes, anything else the list.</summary>
	protected sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		public volatile string xml;

		public Server(string xml)
		{
			this.xml = xml;
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			listener.Prefixes.Add($"http://127.0.0.1:{port}/");
			listener.Start();
			Environment.SetEnvironmentVariable("WWW_BASE", $"http://127.0.0.1:{port}");
			Task.Run(Answer);
		}

		async Task Answer()
		{
			try
			{
				while (true)
				{
					HttpListenerContext c = await listener.GetContextAsync();
					byte[] body = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath.EndsWith(".jpg") ? "JPEG" : xml);
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}
			catch (Exception) { }
		}

		public void Dispose() { listener.Close(); }
	}
}
