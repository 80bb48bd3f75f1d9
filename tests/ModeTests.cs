/*
 * Plays whole runs in each mode, and the in-map menus, by holding keys, touching and waiting. It
 * then checks the rider and the carrier object that holds the run's score, clock and challenge
 * board, plus the labels on screen and the prefs saved afterwards. Several tests reuse one prefs
 * file, so a second ride starts from what the first saved. The last class calls the rider's and
 * carrier's public methods directly.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class ModeTests
{
    [Fact]
    public void TimedRunEndsWithTheScoreAndSavesTheRecord()
    {
        string prefs = NewPrefs();
        // A stored record of 50 lets any scoring run beat it. Adding this run's points to 13950
        // reaches the first earned skill point.
        Host host = Ride(prefs: prefs, saved: new (string, object)[] { ("HighScoreMap1", 50), ("AccPoints", 13950) });
        Assert.True(Shows("02:59"));
        Jump(host);
        // Holding Alpha1 in the air is the Indy grab, and PointsEarnedText is a private string
        // read by reflection.
        host.Do("down Alpha1", "wait 0.4", "up Alpha1", "wait 1");
        int points = int.Parse((string)Field(Carrier, "PointsEarnedText"));
        Assert.True(points > 100);
        // Cutting the clock to half a second ends the run within the next wait.
        Carrier.TimeLeft = 0.5f;
        host.Do("wait 1");
        Assert.True(Shows($"You scored {points} points!\r\n\r\nThats a new record!"));
        Assert.True(ShowsPart("Times fallen down: ") && Shows("Continue"));
        host.Do("click Continue");
        Assert.True(Shows("You earned a new skill point!"));
        // Back to menu stays off for a short time after the summary opens, so the test waits 0.6 s
        // before clicking it.
        Assert.False(Item("Back to menu").Enabled);
        host.Do("wait 0.6");
        string output = host.Do("click Back to menu", "wait 0.5");
        Assert.Contains("[scene 0 loaded]", output);
        // On leaving, the score becomes the map's record and is added to the accumulated points.
        Assert.Equal(points, PlayerPrefs.GetInt("HighScoreMap1"));
        Assert.Equal(13950 + points, PlayerPrefs.GetInt("AccPoints"));
        Assert.True(Shows($"Highscore: {points:n0}") && Shows("Earned 1/30 Skill Points"));
    }

    [Fact]
    public void AGrabHeldOverASecondCompletesAChallenge()
    {
        string prefs = NewPrefs();
        Host host = Ride(prefs: prefs);
        // The ride up the ramp gives air time. Alpha9 held for over two seconds is the Nose Press
        // grab, which passes the first target of 1 second.
        host.Do("hold UpArrow 2.2", "down Alpha9", "wait 2.15");
        Assert.True(Shows("Nose Press"));
        host.Do("up Alpha9", "wait 0.5");
        Assert.True(ShowsPart("Challenge Completed!\r\nHold a grab for 1 seconds\r\n+1000 points!"));
        // The level is saved as a float, and the next target becomes 1.3 seconds.
        Assert.Equal(1f, PlayerPrefs.GetFloat("Chal1"));
        host.Do("press Escape", "click Quit", "click Yes", "wait 0.5", "click More..", "click Challenges");
        Assert.True(Shows("Hold a grab for 1.3 seconds"));
    }

    // Up the ramp into a vert air: four quick tricks, then a held Stalefish with a half spin, over 1,200 points.
    static void BigLine(Host host) => host.Do("hold UpArrow 2.2", "wait 1.1", "down Alpha8", "wait 0.08", "up Alpha8", "down Alpha5", "wait 0.08", "up Alpha5",
        "down Alpha6", "wait 0.08", "up Alpha6", "down Alpha3", "wait 0.08", "up Alpha3", "down Alpha7", "down RightArrow", "wait 0.6", "up RightArrow", "up Alpha7", "wait 2");

    [Fact]
    public void ALandingWithNoPointsCompletesNoComboChallenge()
    {
        string prefs = NewPrefs();
        Host host = Ride(prefs: prefs);
        // The big line clears the first combo target, raising ChallengeBoard[2] to 1.
        BigLine(host);
        Assert.True(int.Parse((string)Field(Carrier, "PointsEarnedText")) > 1200);
        Assert.Equal(1, Carrier.ChallengeBoard[2]);
        // A plain jump lands with no points and must leave the level where it is.
        host.Do("hold UpArrow 1", "press Space", "wait 1.5");
        Assert.Equal(1, Carrier.ChallengeBoard[2]);
        // A second ride on the same file starts from the saved level, and the same line takes it
        // to 2.
        host = Ride(prefs: prefs);
        BigLine(host);
        Assert.Equal(2, Carrier.ChallengeBoard[2]);
        Assert.True(ShowsPart("Land a combo of 1200 points"));
    }

    [Fact]
    public void AHeldCopingSlideScoresAndCompletesTheSlideChallenge()
    {
        Host host = Ride();
        // This is the SlantIntoTheCoping approach with a slightly shorter turn back.
        host.Do("hold RightArrow 0.15", "hold UpArrow 2.2", "hold LeftArrow 0.5", "hold UpArrow 0.45", "down DownArrow", "wait 0.1", "up DownArrow");
        // Keeping the needle centred holds the slide, and its points keep climbing, by over 300 in
        // five seconds.
        KeepBalance(host, 0.5f);
        Assert.Equal("Slide1", RiderModel.GetComponent<Animator>().CurrentState);
        Assert.True(Shows("Slide"));
        int points = int.Parse(Rider.PointsLabel.GetComponent<GUIText>().text);
        KeepBalance(host, 5);
        Assert.True(int.Parse(Rider.PointsLabel.GetComponent<GUIText>().text) > points + 300);
        // Jumping off ends the slide, and five seconds of it completes challenge 3 at level 1.
        host.Do("press Space", "wait 2");
        Assert.True(ShowsPart("Challenge Completed!\r\nSlide for 5 seconds"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("Chal3"));
    }

    [Fact]
    public void FreeRunShowsEachLinesPoints()
    {
        Host host = Ride(2);
        Assert.True(Shows("Free Run Mode"));
        Jump(host);
        host.Do("down Alpha1", "wait 0.2", "up Alpha1", "wait 1.2");
        string first = (string)Field(Carrier, "PointsEarnedText");
        Assert.True(int.Parse(first) >= 100);
        // The line's points are also drawn as a label of their own.
        Assert.True(Shows(first));
    }
}

public class SkateAndPauseTests
{
    /// <summary>
    /// Jumps with Alpha2 held through the landing, so each call is one fall. The waits leave time
    /// for the ragdoll and the respawn.
    /// </summary>
    static void Fall(Host host) => host.Do("hold UpArrow 0.5", "down Alpha2", "press Space", "wait 0.9", "up Alpha2", "wait 1.6");

    [Fact]
    public void SkateModeAsksForEachSpotsTrickAndFallsCostLetters()
    {
        // Mode 1 spawns the rider at Spot1 and asks for that spot's trick first.
        Host host = Ride(1);
        Transform spot = GameObject.Find("Spot1").transform;
        Assert.True(Vector3.Distance(spot.position, Rider.transform.position) < 0.5f);
        Assert.True(Shows("Trick To Do: \r\nIndy"));
        host.Do("hold UpArrow 1", "down Space", "wait 0.5", "up Space", "down Alpha1", "wait 0.3", "up Alpha1", "wait 1.5");
        Assert.True(Shows("Trick Landed!") && Shows("Next Trick:\r\nMelon") && Shows("Trick 2/5"));
        // The rider stays switched off while the result shows, until Next is clicked.
        Assert.False(Rider.enabled);
        host.Do("click Next", "wait 1");
        Assert.True(Rider.enabled && Shows("Trick To Do: \r\nMelon"));
        // Five falls spell out all five letters, which loses the game. The one landed trick
        // becomes the map's S-K-A-T-E score of 1.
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
        // Pausing sets timeScale to 0 and stops the drive sound.
        host.Do("hold UpArrow 1", "press Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shows("Menu") && Item("Set RP").Enabled);
        Assert.False(Get<SoundScript>("Sounds").DriveSource.isPlaying);
        host.Do("click Show Trick List");
        Assert.True(Shows("TrickListText"));
        // Yes moves SpawnPos to where the rider stands and resumes the game.
        host.Do("click Back", "click Set RP");
        Assert.True(Shows("Are you sure you want to set the Respawn position to here?"));
        host.Do("click Yes");
        Vector3 rp = GameObject.Find("SpawnPos").transform.position;
        Assert.Equal(Rider.transform.position, rp);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Get<SoundScript>("Sounds").DriveSource.isPlaying);
        host.Do("hold UpArrow 1", "press Escape", "click Go to RP", "click Yes");
        Assert.Equal(rp, Rider.transform.position);
        // Set RP is off while the rider is in the air, a fifth of a second after jumping.
        host.Do("wait 0.6", "press Space", "wait 0.2", "press Escape");
        Assert.False(Item("Set RP").Enabled);
        host.Do("click Resume");
        Assert.Equal(1f, Time.timeScale);
        // No keeps the game paused, while Yes shows an interstitial ad and goes back to scene 0.
        string output = host.Do("press Escape", "click Quit", "click No", "click Quit", "click Yes", "wait 0.2");
        Assert.Contains("[ad] interstitial shown", output);
        Assert.Contains("[scene 0 loaded]", output);
    }
}

public class CopingSoundAndTouchTests
{
    /// <summary>
    /// Looked up on each use, since each ride loads a new scene.
    /// </summary>
    static SoundScript Sound => Get<SoundScript>("Sounds");

    [Fact]
    public void RidingIntoTheCopingStartsAVertAir()
    {
        Host host = Ride();
        // Straight up the ramp, the rider leaves it near the coping, rises over 3 units above it
        // and then lands without a fall.
        host.Do("hold UpArrow 2.2", "wait 1.5");
        Transform coping = GameObject.Find("Coping").transform;
        Assert.False(Rider.Grounded);
        Assert.True(Rider.transform.position.y > coping.position.y + 3);
        Assert.True(Mathf.Abs(Rider.transform.position.z - coping.position.z) < 1.5f);
        host.Do("wait 1");
        Assert.False(GameObject.Find("RagDollPfb(Clone)"));
    }

    [Fact]
    public void BrakingIntoTheCopingAtASlantSlidesAlongItToItsEnd()
    {
        Host host = Ride();
        SlantIntoTheCoping(host);
        Transform coping = GameObject.Find("Coping").transform;
        Assert.Equal(coping, Field(Rider, "Sliding"));
        Assert.True(GameObject.Find("BalanceMeter") && Sound.SlideSource.isPlaying);
        // Sliding along the coping to the left faces the rider down −x, a yaw of 270.
        Assert.Equal(270f, Rider.transform.eulerAngles.y, 1);
        KeepBalance(host, 1.2f);
        Assert.Equal(coping, Field(Rider, "Sliding"));
        // At the coping's end the slide stops by itself past x = −5.5, and the rider lands
        // upright.
        KeepBalance(host, 1.5f);
        Assert.Null(Field(Rider, "Sliding"));
        Assert.True(Rider.transform.position.x < -5.5f);
        host.Do("wait 1");
        Assert.True(Rider.Grounded && !RagDoll);
    }

    [Fact]
    public void TheCopingTakesASlantOnEitherMapAndNoHeadOnBrake()
    {
        Host host = Ride();
        // A yaw of 4 degrees is close to head-on, and braking there starts no slide.
        Rider.transform.rotation = Quaternion.Euler(0, 4, 0);
        host.Do("hold UpArrow 2.95", "down DownArrow", "wait 0.3", "up DownArrow");
        Assert.Null(Field(Rider, "Sliding"));
        host = Start();
        // The second map, picked on the start screen, also takes a slant onto its coping, with its
        // own approach timings.
        host.Do("clickat 690 288", "click Play Map", "wait 1", "hold RightArrow 0.3", "hold UpArrow 1.9", "hold RightArrow 0.9", "hold UpArrow 0.79", "down DownArrow", "wait 0.1", "up DownArrow");
        Assert.Equal(GameObject.Find("Coping").transform, Field(Rider, "Sliding"));
        KeepBalance(host, 1.2f);
        Assert.NotNull(Field(Rider, "Sliding"));
    }

    [Fact]
    public void TippingTowardTheRampDropsInAndTheRiderRidesOn()
    {
        Host host = Ride();
        host.Do("hold RightArrow 0.15", "hold UpArrow 2.2", "hold LeftArrow 0.4", "hold UpArrow 0.5", "down DownArrow", "wait 0.1", "up DownArrow");
        // Tipping right drops the rider back into the ramp.
        host.Do("hold RightArrow 1.6");
        Assert.StartsWith("DropDown", RiderModel.GetComponent<Animator>().CurrentState);
        host.Do("wait 1");
        Assert.Equal(0, Field(Rider, "LockForMove"));
        Assert.True(Rider.Grounded && !RagDoll);
        Assert.True(Rider.transform.position.z < GameObject.Find("Coping").transform.position.z - 1);
        float heading = Rider.transform.eulerAngles.y;
        host.Do("hold LeftArrow 0.3");
        // LerpAngle with t = 1 returns the heading plus the shortest signed turn, so a change from
        // 350 to 10 degrees counts as 20, not −340.
        Assert.True(Mathf.Abs(Mathf.LerpAngle(heading, Rider.transform.eulerAngles.y, 1) - heading) > 15);
    }

    [Fact]
    public void TippingTowardTheDeckThrowsTheRiderOffTheCoping()
    {
        Host host = Ride();
        SlantIntoTheCoping(host);
        host.Do("hold LeftArrow 1.5");
        Assert.Null(Field(Rider, "Sliding"));
        Assert.True(RagDoll);
    }

    [Fact]
    public void SoundsFollowJumpsLandingsSpeedAndPause()
    {
        Host host = Ride();
        host.Do("hold UpArrow 1");
        // Drive volume is speed over 18, the top speed, so at speed 9 it is 0.5.
        Assert.Equal(Rider.Speed / 18f, Sound.DriveSource.volume, 2);
        string output = host.Do("press Space", "wait 1");
        Assert.Contains("[sound] jump", output);
        Assert.Contains("[sound] land", output);
        host.Do("press Escape");
        Assert.False(Sound.DriveSource.isPlaying);
        host.Do("press Escape");
        Assert.True(Sound.DriveSource.isPlaying);
        // With Mute stored, the map sets the global AudioListener volume to 0.
        Start(saved: ("Mute", 1)).Do("click Play Map", "wait 1");
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void TouchButtonsDriveTurnJumpAndTrick()
    {
        // Without a PC the rider is driven by touches and tilt, and the asserts show which touch
        // speeds up, brakes, jumps or starts a trick.
        Host host = Ride(onPC: false);
        host.Do("touch 1150 280 1");
        float speed = Rider.Speed;
        Assert.True(speed > 4);
        Assert.True(Shows("SelectText"));
        host.Do("tilt 0.3", "touch 1150 280 0.5");
        Assert.True(Rider.transform.eulerAngles.y > 10 && Rider.transform.eulerAngles.y < 90);
        host.Do("tilt 0", "touch 1150 420 1");
        Assert.True(Rider.Speed < 1);
        string output = host.Do("touch 1150 280 0.5 200 500 0.5");
        Assert.Contains("[sound] jump", output);
        host.Do("touch 1010 340 0.3 150 400 0.3");
        Assert.True(Shows(Rider.TrickNames[6]));
        host.Do("touch 1010 200 0.1");
        Assert.True(ShowsPart("Flip "));
    }

    [Fact]
    public void ButtonSteeringTurnsWithTheTurnButtons()
    {
        Host host = Start(onPC: false);
        // Buttons steering is chosen in the menu first, so the map shows the Left and Right turn
        // buttons.
        host.Do("click More..", "click Options", "click GUI Options", "click Buttons", "click Save And Exit", "press Escape", "press Escape", "click Play Map", "wait 1");
        ScreenItem left = Item("LeftText");
        // Holding Left while touching elsewhere turns the rider left, past 270 degrees.
        host.Do($"touch 1000 200 0.6 {left.Rect.x + 10} {left.Rect.y + 10} 0.6");
        Assert.True(Rider.transform.eulerAngles.y > 270);
    }
}

public class CalledFromOutsideTests
{
    [Fact]
    public void ARailSlideRunsAndFallingOffItThrowsTheRider()
    {
        Host host = Ride();
        host.Do("hold UpArrow 1", "press Space", "wait 0.1");
        GameObject rail = new GameObject("Rail");
        // The rail is a new box collider just below and ahead of the rider in the air.
        rail.transform.position = Rider.transform.position + new Vector3(0.3f, -0.5f, 2);
        rail.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 10);
        Rider.Slide(rail.transform, 0.3f, false);
        host.Do("wait 0.3");
        Assert.Equal(rail.transform, Field(Rider, "Sliding"));
        Assert.True(Get<SoundScript>("Sounds").SlideSource.isPlaying && GameObject.Find("BalanceMeter"));
        // FallOffSlide ends the slide with a throw, leaving a ragdoll and no slide target.
        Rider.FallOffSlide(1);
        host.Do("wait 0.1");
        Assert.True(RagDoll);
        Assert.Null(Field(Rider, "Sliding"));
    }

    [Fact]
    public void ATransitionLiftsTheRiderWithItsLabel()
    {
        Host host = Ride();
        host.Do("hold UpArrow 1");
        // StartTranny on the Slope makes the body kinematic and pitches the rider up. The
        // transition ends by itself within 0.6 seconds.
        Rider.StartTranny(GameObject.Find("Slope").transform);
        host.Do("wait 0.3");
        Assert.True(Shows("Transition"));
        Assert.True(Rider.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Rider.transform.eulerAngles.x > 30);
        host.Do("wait 0.3");
        Assert.Null(Rider.Trannying);
        Assert.False(Rider.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void InitializeThisResetsTheRun()
    {
        Host host = Ride();
        host.Do("hold UpArrow 1", "down Alpha2", "press Space", "wait 0.9", "up Alpha2");
        Assert.True(RagDoll);
        // InitializeThis resets the clock to 180 seconds, moves the camera to SpawnPos and clears
        // the ragdoll. With 178.5 seconds left after the later waits, the clock shows 02:58.
        Carrier.TimeLeft = 20;
        Carrier.InitializeThis();
        Assert.Equal(GameObject.Find("SpawnPos").transform.position, Camera.main.transform.position);
        Assert.Equal(180f, Carrier.TimeLeft);
        host.Do("wait 0.1");
        Assert.False(RagDoll);
        host.Do("wait 1.5");
        Assert.True(Shows("02:58"));
    }
}
