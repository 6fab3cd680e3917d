/*
 * Builds races and steps them with Tick or Run, checking the outcome through GameData, the scene
 * and the console; Logged captures what Debug.Log and print write, so sound names, game success
 * and vibrate can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    // The README's taps, which take the shipped course's four corners.
    static readonly (float, float)[] winningTaps = { (6.2f, 9.9f), (13.5f, 17f) };

    static string Logged(Action run)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// Ticks for at most 60 seconds of game time, then asserts the condition, so a condition never
    /// met fails the test instead of hanging.
    /// </summary>
    static void StepUntil(Race race, Func<bool> done)
    {
        while (!done() && race.time < 60) race.Tick();
        Assert.True(done());
    }

    [Fact]
    public void WinningRunSavesTheCoinsAndSweepsTheCamera()
    {
        int coin = GameData.Instance.Coin;
        var race = new Race(winningTaps);
        var log = Logged(() => race.Run());

        Assert.Contains("sound: player_win", log);
        Assert.Contains("game success", log);
        Assert.Equal("Player", GameData.Instance.rankInfos[0].name);
        Assert.Equal(coin + GameData.Instance.curCoin, GameData.Instance.Coin);
        Assert.Equal(new Vector3(-440, 20, 270), race.camera.transform.position);
        Assert.Equal(-180, race.camera.transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void FailsOffTheRoadOrIntoTheFinishTooLow()
    {
        // With no taps the player never turns, so it drives along -x past x = -225, where the
        // first two roads end, and falls.
        var race = new Race();
        var log = Logged(() => race.Run());
        Assert.True(race.player.transform.position.y < -7);
        Assert.Contains("vibrate\ngame fail", log);
        Assert.DoesNotContain("game success", log);

        race = new Race();
        // Inside the finish box, whose height of 10 round y = 1 spans -4 to 6, but below the road
        // top at 1; the trigger is sent directly.
        race.player.transform.position = new Vector3(-440, 0, 240);
        var final = GameObject.FindGameObjectWithTag("Final").GetComponent<Collider>();
        log = Logged(() => race.player.SendMessage("OnTriggerEnter", final));
        Assert.Contains("vibrate\ngame fail", log);
        Assert.Empty(GameData.Instance.rankInfos);
    }

    [Fact]
    public void TapOrDTurnsToPlusZAndLettingGoBackToMinusX()
    {
        var race = new Race(winningTaps);
        var body = race.player.GetComponent<Rigidbody>();
        // The first tap is held from 6.2 s and let go at 9.9 s, so the car should head +z, then -x
        // again.
        StepUntil(race, () => race.time > 6.6f);
        Assert.True(body.velocity.z > 30 && body.velocity.x == 0);
        StepUntil(race, () => race.time > 10.3f);
        Assert.True(body.velocity.x < -30 && body.velocity.z == 0);

        race = new Race();
        body = race.player.GetComponent<Rigidbody>();
        StepUntil(race, () => race.time > 6.2f);
        // Key D pressed at 6.2 s should turn the car as the tap does; the key-up below turns it
        // back.
        Press(race, Input.keysDown);
        StepUntil(race, () => race.time > 6.6f);
        Assert.True(body.velocity.z > 30 && body.velocity.x == 0);
        Press(race, Input.keysUp);
        StepUntil(race, () => race.time > 7f);
        Assert.True(body.velocity.x < -30 && body.velocity.z == 0);
    }

    static void Press(Race race, HashSet<KeyCode> keys)
    {
        // The key is in the set for exactly one tick, so GetKeyDown or GetKeyUp answers true only
        // then.
        keys.Add(KeyCode.D);
        race.Tick();
        keys.Clear();
    }

    [Fact]
    public void EachWaypointAddsCoinsAndProgress()
    {
        var race = new Race(winningTaps);
        StepUntil(race, () => GameData.Instance.curCoin > 0);
        Assert.Equal(5, GameData.Instance.curCoin);
        // Each waypoint passed adds 5 coins and one share of progress: with the 5 corners, 0.2 per
        // waypoint.
        Assert.Equal(1f / Waypoints.points.Length, race.progress.value, 4);
        StepUntil(race, () => GameData.Instance.curCoin > 5);
        Assert.Equal(10, GameData.Instance.curCoin);
        Assert.Equal(2f / Waypoints.points.Length, race.progress.value, 4);
    }

    [Fact]
    public void PickupsTakeTheirEffect()
    {
        var race = new Race(winningTaps);
        var body = race.player.GetComponent<Rigidbody>();
        Assert.Equal(2, GameObject.scene.Count(o => o.tag == "Coin"));
        // The luZhang box at x = -80 with width 4 spans -82 to -78, so x <= -78 means the car has
        // reached it, after the coin at -40.
        StepUntil(race, () => race.player.transform.position.x <= -78);
        Assert.Single(GameObject.scene, o => o.tag == "Coin");
        Assert.Contains(race.keptCoin, GameObject.scene);
        Assert.Equal(-15, body.velocity.x);
        StepUntil(race, () => race.player.transform.position.x < -140);
        Assert.True(body.velocity.x < -42);
    }

    [Fact]
    public void ComputerCarDrivesTheCourseAndIsRankedOnce()
    {
        var race = new Race(winningTaps);
        var log = Logged(() => race.Run());
        Assert.Single(GameData.Instance.rankInfos, r => r.name == "Computer" && r.coin == 454);
        Assert.Contains("sound: ai_finish", log);
        Assert.Equal(1, race.computer.transform.position.y);
    }

    [Fact]
    public void OpeningSweepHandsOverBeforeTheCarsMove()
    {
        var race = new Race();
        var start = race.player.transform.position;
        Assert.True(GameData.Instance.startMoveCamera);
        StepUntil(race, () => GameData.Instance.startFollowCamera);
        Assert.Equal(start, race.player.transform.position);
        Assert.Equal(-40, race.camera.transform.rotation.eulerAngles.y);
        race.Tick();
        // Two ticks: startMove is set in GameManager1's Update, which runs after that tick's
        // movement, so the cars move only on a later tick.
        race.Tick();
        Assert.True(race.player.transform.position.x < start.x);

        // A centre-of-mass marker is given to the body in the car's own space.
        race = new Race();
        var marker = new GameObject("CenterOfMass").transform;
        // The car has no rotation, so this offset from its position is also its offset in the
        // car's own space.
        marker.position = race.player.transform.position + new Vector3(0, -0.5f, 1);
        race.player.GetComponent<CarController1>().centerOfMass = marker;
        race.player.SendMessage("Start");
        Assert.Equal(new Vector3(0, -0.5f, 1), race.player.GetComponent<Rigidbody>().centerOfMass);
    }
}
