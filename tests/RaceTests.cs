/*
 * Plays races in the game scene, either by running the example command script or by choosing a
 * track from the menu and then placing the player straight onto track objects with MoveTo. Checks
 * read the player, the bots and the managers through their Instance members and the saved prefs,
 * so results show in stars, coins, speed, energy and checkpoints. Many asserts rest on exact frame
 * counts, so changing a timing in the game changes these tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : Play
{
	/// <summary>
	/// Puts the player on an object of the track and runs the frame that meets it.
	/// </summary>
	static void MoveTo(string name)
	{
		PlayerController.Instance.transform.position = Obj(name).transform.position;
		Run("frames 1");
	}

	[Fact]
	public void ExampleSessionWinsTheRaceAndBuysAnUpgrade()
	{
		// Runs play.txt from the program's folder. The 110 taken matches the first upgrade's price
		// seen in the shop tests (1000 to 890).
		Run(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "play.txt")));
		Assert.Equal(3, PlayerPrefs.GetInt("levelStars0"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelOpened_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("upgrade_0_0"));
		Assert.Equal(200 - 110, PlayerPrefs.GetInt("money"));
		Assert.True(Obj("Track0Star2").activeSelf);
		Assert.False(Obj("Track1Lock").activeSelf);
	}

	[Fact]
	public void WinKeepsTheBestStarsOfTheLevel()
	{
		// The later one-star win must not lower the three stars saved by the first.
		Run("load Game", "frames 1");
		GameManager.Instance.Win(3);
		GameManager.Instance.Win(1);
		Assert.Equal(3, PlayerPrefs.GetInt("levelStars0"));
	}

	[Fact]
	public void CountdownStartsTheRaceAndOnlyTheActiveWaypointCounts()
	{
		// After the track is chosen, the countdown shows 4 and the player can't go. 73 frames
		// later GO shows and the player and every bot go. Reaching WP2 first counts nothing; WP2
		// counts only after WP1, so waypoints are expected in order.
		Run("frames 2", "click Track0 btnSelect", "frames 2");
		Assert.Equal("4", Text("CountText"));
		Assert.False(PlayerController.Instance.Go);
		Run("frames 73");
		Assert.True(Obj("GoText").activeSelf);
		Assert.True(PlayerController.Instance.Go);
		Assert.True(GeneralController.Instance.bots.All(b => b.Go));
		MoveTo("Track0WP2");
		Assert.Equal("0/3", Text("Checkpoints"));
		MoveTo("Track0WP1");
		MoveTo("Track0WP2");
		Assert.Equal("1/3", Text("Checkpoints"));
	}

	/// <summary>
	/// Rows: with no bot ahead, a win gives 3 stars and 200 coins with barriers, or 250 without.
	/// Each bot ahead costs one star and 50 coins. Three bots ahead is a loss, read as -1 (also the
	/// default passed in, so a missing key reads the same), with no coins, no next level, no win
	/// stars and the lose panel shown.
	/// </summary>
	[Theory]
	[InlineData(0, true, 3, 200)]
	[InlineData(0, false, 3, 250)]
	[InlineData(1, true, 2, 150)]
	[InlineData(1, false, 2, 200)]
	[InlineData(2, true, 1, 50)]
	[InlineData(2, false, 1, 100)]
	[InlineData(3, true, -1, 0)]
	public void PlaceFollowsTheBotsAhead(int botsAhead, bool barriers, int stars, int coins)
	{
		PlayerPrefs.SetInt("TrackBarierEnable", barriers ? 1 : 0);
		Run("load Game", "frames 1");
		GeneralController.Instance.BotCount = botsAhead;
		GeneralController.Instance.PlayerFinish();
		Assert.Equal(stars, PlayerPrefs.GetInt("levelStars0", -1));
		Assert.Equal(coins, PlayerPrefs.GetInt("money"));
		Assert.Equal(stars > 0, PlayerPrefs.HasKey("levelOpened_1"));
		Assert.Equal(Math.Max(stars, 0), Enumerable.Range(0, 3).Count(i => Obj("WinStar" + i).activeInHierarchy));
		Assert.Equal(stars < 0, Obj("LosePanel").activeSelf);
	}

	[Fact]
	public void BotsRunTheirLanesToTheFinishAheadOfAnIdlePlayer()
	{
		// Track 1 has to be opened first or its select click does nothing. After 400 frames all
		// three bots are expected at the finish, each stopped on the lane child of the last
		// waypoint picked by its trackNumber, and the idle player has lost. Passing WP5 and WP6
		// afterwards must leave PlayerCount at 1.
		PlayerPrefs.SetInt("levelOpened_1", 1);
		StartRace(1);
		Run("frames 400");
		GeneralController gc = GeneralController.Instance;
		Assert.Equal(3, gc.BotCount);
		foreach (BotController bot in gc.bots)
		{
			Transform lane = gc.dinoLastWP.GetComponent<WP>().childPosition[bot.trackNumber];
			Assert.Same(lane, bot.Target);
			Assert.Equal(lane.position.x, bot.transform.position.x, 3);
		}
		Assert.Equal(1, gc.PlayerCount);
		Assert.True(Obj("LosePanel").activeSelf);
		MoveTo("Track1WP5");
		MoveTo("Track1WP6");
		Assert.Equal(1, gc.PlayerCount);
	}

	[Fact]
	public void KeyLSpeedsUpWithTheHitSound()
	{
		StartRace(0);
		// After one frame, Hit is expected to be one frame step below 1, with the hit sound
		// playing.
		Run("key L", "frames 1");
		Assert.True(Obj("Hit").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1 - Program.Step, PlayerController.Instance.Hit, 3);
	}

	[Fact]
	public void BarrierCostsPenaltyUnlessJumpedOrCrouched()
	{
		StartRace(0);
		PlayerController pc = PlayerController.Instance;
		// Jumping before the low barrier counts it as passed, and crouching under the high one
		// keeps speed at 10. Without either, a barrier drops maxSpeed to 0, and it is back at 10
		// after 41 frames.
		Run("click Player btnJump");
		MoveTo("Track0DownBarrier");
		Assert.Equal(1, GameManager.Instance.barierCheck);
		Run("click Player btnCouch true");
		MoveTo("Track0UpBarrier");
		Assert.Equal(10, pc.maxSpeed);
		Run("click Player btnCouch false", "frames 20");
		MoveTo("Track0DownBarrier");
		Assert.Equal(0, pc.maxSpeed);
		Run("frames 41");
		Assert.Equal(10, pc.maxSpeed);
		MoveTo("Track0UpBarrier");
		Assert.Equal(0, pc.maxSpeed);
		Run("frames 20");
		MoveTo("Track0SpeedUp");
		Run("frames 40");
		Assert.Equal(10, pc.maxSpeed);
	}

	[Fact]
	public void FoodAddsEnergyAndSprintDrainsItToZero()
	{
		StartRace(0);
		PlayerController pc = PlayerController.Instance;
		Transform food = Obj("Track0Food").transform;
		// The food holder has two children, and standing on the second eats it, leaving energy at
		// 80 and one child. Sprinting drains 20 in 20 frames, about one per frame, so 70 more
		// frames empty it. Energy stops at 0 and the wind particles stop with it.
		Assert.Equal(2, food.childCount);
		pc.transform.position = food.GetChild(1).position;
		Run("frames 1");
		Assert.Equal(80, pc.magicCurrent);
		Assert.Equal(1, food.childCount);
		Run("click Player btnSprint true", "frames 20");
		Assert.Equal(60, pc.magicCurrent, 3);
		Assert.True(Obj("Wind").GetComponent<ParticleEmitter>().emit);
		Run("frames 70");
		Assert.Equal(0, pc.magicCurrent);
		Assert.False(Obj("Wind").GetComponent<ParticleEmitter>().emit);
	}

	[Fact]
	public void SpeedPadWorksOnce()
	{
		StartRace(0);
		PlayerController pc = PlayerController.Instance;
		// The pad raises maxSpeed to 15 and hides itself. After the barrier, speed is still 0 at
		// 31 frames and 10 at 41, so the penalty ends between them, and at 10, not 15. The used
		// pad then leaves speed at 10.
		MoveTo("Track0SpeedUp");
		Assert.Equal(15, pc.maxSpeed);
		Assert.False(Obj("Track0SpeedUpPad").activeSelf);
		MoveTo("Track0DownBarrier");
		Run("frames 31");
		Assert.Equal(0, pc.maxSpeed);
		Run("frames 10");
		Assert.Equal(10, pc.maxSpeed);
		MoveTo("Track0SpeedUp");
		Assert.Equal(10, pc.maxSpeed);
	}

	[Fact]
	public void SteersByAxisOrByTilt()
	{
		StartRace(0);
		Transform player = PlayerController.Instance.transform;
		// The stub input manager holds the axis at 1 until it is set again. So the later turn to
		// the left shows the tilt taking over from the axis once useAcserometr is on.
		Run("axis Horizontal 1", "frames 10");
		Assert.True(player.forward.x > 0.5f);
		GameManager.Instance.useAcserometr = true;
		Input.acceleration = new Vector3(-0.5f, 0, 0);
		Run("frames 20");
		Assert.True(player.forward.x < -0.5f);
	}

	[Fact]
	public void CameraFollowsThePlayer()
	{
		StartRace(0);
		// After 40 frames the camera is expected 15 behind the player on z (to three decimals),
		// level with it on x, and 17 above it, both of these to one decimal.
		Run("frames 40");
		Vector3 player = PlayerController.Instance.transform.position;
		Vector3 camera = Obj("Camera").transform.position;
		Assert.Equal(player.z - 15, camera.z, 3);
		Assert.Equal(player.x, camera.x, 1);
		Assert.Equal(player.y + 17, camera.y, 1);
	}
}
