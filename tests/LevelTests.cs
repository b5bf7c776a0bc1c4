/*
 * Drives the "Simple" level through Host.Start and the command strings passed to Play.Do, then
 * checks scene objects, components, PlayerPrefs, static fields and the console text gathered in
 * log. Any PlayerPrefs a test depends on are set before Host.Start, and some tests start again to
 * check a second round against what the first left behind.
 */
using System;
using RAIN.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scene "Simple": the level.
public class LevelTests : Play
{
	[Fact]
	public void StartKeepsTheChosenCarAndRobot()
	{
		// Player 1 selects the second car: Car2 stays, Car1 and Robot1 are gone, and Robot2 is
		// kept but inactive, which All still finds by name.
		PlayerPrefs.SetInt("Player", 1);
		Host.Start("Simple");
		Assert.NotNull(Find("Car2"));
		Assert.Empty(All("Car1"));
		Assert.Empty(All("Robot1"));
		Assert.False(All("Robot2")[0].activeSelf);
		Assert.Equal("Car2", Find<RCCCarCamera>("CarCamera").playerCar.gameObject.name);
		Assert.Equal("Car2", Find<FlightView>("FlightCamera").Target.name);
		Assert.Same(Find<RCCCarControllerV2>("Car2"), Find<GamePlay>("GamePlay").carcontroller);
	}

	[Fact]
	public void CoinsGoToPrefsAndLabel()
	{
		PlayerPrefs.SetInt("coins", 50);
		Host.Start("Simple");
		Assert.Equal("50", Find<Text>("coin").text);
		// Only the field is set here; the 0.1 s wait is what lets the level carry 70 into both the
		// pref and the label.
		Find<GamePlay>("GamePlay").coins = 70;
		Do("wait 0.1");
		Assert.Equal(70, PlayerPrefs.GetInt("coins"));
		Assert.Equal("70", Find<Text>("coin").text);
	}

	[Fact]
	public void CarTurnsIntoRobotAndBack()
	{
		Host.Start("Simple");
		Do("GamePlay RobotClick");
		// Right after the click only the change effect exists and Race is still there; the swap
		// itself needs the 1 s wait below.
		Assert.Single(All("ChangeEffect(Clone)"));
		Assert.NotNull(Find("Race"));
		Do("wait 1");
		GameObject robot = Find("Robot1");
		// The third argument rounds both values to that many decimal places before comparing.
		Assert.Equal(-1, robot.transform.position.y, 3);
		Assert.Equal(90, robot.transform.eulerAngles.y, 1);
		Assert.NotNull(Find("JoyStick"));
		Assert.NotNull(Find("RobotBullet"));
		Assert.Null(Find("Race"));
		Assert.Null(Find("Car1"));
		Do("GamePlay CarclickAfterRobot", "wait 1");
		Assert.Equal(2, Find("Car1").transform.position.y, 3);
		Assert.Null(Find("Robot1"));
		Assert.Null(Find("JoyStick"));
		Assert.NotNull(Find("Race"));
		Assert.NotNull(Find("RobotButton"));
	}

	[Fact]
	public void FlightModeShowsWingsAndBack()
	{
		Host.Start("Simple");
		Do("GamePlay AirModeClick");
		// isFly is static, so it survives scene loads until CarModeClick, MainMenuClick or a fail
		// clears it.
		Assert.True(GamePlay.isFly);
		Assert.NotNull(Find("Wings"));
		Assert.NotNull(Find("AntiFlyingButton"));
		Assert.Null(Find("RobotButton"));
		Assert.False(Find<Rigidbody>("Car1").useGravity);
		Do("GamePlay CarModeClick");
		Assert.False(GamePlay.isFly);
		Assert.Null(Find("Wings"));
		Assert.NotNull(Find("FlyingButton"));
		Assert.True(Find<Rigidbody>("Car1").useGravity);
	}

	[Fact]
	public void CarAndRobotFireForward()
	{
		Host.Start("Simple");
		Do("GamePlay CarShootClick");
		// One shoot click yields two PlayerShot clones moving at 20 along x; the robot's shot
		// below adds two more, for 4.
		Assert.Equal(2, All("PlayerShot(Clone)").Count);
		Assert.Equal(20, All("PlayerShot(Clone)")[0].GetComponent<Rigidbody>().velocity.x, 3);
		Do("GamePlay RobotClick", "wait 1", "GamePlay RobotShootClick");
		Assert.Equal(4, All("PlayerShot(Clone)").Count);
	}

	[Fact]
	public void PauseMutesAndResumeRestores()
	{
		Host.Start("Simple");
		Do("GamePlay PauseClick");
		Assert.Equal(0, AudioListener.volume);
		Assert.NotNull(Find("PauseScreen"));
		Do("GamePlay ResumeClick");
		Assert.Equal(1, AudioListener.volume);
		Assert.Null(Find("PauseScreen"));
	}

	[Fact]
	public void ReplaySpendsEnergyOrOffersAnAd()
	{
		PlayerPrefs.SetInt("EnergyRemainning", 2);
		Host.Start("Simple");
		Do("GamePlay ReplayClick");
		Assert.Equal(1, PlayerPrefs.GetInt("EnergyRemainning"));
		Assert.Contains("LoadLevel Simple", log.ToString());
		PlayerPrefs.SetInt("EnergyRemainning", 0);
		Host.Start("Simple");
		// Clearing after the second start means the check below sees only the replay at 0 energy,
		// which loads nothing yet leaves energy at 1.
		log.GetStringBuilder().Clear();
		Do("GamePlay ReplayClick");
		Assert.Equal(1, PlayerPrefs.GetInt("EnergyRemainning"));
		Assert.DoesNotContain("LoadLevel", log.ToString());
	}

	[Fact]
	public void MainMenuLeavesTheLevel()
	{
		Host.Start("Simple");
		Do("GamePlay AirModeClick", "GamePlay MainMenuClick");
		Assert.False(GamePlay.isFly);
		Assert.Contains("LoadLevel MainMenu", log.ToString());
		Assert.NotNull(Find("DailyBonus"));
	}

	[Fact]
	public void ObstacleFailsThePlayerOnly()
	{
		Host.Start("Simple");
		Do("Obstacle OnCollisionEnter EnemyRobot");
		Assert.DoesNotContain("LoadLevel", log.ToString());
		Do("Obstacle OnCollisionEnter Car1");
		Assert.Contains("LoadLevel FailedLevel", log.ToString());
		Assert.NotNull(Find("LevelFail"));
	}

	[Fact]
	public void ProjectilesHitTheOtherSideOnly()
	{
		Host.Start("Simple");
		// Each side's shot is sent at both targets; the expected healths and four Impact clones
		// follow from these four messages, and no PlayerShot is left.
		Do("GamePlay CarShootClick", "PlayerShot(Clone) OnCollisionEnter Car1", "PlayerShot(Clone) OnCollisionEnter EnemyRobot");
		Do("EnemyShot(Clone) OnCollisionEnter EnemyRobot", "EnemyShot(Clone) OnCollisionEnter Car1");
		Assert.Equal(4, Find<CollisonController>("Car1").health);
		Assert.Equal(2, Find<EnemyHeathManager>("EnemyRobot").health);
		Assert.Empty(All("PlayerShot(Clone)"));
		Assert.Equal(4, All("Impact(Clone)").Count);
		Do("wait 5.1");
		Assert.Empty(All("Impact(Clone)"));
	}

	[Fact]
	public void HealthAtZeroEndsEnemyOrLevel()
	{
		Host.Start("Simple");
		// With both healths at 1, one player hit removes EnemyRobot, and one enemy hit on Car1,
		// even in flight, shows LevelFail and clears isFly.
		Find<EnemyHeathManager>("EnemyRobot").health = 1;
		Find<CollisonController>("Car1").health = 1;
		Do("GamePlay CarShootClick", "PlayerShot(Clone) OnCollisionEnter EnemyRobot");
		Assert.Null(Find("EnemyRobot"));
		Do("GamePlay AirModeClick", "EnemyShot(Clone) OnCollisionEnter Car1");
		Assert.False(GamePlay.isFly);
		Assert.NotNull(Find("LevelFail"));
	}

	[Fact]
	public void EnemyRobotFiresOnceASecondWhileAttacking()
	{
		Host.Start("Simple");
		// Two enemy shots exist at start and two more by 1.1 s; once the AI's working memory holds
		// attackonplayer false, 2 s pass with none added.
		Assert.Equal(2, All("EnemyShot(Clone)").Count);
		Do("wait 1.1");
		Assert.Equal(4, All("EnemyShot(Clone)").Count);
		Engine.objects.Find(o => o.name == "Rig").GetComponent<AIRig>().AI.WorkingMemory.SetItem("attackonplayer", false);
		Do("wait 2");
		Assert.Equal(4, All("EnemyShot(Clone)").Count);
	}

	[Fact]
	public void TurretFiresEveryTwoSecondsWhilePlayerStays()
	{
		Host.Start("Simple");
		Do("TurretZone OnTriggerStay EnemyRobot", "wait 2.1");
		// Only shots at z == 0 are counted: EnemyRobot in the zone adds none, while two stays by
		// Car1 plus 2.1 s add two.
		Assert.Empty(All("EnemyShot(Clone)").FindAll(o => o.transform.position.z == 0));
		Do("TurretZone OnTriggerStay Car1", "TurretZone OnTriggerStay Car1", "wait 2.1");
		Assert.Equal(2, All("EnemyShot(Clone)").FindAll(o => o.transform.position.z == 0).Count);
	}

	[Fact]
	public void FloatingObjectEasesTowardItsPush()
	{
		Host.Start("Simple");
		GameObject box = Find("FloatingBox");
		Do("wait 1");
		float push = box.GetComponent<FloatingObjects>().gravity.y;
		// After 1 s the push lies in 4..26 with the box above 60; lifted to y 100, three seconds
		// later its push has eased down, still at least 4.
		Assert.InRange(push, 4, 26);
		Assert.True(box.transform.position.y > 60);
		box.transform.position = new Vector3(10, 100, 0);
		Do("wait 3");
		Assert.InRange(box.GetComponent<FloatingObjects>().gravity.y, 4, push);
	}

	[Fact]
	public void BuoyancyPushesUpBelowFloatHeightOnly()
	{
		Host.Start("Simple");
		Rigidbody buoy = Find<Rigidbody>("Buoy");
		Do("wait 0.1");
		// The buoy starts rising, but placed at y 3 and stopped it gains no upward speed, so y 3
		// is above where buoyancy acts.
		Assert.True(buoy.velocity.y > 0);
		buoy.transform.position = new Vector3(20, 3, 0);
		buoy.velocity = Vector3.zero;
		Do("wait 0.1");
		Assert.Equal(0, buoy.velocity.y);
	}

	[Fact]
	public void FireOneShootsForward()
	{
		Host.Start("Simple");
		Do("wait 0.1");
		Assert.Empty(All("PlayerShot(Clone)"));
		// No shot appears without input; Fire1 held through one short wait fires one moving 20
		// along z, unlike the x of CarShootClick.
		Do("press Fire1", "wait 0.02");
		Assert.Equal(20, All("PlayerShot(Clone)")[0].GetComponent<Rigidbody>().velocity.z, 3);
	}

	[Fact]
	public void ShootButtonLogs()
	{
		Host.Start("Simple");
		Do("ShootButton Shoot");
		Assert.Contains("shootig", log.ToString());
	}
}
