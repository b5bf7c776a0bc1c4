using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game as the example joins it: fresh PlayerPrefs, the output read back, and
// fetches answered by a listener on this machine serving stubs/www or what the test writes.
public abstract class Play
{
	/// <summary>
	/// Shared by the listener thread and the tests, so each access locks it; keys are URL paths
	/// such as /rating.plist.
	/// </summary>
	static readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
	static readonly string server = Listen();
	protected readonly StringWriter log = new StringWriter();

	protected Play()
	{
		PlayerPrefs.DeleteAll();
		Console.SetOut(log);
		Environment.SetEnvironmentVariable("WWW_SERVER", server);
		files.Clear();
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/www")))
			files["/" + Path.GetFileName(file)] = File.ReadAllBytes(file);
	}

	static string Listen()
	{
		// Port 0 lets the system choose a free port, which is read back and released for
		// HttpListener to bind.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				lock (files)
				{
					// Only the path is matched, so a query string is ignored; an unknown path gets
					// 404, which makes WWW set its error.
					if (files.TryGetValue(context.Request.Url.AbsolutePath, out byte[] body)) context.Response.OutputStream.Write(body);
					else context.Response.StatusCode = 404;
				}
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return url;
	}

	protected static void Serve(string path, string text)
	{
		lock (files)
		{
			if (text == null) files.Remove(path);
			else files[path] = System.Text.Encoding.UTF8.GetBytes(text);
		}
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Do(command);
	}

	protected static GameObject Find(string name) { return Host.Find(name); }
	protected static T Find<T>(string name) { return Host.Find(name).GetComponent<T>(); }
	protected static List<GameObject> All(string name) { return Engine.objects.Where(o => o.name == name).ToList(); }
	protected static string Labels() { return string.Join("|", GUI.labels.Select(l => l.text)); }
	/// <summary>
	/// Writes the local time that far back as DateTime.ToBinary text, the form tests store under
	/// the LastCollection keys.
	/// </summary>
	protected static string Ago(TimeSpan time) { return (DateTime.Now - time).ToBinary().ToString(); }

	protected static string Plist(params string[] pairs)
	{
		string body = "";
		// Arguments alternate key and value: Plist("Game1Url", "x") gives one key/string pair
		// inside the dict.
		for (int i = 0; i < pairs.Length; i += 2) body += "<key>" + pairs[i] + "</key>\n<string>" + pairs[i + 1] + "</string>\n";
		return "<plist version=\"1.0\">\n<dict>\n" + body + "</dict>\n</plist>\n";
	}
}
