/*
 * Wraps one Host that writes to a shared StringWriter, and gives tests command scripts, one
 * command per line, plus lookups into a named game instance. Hosted, Joined and Spawned build on
 * each other: a game named Alpha, B joining it, then Alice on blue and Bob on red with rifles on
 * Island; Carol adds a third player on blue after Spawned.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game through the host, as a player types its commands.
public sealed class Play : IDisposable
{
	public const string Hosted = "open A\nwait 0.1\nA click Start as Host\nwait 0.1\nA type Alpha\nwait 0.1\nA click Accept\nwait 0.2";
	public const string Joined = Hosted + "\nopen B\nwait 5.1\nB click Join\nwait 0.3";
	public const string Spawned = Joined + "\nA type Alice\nB type Bob\nwait 0.1\nA click JOIN BLUE\nB click JOIN RED\nwait 0.1"
		+ "\nA click Barrett M82\nB click Barrett M82\nwait 0.1\nA click Island\nB click Island\nwait 1";
	public const string Carol = "open C\nwait 5.1\nC click Join\nwait 0.3\nC type Carol\nwait 0.1\nC click JOIN BLUE\nwait 0.1"
		+ "\nC click Barrett M82\nwait 0.1\nC click Island\nwait 1";

	public static readonly string MasterServer = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("MASTER_SERVER_PORT") ?? "8765") + "/";
	readonly StringWriter log = new StringWriter();
	readonly Host host;

	public Play(bool masterServer = true)
	{
		host = new Host(log, masterServer);
	}

	public void Dispose() => host.Dispose();

	// What the commands printed.
	public string Run(string commands)
	{
		// Output is only appended, so remembering the length before the commands lets Run return
		// just what this call printed.
		int from = log.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n')) host.Run(line);
		return log.ToString().Substring(from);
	}

	public GameObject Find(string instance, string name)
	{
		// Setting Current makes the next GameObject.Find search that instance; First throws if no
		// instance has the name.
		GameInstance.Current = GameInstance.All.First(i => i.name == instance);
		return GameObject.Find(name);
	}

	public T Get<T>(string instance, string name) where T : Component => (T)Find(instance, name).GetComponent(typeof(T));
}
