using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class ModeTests
{
    static void Jump(Host host) => host.Do("hold UpArrow 1", "down Space", "wait 0.5", "up Space");

    [Fact]
    public void TimedRunEndsWithTheScoreAndSavesTheRecord()
    {
        string prefs = NewPrefs();
        Host host = Ride(prefs: prefs, saved: new (string, object)[] { ("HighScoreMap1", 50), ("AccPoints", 13950) });
        Assert.True(Shows("02:59"));
        Jump(host);
        host.Do("down Alpha1", "wait 0.4", "up Alpha1", "wait 1");
        int points = int.Parse(Carrier.GetType().GetField("PointsEarnedText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Carrier).ToString());
        Assert.True(points > 100);
        Carrier.TimeLeft = 0.5f;
        host.Do("wait 1");
        Assert.True(Shows($"You scored {points} points!\r\n\r\nThats a new record!"));
        Assert.True(ShowsPart("Times fallen down: ") && Shows("Continue"));
        host.Do("click Continue");
        Assert.True(Shows("You earned a new skill point!"));
        Assert.False(Item("Back to menu").Enabled);
        host.Do("wait 0.6");
        string output = host.Do("click Back to menu", "wait 0.5");
        Assert.Contains("[scene 0 loaded]", output);
        Assert.Equal(points, PlayerPrefs.GetInt("HighScoreMap1"));
        Assert.Equal(13950 + points, PlayerPrefs.GetInt("AccPoints"));
        Assert.True(Shows($"Highscore: {points:n0}") && Shows("Earned 1/30 Skill Points"));
    }

    [Fact]
    public void AGrabHeldOverASecondCompletesAChallenge()
    {
        string prefs = NewPrefs();
        Host host = Ride(prefs: prefs);
        host.Do("hold UpArrow 2.2", "down Alpha5", "wait 2.15", "up Alpha5", "wait 0.5");
        Assert.True(ShowsPart("Challenge Completed!\r\nHold a grab for 1 seconds\r\n+1000 points!"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("Chal1"));
        host.Do("press Escape", "click Quit", "click Yes", "wait 0.5", "click More..", "click Challenges");
        Assert.True(Shows("Hold a grab for 1.3 seconds"));
    }

    [Fact]
    public void FreeRunShowsEachLinesPoints()
    {
        Host host = Ride(2);
        Assert.True(Shows("Free Run Mode"));
        Jump(host);
        host.Do("down Alpha1", "wait 0.2", "up Alpha1", "wait 1.2");
        string first = Carrier.GetType().GetField("PointsEarnedText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Carrier).ToString();
        Assert.True(int.Parse(first) >= 100);
        Assert.True(Shows(first));
    }
}

public class SkateAndPauseTests
{
    static void Fall(Host host) => host.Do("hold UpArrow 0.5", "down Alpha2", "press Space", "wait 0.9", "up Alpha2", "wait 1.6");

    [Fact]
    public void SkateModeAsksForEachSpotsTrickAndFallsCostLetters()
    {
        Host host = Ride(1);
        Transform spot = GameObject.Find("Spot1").transform;
        Assert.True(Vector3.Distance(spot.position, Rider.transform.position) < 0.5f);
        Assert.True(Shows("Trick To Do: \r\nIndy"));
        host.Do("hold UpArrow 1", "down Space", "wait 0.5", "up Space", "down Alpha1", "wait 0.3", "up Alpha1", "wait 1.5");
        Assert.True(Shows("Trick Landed!") && Shows("Next Trick:\r\nMelon") && Shows("Trick 2/5"));
        Assert.False(Rider.enabled);
        host.Do("click Next", "wait 1");
        Assert.True(Rider.enabled && Shows("Trick To Do: \r\nMelon"));
        for (int i = 0; i < 5; i++) Fall(host);
        Assert.True(Shows("You lost the game...") && Shows("Completed 1/20 Tricks") && Shows("You beat your own S-K-A-T-E score!"));
        Assert.Equal(1, PlayerPrefs.GetInt("SkateScoreMap1"));
        host.Do("click Back to menu", "wait 0.5");
        Assert.True(Shows("S-K-A-T-E 1/20"));
    }

    [Fact]
    public void PauseMenuSetsAndGoesToTheRespawnPointAndQuits()
    {
        Host host = Ride();
        host.Do("hold UpArrow 1", "press Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shows("Menu") && Item("Set RP").Enabled);
        Assert.False(Get<SoundScript>("Sounds").DriveSource.isPlaying);
        host.Do("click Show Trick List");
        Assert.True(Shows("TrickListText"));
        host.Do("click Back", "click Set RP");
        Assert.True(Shows("Are you sure you want to set the Respawn position to here?"));
        host.Do("click Yes");
        Vector3 rp = GameObject.Find("SpawnPos").transform.position;
        Assert.Equal(Rider.transform.position, rp);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Get<SoundScript>("Sounds").DriveSource.isPlaying);
        host.Do("hold UpArrow 1", "press Escape", "click Go to RP", "click Yes");
        Assert.Equal(rp, Rider.transform.position);
        host.Do("wait 0.6", "press Space", "wait 0.2", "press Escape");
        Assert.False(Item("Set RP").Enabled);
        host.Do("click Resume");
        Assert.Equal(1f, Time.timeScale);
        string output = host.Do("press Escape", "click Quit", "click No", "click Quit", "click Yes", "wait 0.2");
        Assert.Contains("[ad] interstitial shown", output);
        Assert.Contains("[scene 0 loaded]", output);
    }
}
