/*
 * Plays whole matches through Play's command scripts and checks the resulting state on each
 * instance: kill messages and tallies, the scoreboard, a shot player's death and respawn, cleanup
 * when a player or the server leaves, the moving sea, Perlin noise and the level reload key. Every
 * test but the Perlin one builds its own Play, disposed by using, and reads objects back through
 * Play.Get and Play.Find.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void AKillIsTalliedAndShownInTheKillersColourThenHiddenAndCleared()
	{
		using Play play = new Play();
		string shown = play.Run(Play.Spawned + "\nA press mouse0\nwait 0.2\nshow A\nshow B");
		// The message is expected twice because both A and B are shown; cyan is the killer's
		// colour, Alice having joined blue.
		Assert.Equal(2, Regex.Matches(shown, Regex.Escape("label: Bob killed by Alice (1-0) " + Color.cyan)).Count);
		Assert.Equal(0, GUI.skin.label.fontSize);
		Assert.Equal(Color.white, GUI.color);
		foreach (string instance in new[] { "A", "B" })
		{
			Game game = play.Get<Game>(instance, "Game");
			PlayerStats alice = game.players.Find(p => p.pName == "Alice"), bob = game.players.Find(p => p.pName == "Bob");
			Assert.Equal(1, alice.score);
			Assert.Equal(1, alice.scores[0].me);
			Assert.Equal(1, bob.scores[0].en);
		}
		// The message must stop showing within five seconds, and its stored text must be empty
		// after five more.
		Assert.DoesNotContain("killed", play.Run("wait 5\nshow A"));
		play.Run("wait 5");
		Assert.Equal("", play.Get<MessageLog>("A", "Game").mess01);
	}

	[Fact]
	public void TheScoreboardListsEachTeamHighestScoreFirstWhileScoreIsHeld()
	{
		using Play play = new Play();
		play.Run(Play.Spawned + "\n" + Play.Carol + "\nC press mouse0\nwait 0.6\nC press mouse0\nwait 0.2");
		string board = play.Run("B hold Score\nwait 0.1\nshow B").Replace("\r", "");
		Assert.Contains("window: BLUE TEAM\nlabel: Carol\nlabel: 2\nlabel: Alice\nlabel: 0\nwindow: RED TEAM\nlabel: Bob\nlabel: 0\n", board);
		Assert.DoesNotContain("TEAM", play.Run("B release Score\nwait 0.1\nshow B"));
	}

	[Fact]
	public void TheShotPlayerFallsLosesControlsAndRifleThenRespawns()
	{
		using Play play = new Play();
		string dead = play.Run(Play.Spawned + "\nB press mouse1\nwait 0.1\nA press mouse0\nwait 0.3\nshow B\nfind B Bob");
		// Alice fires from z = -50 toward Bob at z = 50, so a positive z velocity means the hit
		// pushed Bob away from her.
		Assert.True(play.Get<Rigidbody>("B", "Bob").velocity.z > 0);
		Assert.Contains("RigidbodyControllerNet (disabled)", dead);
		// Two disabled Mouselook components are expected: the one turning the body on MouseX and
		// the one tilting the camera on MouseY.
		Assert.Equal(2, Regex.Matches(dead, "Mouselook \\(disabled\\)").Count);
		Assert.DoesNotContain("Rifle at", dead);
		Assert.DoesNotContain("Crosshair", dead);
		Assert.DoesNotContain("Reticle", dead);
		Assert.Contains("fov 60 ", dead);
		string back = play.Run("wait 10\nshow B");
		Assert.Contains("culling 0", back);
		Assert.Contains("button: Barrett M82", back);
		string again = play.Run("B click Barrett M82\nwait 0.1\nB click Island\nwait 1\nshow B\nfind B Bob");
		Assert.Contains("guitexture Crosshair(Clone)", again);
		Assert.Contains("Bob at (0.00, 1.00, 50.00)", again);
		Assert.Contains("RigidbodyControllerNet\n", again.Replace("\r", ""));
		Assert.Contains("RigidbodyControllerNet (disabled)", play.Run("A press F4\nwait 0.2\nfind A Alice"));
	}

	[Fact]
	public void EveryoneCleansUpAfterALeavingPlayerAndTheServersLeavingEndsTheGame()
	{
		using Play play = new Play();
		play.Run(Play.Spawned + "\n" + Play.Carol + "\nclose B\nwait 0.1");
		foreach (string instance in new[] { "A", "C" })
		{
			Assert.Null(play.Find(instance, "Bob"));
			Assert.Null(play.Find(instance, "Bob_text"));
			Assert.Equal(new[] { "Alice", "Carol" }, play.Get<Game>(instance, "Game").players.ConvertAll(p => p.pName));
		}
		string lobby = play.Run("close A\nwait 0.1\nshow C");
		Assert.Contains("== C (Menu_Co)", lobby);
		Assert.Contains("window: Join a Game", lobby);
	}

	[Fact]
	public void TheSeaRisesAndFallsByAtMostItsScale()
	{
		using Play play = new Play();
		play.Run(Play.Hosted + "\nwait 0.1");
		Mesh mesh = play.Get<MeshFilter>("A", "Sea").mesh;
		float[] before = System.Array.ConvertAll(mesh.vertices, v => v.y);
		play.Run("wait 1");
		// The collider must share the drawn mesh, so rays meet the same waves; the max-y check
		// below shows the bounds were recalculated after the vertices moved.
		Assert.Same(mesh, play.Get<MeshCollider>("A", "Sea").sharedMesh);
		Assert.NotEqual(before, System.Array.ConvertAll(mesh.vertices, v => v.y));
		Assert.NotEqual(mesh.vertices[0].y, mesh.vertices[1].y);
		Assert.All(mesh.vertices, v => Assert.InRange(v.y, -0.5f, 0.5f));
		Assert.Equal(mesh.bounds.max.y, System.Linq.Enumerable.Max(mesh.vertices, v => v.y));
	}

	[Fact]
	public void PerlinNoiseIsRepeatableSmoothAndZeroOnTheLattice()
	{
		// Two instances give equal values because each seeds System.Random with 0 and so builds
		// the same permutation table.
		Perlin noise = new Perlin(), again = new Perlin();
		for (float x = 0.1f; x < 20; x += 1.37f)
		{
			Assert.Equal(noise.Noise(x, x * 0.7f, 3 - x), again.Noise(x, x * 0.7f, 3 - x));
			Assert.InRange(noise.Noise(x, 1, 2), -1, 1);
			Assert.InRange(noise.Noise(x + 0.001f, 1, 2) - noise.Noise(x, 1, 2), -0.01f, 0.01f);
			// On integer points the fractional parts are 0, so Fade gives u = v = w = 0, every
			// Lerp returns its first argument, and Grad(p[AA], 0, 0, 0) is 0; Noise(1, 4, 7), for
			// example, is exactly 0.
			Assert.Equal(0, noise.Noise((int)x, 4, 7));
		}
	}

	[Fact]
	public void TheDebugKeyStartsTheLevelAfresh()
	{
		using Play play = new Play();
		play.Run(Play.Spawned + "\nA press mouse0\nwait 0.3");
		Assert.Contains("== A (reload)", play.Run("A press M\nwait 0.1\nshow A"));
		Assert.Null(play.Find("A", "Alice"));
		Assert.Empty(play.Get<Game>("A", "Game").players);
		Assert.Equal(new Vector3(0, 1.5f, 0), play.Find("A", "Crate").transform.position);
		Assert.Equal(Vector3.zero, play.Get<Rigidbody>("A", "Crate").velocity);
	}
}
