/*
 * Checks a spawned player on its own instance and as others see it: team colours and name tags,
 * spawn and rifle positions, mouse look, keypad sensitivity and walking, and the network copy that
 * PlayerLocal feeds and PlayerNet interpolates. Mouselook.sensitivity is static, so the test
 * changing it reads it first and compares against that value.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void JoiningATeamSpawnsThePlayerEverywhereInTeamColourWithAScore()
	{
		using Play play = new Play();
		play.Run(Play.Joined);
		Assert.Contains("button: JOIN BLUE", play.Run("A click JOIN BLUE\nwait 0.1\nshow A"));
		Assert.Contains("Renderer material Blue", play.Run("A type Alice\nwait 0.1\nA click JOIN BLUE\nwait 0.2\nfind A Alice"));
		Assert.Contains("Renderer material Blue", play.Run("find B Alice"));
		Assert.Contains("Renderer material Red", play.Run("B type Bob\nwait 0.1\nB click JOIN RED\nwait 0.2\nfind A Bob"));
		// No one gets a name tag on their own instance: Bob_text exists on A, Alice_text on B.
		Assert.Null(play.Find("A", "Alice_text"));
		Assert.NotNull(play.Find("A", "Bob_text"));
		Assert.NotNull(play.Find("B", "Alice_text"));
		foreach (string instance in new[] { "A", "B" })
			Assert.Equal(new[] { "Alice Blue", "Bob Red" }, play.Get<Game>(instance, "Game").players.ConvertAll(p => p.pName + " " + p.team));
	}

	[Fact]
	public void TheRifleAndTheSpawnPointPlaceThePlayer()
	{
		using Play play = new Play();
		string a = play.Run(Play.Spawned + "\nshow A\nfind A Alice");
		// The camera sits 0.8 above the player, and the rifle 0.2 right, 0.6 up and 0.5 ahead of
		// Alice at (0, 1, -50).
		Assert.Contains("camera: at (0.00, 1.80, -50.00) rotation (0.00, 0.00, 0.00) fov 60 culling -1", a);
		Assert.Contains("guitexture Crosshair(Clone): Crosshair", a);
		Assert.Contains("guitext Ammunition: 10/40", a);
		Assert.Contains("Alice at (0.00, 1.00, -50.00) rotation (0.00, 0.00, 0.00)", a);
		Assert.Contains("RiflePos at (0.20, 1.60, -49.50)", a);
		Assert.Contains("Rifle at (0.20, 1.60, -49.50)", a);
		Assert.DoesNotContain("Mouselook (disabled)", a);
		Assert.Contains("Bob at (0.00, 1.00, 50.00) rotation (0.00, 180.00, 0.00)", play.Run("find B Bob"));
		Assert.NotNull(play.Find("B", "Alice").transform.FindChild("Rifle").GetComponent(typeof(RifleDummy)));
	}

	[Fact]
	public void TheMouseTurnsAndTiltsTheKeypadSetsTheSpeedAndTheAxesWalk()
	{
		using Play play = new Play();
		play.Run(Play.Spawned);
		float sensitivity = Mouselook.sensitivity;
		play.Run("A axis Mouse X 1\nA axis Mouse Y 1\nwait 0.2\nA axis Mouse X 0\nA axis Mouse Y 0");
		Transform alice = play.Find("A", "Alice").transform;
		// Mouselook adds axis × sensitivity × sensitivityCoef each Update; with coef 1 the test
		// expects ten updates in 0.2 s, giving 10 × sensitivity degrees, e.g. 50 at sensitivity 5.
		Assert.Equal(10 * sensitivity, alice.eulerAngles.y, 2);
		// The camera pitch is set to -rotationY, and Unity reads a negative angle back as 360
		// minus it, so -50 reads as 310; this holds while 10 × sensitivity stays below the 60
		// clamp.
		Assert.Equal(360 - 10 * sensitivity, play.Find("A", "Main Camera").transform.localEulerAngles.x, 2);
		play.Run("A press KeypadPlus\nwait 0.02");
		Assert.Equal(sensitivity + 1, Mouselook.sensitivity);
		play.Run("A press KeypadMinus\nwait 0.02");
		Vector3 start = alice.position;
		play.Run("A axis Vertical 1\nwait 1\nA axis Vertical 0");
		// The VelocityChange force brings the body to speed 5 within a step, so a second of
		// walking covers just under 5 metres.
		Assert.InRange((alice.position - start).magnitude, 4.5f, 5);
		Assert.InRange(Vector3.Angle(alice.position - start, alice.forward), 0, 0.1f);
	}

	[Fact]
	public void TheOthersSeeThePlayerWalkAndItsRifleAndMeasureAPing()
	{
		using Play play = new Play();
		play.Run(Play.Spawned + "\nA axis Vertical 1\nwait 0.5");
		Transform alice = play.Find("A", "Alice").transform, copy = play.Find("B", "Alice").transform;
		// While Alice moves, the copy must lag, since PlayerNet shows a time interpolationBackTime
		// + ping + jitter in the past.
		Assert.InRange(copy.position.z, -49.9f, alice.position.z - 0.1f);
		play.Run("A axis Vertical 0\nwait 1");
		Assert.InRange((alice.position - copy.position).magnitude, 0, 0.01f);
		Assert.InRange((alice.FindChild("Main Camera/Rifle").position - copy.FindChild("Rifle").position).magnitude, 0, 0.01f);
		PlayerNet net = (PlayerNet)copy.GetComponent(typeof(PlayerNet));
		Assert.True(net.calcPing > 0 && net.rpcPing > 0);
	}

	[Fact]
	public void NameTagsShowTeammatesFacingTheCameraAndHideEnemies()
	{
		using Play play = new Play();
		string shown = play.Run(Play.Spawned + "\n" + Play.Carol + "\nshow A");
		Assert.Contains("name tag Carol at (0.00, 3.00, -50.00)", shown);
		Assert.DoesNotContain("name tag Bob", shown);
		Transform tag = play.Find("A", "Carol_text").transform, camera = play.Find("A", "Main Camera").transform;
		Assert.InRange(Vector3.Angle(tag.forward, tag.position - camera.position), 0, 0.1f);
	}
}
