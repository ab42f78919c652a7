/*
 * Walks the lobby from start-up to hosting and joining, reading back what each instance draws and
 * what the master server stores. Player counts come from PHPMasterServerConnect, which registers
 * connections.Length + 1 with a limit of Network.maxConnections and reports every connect and
 * disconnect.
 */
using UnityEngine;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void AnInstanceOpensOnTheLobby()
	{
		using Play play = new Play();
		string shown = play.Run("open A\nwait 0.1\nshow A");
		Assert.Contains("button: Start as Host", shown);
		Assert.Contains("window: Join a Game", shown);
	}

	[Fact]
	public void TheLobbyListsAGameWithItsPlayersJoinsItAndReportsAServerGone()
	{
		using Play play = new Play();
		// 1/32 is the host alone against 32 slots.
		Assert.Contains("label: Alpha - no pass - 1/32 ping: -1", play.Run(Play.Hosted + "\nopen B\nwait 5.1\nshow B"));
		string joined = play.Run("B click Join\nwait 0.3\nshow B");
		Assert.Contains("== B (Multi)", joined);
		Assert.Contains("button: JOIN BLUE", joined);
		// B joining makes the host's OnPlayerConnected report 2 players; closing B brings it back
		// to 1 through OnPlayerDisconnected.
		Assert.Contains("label: Alpha - no pass - 2/32", play.Run("open C\nwait 5.1\nshow C"));
		Assert.Contains("label: Alpha - no pass - 1/32", play.Run("close B\nwait 5.1\nshow C"));
		Assert.Contains("label: Error connecting: ConnectionFailed", play.Run("close A\nC click Join\nwait 0.1\nshow C"));
		Assert.Contains("button: Single Player", play.Run("C click Okay\nwait 0.1\nshow C"));
	}

	[Fact]
	public void HostingStartsTheServerAndLoadsMultiWithTheTeamChoice()
	{
		using Play play = new Play();
		Assert.Contains("window: Join a Game", play.Run("open A\nwait 0.1\nA click Start as Host\nwait 0.1\nA click Cancel\nwait 0.1\nshow A"));
		string shown = play.Run("A click Start as Host\nwait 0.1\nA type Alpha\nwait 0.1\nA click Accept\nwait 0.2\nshow A");
		Assert.True(Network.isServer);
		Assert.Contains("== A (Multi)", shown);
		Assert.Contains("label: Name:", shown);
		Assert.Contains("button: JOIN RED", shown);
		// The stored row keeps the tab order QueryPHPMasterServer splits: name, ip, port, players,
		// limit.
		Assert.StartsWith("Alpha\t127.0.0.1\t25000\t1\t32", new WWW(Play.MasterServer + "QueryMS.php?gameType=SniperGame").text);
	}

	[Fact]
	public void AnUnreachableMasterServerShowsTheErrorThenTheMenus()
	{
		using Play play = new Play(masterServer: false);
		Assert.Contains("label: Error with masterserver: Failed to query masterserver", play.Run("open A\nwait 5.1\nshow A"));
		Assert.Contains("button: Multiplayer", play.Run("A click Okay\nwait 0.1\nshow A"));
		Assert.Contains("window: Join a Game", play.Run("A click Multiplayer\nwait 0.1\nshow A"));
		Assert.Contains("== A (Multi)", play.Run("wait 5\nA click Okay\nwait 0.1\nA click Single Player\nwait 0.1\nshow A"));
	}
}
