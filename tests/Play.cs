using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the example does and plays commands through it.</summary>
public abstract class Play : IDisposable
{
	/// <summary>The server stand-in, once a test serves.</summary>
	protected HttpListener server;

	protected Play()
	{
		Program.Start();
	}

	public virtual void Dispose()
	{
		if (server == null) return;
		ScoresServer.Stop(server);
		LeanLoader.hosts.Remove("scores.example");
	}

	/// <summary>Starts the server stand-in on a free loopback port with this data folder, and points the game's host at it.</summary>
	protected void Serve(string dataDir)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = ScoresServer.Start(port, dataDir);
		LeanLoader.hosts["scores.example"] = "127.0.0.1:" + port;
	}

	/// <summary>The device offline since launch: the game launches again with no network.</summary>
	protected static void Offline()
	{
		Program.Start(false);
	}

	/// <summary>Runs the commands as the example reads them and returns what was printed.</summary>
	protected static string Do(params string[] lines)
	{
		var was = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try
		{
			foreach (var line in lines) Program.Run(line);
		}
		finally
		{
			Console.SetOut(was);
		}
		return log.ToString();
	}

	protected static int Count(string text, string part)
	{
		return text.Split(part).Length - 1;
	}

	protected static string Screen()
	{
		return Scene1.ui._currentScreen.name;
	}
}
