/*
 * Checks the rifle end to end: shots reaching every instance, the rate of fire, magazine and
 * reserve, the bullet's flight and effects, the trail modes drawn through DrawLineGL, and the
 * scope. Trail matches a coloured 'lines:' entry of the shown output; Lines adds up all such
 * counts.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShootingTests
{
	[Fact]
	public void FiringShootsEverywhereKeepsTheRateOfFireAndReloadsFromTheReserve()
	{
		using Play play = new Play();
		string fired = play.Run(Play.Spawned + "\nA press mouse0\nwait 0.1\nA press mouse0\nwait 0.1\nshow A");
		// The second press comes 0.1 s after the first, inside the rate of fire, so one Fire line
		// per instance is expected.
		Assert.Single(Regex.Matches(fired, "A: Fire .50 BMG"));
		Assert.Single(Regex.Matches(fired, "B: Fire .50 BMG"));
		Assert.Contains("guitext Ammunition: 9/40", fired);
		for (int shot = 0; shot < 9; shot++) play.Run("wait 0.5\nA press mouse0\nwait 0.1");
		Assert.Contains("guitext Ammunition: 0/40", play.Run("show A"));
		// Firing empty starts a reload that is unfinished after 3 s but done by 3.6 s, moving 10
		// rounds out of the 40 reserve.
		Assert.Contains("guitext Ammunition: 0/40", play.Run("A press mouse0\nwait 3\nshow A"));
		Assert.Contains("guitext Ammunition: 10/30", play.Run("wait 0.6\nshow A"));
	}

	[Fact]
	public void BulletsSlowAndFallPushLooseBodiesOnTheServerStopAtTheLevelAndScoreOnEnemies()
	{
		using Play play = new Play();
		play.Run(Play.Spawned + "\nA press mouse0\nwait 0.04");
		Bullet bullet = play.Get<Bullet>("A", ".50 BMG");
		Vector3 velocity = bullet.rigidbody.velocity;
		Assert.InRange(velocity.z, 820, 829.08f);
		Assert.True(velocity.y < 0);
		play.Run("wait 0.3");
		Assert.True(play.Get<Rigidbody>("A", "Crate").velocity.z > 1);
		// Only the server instance pushes the crate; B's copy stays at rest.
		Assert.Equal(Vector3.zero, play.Get<Rigidbody>("B", "Crate").velocity);
		Assert.Equal(1, play.Get<Game>("A", "Game").players.Find(p => p.pName == "Alice").score);
		// Tilting the camera down with Mouse Y points the next shot at the ground, so the bullet
		// object is gone within 0.04 s.
		Assert.Contains("A: Fire", play.Run("wait 5\nA axis Mouse Y -1\nwait 0.2\nA axis Mouse Y 0\nA press mouse0\nwait 0.04"));
		Assert.Null(play.Find("A", ".50 BMG"));
	}

	static string Trail(Color color) => "lines: \\d+ " + Regex.Escape(color.ToString());

	static int Lines(string shown) => Regex.Matches(shown, @"lines: (\d+)").Sum(m => int.Parse(m.Groups[1].Value));

	[Fact]
	public void TrailsDrawEnergyOrSpeedColoursOrNothing()
	{
		using Play play = new Play();
		string energy = play.Run(Play.Spawned + "\nA press K\nwait 0.02\nA press mouse0\nwait 2\nshow A");
		Assert.Matches(Trail(Color.red), energy);
		Assert.DoesNotMatch(Trail(Color.cyan), energy);
		string speed = play.Run("A press L\nwait 0.1\nA press mouse0\nwait 0.5\nshow A");
		Assert.Matches(Trail(Color.cyan), speed);
		// With trails off a shot must add no lines, so the total is expected unchanged.
		int before = Lines(play.Run("A press L\nwait 0.1\nshow A"));
		Assert.Equal(before, Lines(play.Run("A press mouse0\nwait 0.5\nshow A")));
	}

	[Fact]
	public void TheScopeZoomsShowsRangeAndZeroAndTiltsTheCanon()
	{
		using Play play = new Play();
		string scoped = play.Run(Play.Spawned + "\nA press mouse1\nwait 0.1\nshow A");
		Assert.Contains("fov 6 ", scoped);
		Assert.Contains("guitexture Reticle(Clone): Reticle", scoped);
		Assert.Contains("guitexture left: Black", scoped);
		Assert.Contains("guitexture right: Black", scoped);
		Assert.Contains("guitext Range: RANGE 50", scoped);
		Assert.Contains("guitext Zero: ZERO 0", scoped);
		Assert.DoesNotContain("Crosshair", scoped);
		Assert.Equal(0.002f, Mouselook.sensitivityCoef);
		// Two Zeroing+ presses give 500, so 250 per press; the canon tilts by 0.24 degrees, read
		// back as 360 - 0.24, and later presses stop at 1000 and at 0.
		Assert.Contains("guitext Zero: ZERO 500", play.Run("A press Zeroing+\nwait 0.1\nA press Zeroing+\nwait 0.1\nshow A"));
		Assert.Equal(360 - 0.24f, play.Find("A", "Canon").transform.localEulerAngles.x, 2);
		for (int press = 0; press < 3; press++) play.Run("A press Zeroing+\nwait 0.1");
		Assert.Contains("guitext Zero: ZERO 1000", play.Run("show A"));
		for (int press = 0; press < 5; press++) play.Run("A press Zeroing-\nwait 0.1");
		Assert.Contains("guitext Zero: ZERO 0", play.Run("show A"));
		Assert.Equal(0, play.Find("A", "Canon").transform.localEulerAngles.x, 2);
		string back = play.Run("A press mouse1\nwait 0.1\nshow A");
		Assert.Contains("fov 60 ", back);
		Assert.Contains("guitexture Crosshair(Clone)", back);
		Assert.Equal(1, Mouselook.sensitivityCoef);
	}
}
