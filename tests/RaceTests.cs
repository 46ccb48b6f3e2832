/*
 * Runs a racing level through a scripted engine and checks cars, HUD text and screens. Each test
 * starts from a freshly opened level 1 with nothing unlocked. It then advances time with single
 * Engine.Frame steps or longer Example.Play spans, and feeds touches, axes and keys through a
 * settable Input. The helpers find objects by name in the loaded scene, turn a button's position
 * into a touch, and move a car across waypoints so that lap counting runs as if it drove there.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	static GameObject O(string name) => Example.scene[name];

	static Drive Car(int i) => O("car " + i).GetComponent<Drive>();

	static string Text(string name) => O(name).GetComponent<TextMesh>().text;

	/// <summary>
	/// The touch position is the button's offset from the camera, keeping only x and y, so touches
	/// are in the camera-relative plane.
	/// </summary>
	static Touch At(string button)
	{
		Vector3 p = O(button).transform.position - O("camera").transform.position;
		return new Touch { position = new Vector2(p.x, p.y) };
	}

	// Sets the car down on each waypoint in turn, a frame each.
	static void Pass(Drive car, params int[] waypoints)
	{
		foreach (int i in waypoints)
		{
			// Each waypoint gets its own frame, so the car is checked at every point before it
			// moves to the next.
			car.transform.position = O("waypoint " + i).transform.position;
			Engine.Frame(0.02f);
		}
	}

	static void Escape()
	{
		Input.keysDown.Add(KeyCode.Escape);
		Engine.Frame(0.02f);
	}

	/// <summary>
	/// Static fields outlive each test instance, so the level and unlock state are reset before the
	/// scene opens; one frame then lets start-up code run.
	/// </summary>
	public RaceTests()
	{
		Manage.level = 1;
		ClickMap.unlocked = 0;
		Example.Open("level_1");
		Engine.Frame(0.02f);
	}

	[Fact]
	public void CountdownParksEveryCarThenCountsDownAndReleasesThem()
	{
		// Car 3 is made inactive and moved away to show that restarting the countdown by disabling
		// and re-enabling it still puts the car back on startPos.
		Car(3).gameObject.SetActive(false);
		Car(3).transform.position = new Vector3(50, 0, 50);
		O("countdown").GetComponent<CountDown>().enabled = false;
		O("countdown").GetComponent<CountDown>().enabled = true;
		Assert.Equal(Car(3).startPos, Car(3).transform.position);
		Assert.All(Enumerable.Range(0, 4).Select(Car), d => Assert.True(d.rigidbody.isKinematic && !d.enabled));
		var shown = new List<string>();
		float start = Time.time;
		// The label is sampled every 0.1 s until it hides; Distinct collapses repeated samples, so
		// the labels must appear in this order over 3 to 3.2 s.
		while (O("count").activeSelf)
		{
			Engine.Frame(0.1f);
			shown.Add(Text("count"));
		}
		Assert.Equal(new[] { "3", "2", "1", "Go!" }, shown.Distinct());
		Assert.InRange(Time.time - start, 3, 3.2f);
		Assert.True(Car(0).enabled && !Car(0).rigidbody.isKinematic);
	}

	[Fact]
	public void TouchButtonsRampClampAndFallBackAndThePcAxesReachDrive()
	{
		var hud = O("gui").GetComponent<MobileCtrl>();
		hud.isPC = false;
		Input.touches = new[] { At("gas"), At("right") };
		// A 0.1 s frame with both buttons held gives 0.2, a rate of 2 per second, and a one-second
		// play clamps the value at 1.
		Engine.Frame(0.1f);
		Assert.Equal(0.2f, Car(0).ver, 3);
		Assert.Equal(0.2f, Car(0).hor, 3);
		Example.Play(1);
		Assert.Equal(1, Car(0).ver);
		Assert.Equal(1, Car(0).hor);
		Input.touches = new Touch[0];
		// After release the value falls back at the same rate, from 1 to 0.8 in 0.1 s, and reaches
		// 0 within a second.
		Engine.Frame(0.1f);
		Assert.Equal(0.8f, Car(0).ver, 3);
		Example.Play(1);
		Assert.Equal(0, Car(0).ver);
		Input.touches = new[] { At("brake"), At("left") };
		Example.Play(1);
		Assert.Equal(-1, Car(0).ver);
		Assert.Equal(-1, Car(0).hor);
		// In PC mode the axis values reach the car unchanged.
		hud.isPC = true;
		Input.axes["Horizontal"] = 0.5f;
		Input.axes["Vertical"] = -0.25f;
		Engine.Frame(0.1f);
		Assert.Equal(0.5f, Car(0).hor);
		Assert.Equal(-0.25f, Car(0).ver);
	}

	[Fact]
	public void ThrottleDrivesTheCarUpToMaxSpeedLettingGoStopsItAndBrakingReverses()
	{
		// The 3.1 s play waits out the roughly three-second countdown before the throttle is
		// applied.
		Example.Play(3.1f);
		var car = Car(0);
		Input.axes["Vertical"] = 1;
		Example.Play(6);
		Assert.True(car.transform.position.z > 40);
		Assert.InRange(car.curSpeed, 44, 45.5f);
		Assert.InRange(car.engine.pitch, 0.59f, 0.61f);
		Input.axes["Vertical"] = 0;
		Example.Play(6);
		Assert.Equal(0, car.rigidbody.velocity.magnitude);
		float z = car.transform.position.z;
		Input.axes["Vertical"] = -1;
		Example.Play(1);
		Assert.True(car.transform.position.z < z - 1);
	}

	[Fact]
	public void SlidingSoundsAndLeavesTrailsHitsCrashUnlessTerrainAndAirborneCarsArePushedDown()
	{
		Example.Play(3.1f);
		var car = Car(0);
		Input.axes["Vertical"] = 1;
		Example.Play(3);
		float speed = car.rigidbody.velocity.magnitude;
		Input.keys.Add(KeyCode.Space);
		Example.Play(0.2f);
		Assert.True(car.rigidbody.velocity.magnitude < speed - 2);
		Assert.True(car.slip.isPlaying);
		Assert.True(car.slipFx[0].GetComponent<ParticleEmitter>().emit);
		Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "trail" && t.parent == null));
		Input.keys.Clear();
		// A collision with an object named Terrain leaves the hit sound silent; a collision with
		// another car plays it.
		car.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = new GameObject("Terrain").transform });
		Assert.False(car.hited.isPlaying);
		car.gameObject.SendMessage("OnCollisionEnter", new Collision { transform = Car(1).transform });
		Assert.True(car.hited.isPlaying);
		// With a front wheel off the ground, the car is pushed downward and the slide effects
		// stop, even while Space is held.
		car.frontWheels[0].GetComponent<WheelCollider>().isGrounded = false;
		Input.keys.Add(KeyCode.Space);
		Example.Play(0.1f);
		Assert.True(car.rigidbody.velocity.y < -1);
		Assert.False(car.slipFx[0].GetComponent<ParticleEmitter>().emit);
	}

	[Fact]
	public void AiCarsDriveOnToTheirNextWaypointWithTheirOwnDriftDamping()
	{
		Example.Play(11);
		Assert.All(Enumerable.Range(1, 3).Select(Car), d => Assert.True(d.curWay >= 2 && d.sleepFactor >= 0.5f && d.sleepFactor <= 1.5f));
	}

	[Fact]
	public void WaypointsCountInOrderAndTheSecondLapFinishes()
	{
		Example.Play(3.1f);
		var car = Car(0);
		// Waypoint 2 passed before waypoint 0 does not register, so the map stays null; crossing
		// waypoint 0 starts lap 1.
		Pass(car, 2);
		Assert.Null(car.map);
		Pass(car, 0);
		Assert.Equal(O("track").transform, car.map);
		Assert.Equal(1, car.curLap);
		// Waypoint 2 repeated out of order is ignored, and after waypoint 7 the next expected
		// waypoint is 0.
		Pass(car, 2, 1, 2, 3, 4, 5, 6, 7);
		Assert.Equal("waypoint 0", car.nextway.name);
		Pass(car, 0);
		Assert.Equal(2, car.curLap);
		Pass(car, 1, 2, 3, 4, 5, 6, 7);
		Assert.False(car.isFinished);
		Pass(car, 0);
		Assert.True(car.isFinished);
	}

	[Fact]
	public void OnLevelsSixToFifteenTheWaypointsCountDown()
	{
		Manage.level = 6;
		Example.Play(3.1f);
		var car = Car(0);
		// On reversed levels the car expects waypoint 7 after 0, so the pass through 1 is ignored.
		Pass(car, 0, 1);
		Assert.Equal(7, car.curWay);
		Pass(car, 7, 6);
		Assert.Equal("waypoint 5", car.nextway.name);
	}

	[Fact]
	public void HudRanksByLapWaypointAndDistanceAndARivalALapAheadIsNeverBehind()
	{
		// During the countdown the cars stand still, so the race is placed by hand.
		Transform next = O("waypoint 3").transform;
		Car(0).transform.position = next.position;
		Car(0).nextway = Car(3).nextway = next;
		foreach (var level in new[] { 1, 6 })
		{
			Manage.level = level;
			// The trailing cars sit one waypoint behind in the direction of travel, which is 2
			// forward and 4 reversed. Car 2 leads on lap 2, and car 0 beats car 3 on distance
			// while standing on the waypoint.
			int behind = level == 1 ? 2 : 4;
			Car(0).curWay = Car(3).curWay = 3;
			Car(1).curWay = Car(2).curWay = behind;
			Car(2).curLap = 2;
			Example.Play(0.6f);
			Assert.Equal("2/4", Text("rank"));
			Assert.Equal("2/4", O("rank shadow").GetComponent<TextMesh>().text);
			Assert.Equal("1/2", O("lap shadow").GetComponent<TextMesh>().text);
		}
		// Car 1 counts as finished even with its lap at 0, so it ranks ahead and car 0 drops to
		// third.
		Car(1).curLap = 0;
		Car(1).isFinished = true;
		Example.Play(0.2f);
		Assert.Equal("3/4", Text("rank"));
	}

	static void AssertPaused(bool paused)
	{
		Assert.Equal(paused, O("paused").activeSelf);
		Assert.Equal(paused ? 0 : 1, Time.timeScale);
		Assert.Equal(!paused, O("gui").activeSelf);
		Assert.Equal(paused, IAS.Instance.gameObject.activeSelf);
	}

	[Fact]
	public void PauseByTouchOrEscapeAndResumeByContinueOrEscape()
	{
		O("gui").GetComponent<MobileCtrl>().isPC = false;
		Input.touches = new[] { At("pause") };
		Engine.Frame(0.02f);
		AssertPaused(true);
		// The pause touch is released and a frame passes before continue is tapped.
		Input.touches = new Touch[0];
		Engine.Frame(0.02f);
		Engine.Tap(O("continue"));
		AssertPaused(false);
		Escape();
		AssertPaused(true);
		Escape();
		AssertPaused(false);
	}

	[Fact]
	public void FinishingShowsTheFinishScreenAndUnlocksOnlyFromTheHighestOpenLevel()
	{
		Example.Play(3.1f);
		AdmobAd.Instance().asked.Clear();
		// The sequence 0..16 mod 8 crosses waypoint 0 three times, which completes two laps.
		Pass(Car(0), Enumerable.Range(0, 17).Select(i => i % 8).ToArray());
		Assert.Equal(0, Time.timeScale);
		Assert.True(O("finish").activeSelf);
		Assert.False(O("gui").activeSelf);
		Assert.True(IAS.Instance.gameObject.activeSelf);
		Assert.Equal("You finished " + Text("rank") + "!", Text("finish"));
		Assert.Equal(new[] { "interstitial" }, AdmobAd.Instance().asked);
		Assert.Equal(1, PlayerPrefs.GetInt("Unlock"));
		// With unlocked raised to 3, level 1 is no longer the highest open level, so showing the
		// screen again leaves Unlock at 1.
		ClickMap.unlocked = 3;
		O("finish").SetActive(false);
		O("finish").SetActive(true);
		Assert.Equal(1, PlayerPrefs.GetInt("Unlock"));
	}

	[Theory]
	[InlineData("retry", 3, "level_3", false)]
	[InlineData("next", 3, "level_4", false)]
	[InlineData("next", 20, "menu", true)]
	[InlineData("menu button", 3, "menu", true)]
	public void AfterTheRaceButtonsRetryGoOnOrGoToTheMenu(string button, int level, string scene, bool adsShown)
	{
		Manage.level = level;
		O("finish").SetActive(true);
		// Time is stopped as on the finish screen; the tap restores it, and the new scene is
		// loaded only after the next frame.
		Time.timeScale = 0;
		Engine.Tap(O(button));
		Assert.False(O("finish").activeSelf);
		Assert.Equal(1, Time.timeScale);
		Engine.Frame(0.02f);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(adsShown, IAS.Instance.gameObject.activeSelf);
	}
}
