using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one at a time: the stand-in's world is shared. Each starts the example's game afresh.
public class GameTests
{
    private static string Status => GameObject.Find("StatusText").GetComponent<Text>().text;

    [Fact]
    public void LevelStartShowsTheLevelLivesAndScore()
    {
        string screen = Game.Start();
        Assert.Contains("lives 384 | Score: 0", screen);
        // The big text still shows after 2.4 s of waiting and is empty 0.1 s later.
        Assert.Contains("big \"Level 1\"", Game.Do("wait 2.4"));
        Assert.Contains("big \"\"", Game.Do("wait 0.1"));
    }

    [Fact]
    public void PickupsAddALifeUpToThreePointsAndLightAndAreGone()
    {
        Game.Start();
        Assert.Contains("lives 384", Game.Do("go Life"));
        Assert.Contains("Score: 100", Game.Do("go Reward"));
        Game.Do("wait 20");
        Game.Do("go Energy");
        // After 20 s of dimming, Energy puts ambient red back at 10^-0.75 ≈ 0.178, the value the
        // dimming formula gives at time zero.
        Assert.Equal(Math.Pow(10, -0.75), RenderSettings.ambientLight.r, 3);
        Assert.Null(GameObject.Find("Life") ?? GameObject.Find("Reward") ?? GameObject.Find("Energy"));

        Game.Start();
        Assert.Contains("lives 256", Game.Do("go Enemy"));
        Game.Do("wait 2");
        Assert.Contains("lives 384", Game.Do("go Life"));
    }

    [Fact]
    public void TheEnemyTakesLivesUntilTheGameStartsOver()
    {
        Game.Start();
        Game.Do("go Reward");
        Game.Do("go Finish");
        // Reward's 100 plus the finish make 1100, carried into scene 1, where lives start at three
        // again and one hit leaves 256.
        Assert.Contains("scene 1 | lives 256 | Score: 1100", Game.Do("go Enemy"));
        string quip = Status;
        Assert.Contains(quip, GameObject.Find("Enemy").GetComponent<Chatty>().pickALine);
        // The particles play just after the hit; that touch leaves the Life in place, and within 2
        // s the player is back at the origin with the particles stopped.
        Assert.Contains("particles play", Game.Do("go Life"));
        Assert.Contains("player (0.00, 0.00, 0.00) | particles stopped", Game.Do("wait 2"));
        Assert.NotNull(GameObject.Find("Life"));
        Assert.Contains("status \"" + quip + "\"", Game.Do("wait 2.8"));
        Assert.Contains("status \"\"", Game.Do("wait 0.2"));

        Game.Do("go Enemy");
        Game.Do("wait 2");
        // Two more hits leave no lives and hide the meter; 2 s later scene 0 is rebuilt with a
        // zero score and its Reward in place.
        Assert.Contains("lives hidden", Game.Do("go Enemy"));
        Assert.Contains("scene 0 | lives 384 | Score: 0 |", Game.Do("wait 2"));
        Assert.NotNull(GameObject.Find("Reward"));
    }

    [Fact]
    public void OnlyTheMatchingKeyOpensTheDoorOnce()
    {
        Game.Start();
        Assert.Contains("status \"Doors need keys.\"", Game.Do("go Door"));
        Game.Do("go BlueKey");
        Assert.Null(GameObject.Find("BlueKey"));
        string failed = Game.Do("go Door");
        Assert.Contains("status \"Your key fails to open the door.\"", failed);
        Assert.Contains("key blue", failed);
        string swapped = Game.Do("go RedKey");
        Assert.Contains("status \"You can only carry one key at a time.\"", swapped);
        Assert.Contains("key red", swapped);
        // The swap leaves the held blue key's art on the RedKey object in the scene.
        Assert.Equal("blue", GameObject.Find("RedKey").GetComponent<SpriteRenderer>().sprite.name);
        string opened = Game.Do("go Door");
        Assert.Contains("Score: 500 | status \"The door swings open.\"", opened);
        Assert.Contains("key none", opened);
        Assert.Contains("door triggers [Unlock] |", opened);
        Assert.False(GameObject.Find("Door").GetComponent<SphereCollider>().enabled);
        string again = Game.Do("go Door");
        // Fields 2 and 3 (score and status) must match, because the door's collider is disabled
        // and the second visit touches nothing.
        Assert.Equal(opened.Split(" | ")[2..4], again.Split(" | ")[2..4]);
        Assert.Contains("door triggers [Unlock] |", again);
    }

    [Fact]
    public void TheFinishCarriesTheScoreToTheNextSceneAndQuitsAfterTheLast()
    {
        Game.Start();
        Game.Do("go Reward");
        Assert.Contains("scene 1 | lives 384 | Score: 1100 | status \"\" | big \"Level 2\"", Game.Do("go Finish"));
        Assert.Equal("quit", Game.Do("go Finish"));
    }

    [Fact]
    public void AStatusClearsAfterThreeSecondsThenThePlayerSaysALine()
    {
        Game.Start();
        Game.Do("go Door");
        Game.Do("wait 2");
        Assert.Contains("status \"A blue key.\"", Game.Do("go BlueKey"));
        Assert.Contains("status \"A blue key.\"", Game.Do("wait 2"));
        Assert.Contains("status \"\"", Game.Do("wait 1"));
        Assert.Contains("status \"\"", Game.Do("wait 3.9"));
        // Each "wait 0.01" runs one 1/30 s frame, so this allows up to 183 frames, about 6.1 s,
        // for the player's line to appear.
        for (int frame = 0; frame < 183 && Status == string.Empty; frame++)
            Game.Do("wait 0.01");
        Assert.Contains(Status, GameObject.Find("FPSController").GetComponent<Chatty>().pickALine);
    }

    [Fact]
    public void TheLightsDimOverTimeAndWithTheLampsDistance()
    {
        Game.Start();
        Game.Do("wait 10");
        Assert.Equal(Math.Pow(10, -0.01 * 10 - 0.75), RenderSettings.ambientLight.r, 3);
        Light lamp = GameObject.Find("Lamp").GetComponent<Light>();
        float intensity = GameObject.Find("LevelController").GetComponent<LightsOut>().intensity;
        // The lamp is 5 from the player at the origin and has range 10, so 10 raised to
        // LightsOut's intensity is scaled by 1 - 5/40 = 0.875.
        Assert.Equal(MathF.Pow(10, intensity) * (1 - 5 / (4 * lamp.range)), lamp.intensity, 5);
        Assert.Contains("lamp off", Game.Do("go Door"));
        Assert.Contains("lamp 1.000", Game.Do("edit"));
    }

    [Fact]
    public void TheEnemyPatrolsOutToItsDistanceAndBack()
    {
        Game.Start();
        Enemy enemy = GameObject.Find("Enemy").GetComponent<Enemy>();
        // Speed 2 at 1/30 s a frame gives 2/30 ≈ 0.067 per frame, the most one frame can overshoot
        // either end of the patrol from 70 to 75.
        float step = enemy.speed / 30, start = 70;
        List<float> seen = new List<float>();
        for (int frame = 0; frame < 300; frame++, Game.Do("wait 0.01"))
            seen.Add(enemy.transform.position.x);
        Assert.InRange(seen.Max(), start + enemy.distance, start + enemy.distance + step + 1e-4f);
        Assert.InRange(seen.Min(), start - step - 1e-4f, start);
    }

    [Fact]
    public void TheSignFacesAwayFromTheCamera()
    {
        Game.Start();
        Game.Do("go Reward");
        Transform sign = GameObject.Find("Sign").transform;
        // With the player at Reward (30, 0, 0), the sign's forward axis must point along (-30, 0,
        // 10) scaled to length 1.
        Vector3 away = (sign.position - Camera.main.transform.position).normalized;
        Assert.Equal(0, Vector3.Distance(away, sign.rotation * new Vector3(0, 0, 1)), 5);
    }

    [Fact]
    public void FixedFramerateSetsTheFrameRate()
    {
        Game.Start();
        Assert.Equal(GameObject.Find("LevelController").GetComponent<FixedFramerate>().frameRate, Application.targetFrameRate);
        Assert.Equal(1f / 30, Time.deltaTime);
    }

    [Fact]
    public void EscapeQuits()
    {
        Game.Start();
        Assert.Equal("quit", Game.Do("press Escape"));
    }
}
