/*
 * Scripted xUnit checks drive the game through the Play helpers. Start opens the menu with chosen
 * saved prefs and culture, and Ride starts a run. Host.Do feeds key presses, clicks and waits,
 * while Shows, Item and Field read back screen text, GUI items and private fields. Prefs written
 * by one start are seen by the next start that is given the same prefs.
 */
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static Play;

public class MenuRuleTests
{
    [Fact]
    public void SkillPointsFollowTheAccumulatedPointThresholds()
    {
        // 13999 is one short of the first threshold, so no point is earned and 14,000 is shown as
        // the target.
        Start(saved: ("AccPoints", 13999));
        Assert.True(Shows("Earned 0/30 Skill Points") && Shows("14,000"));
        Start(saved: ("AccPoints", 14000));
        Assert.True(Shows("Earned 1/30 Skill Points") && Shows("14,000") && Shows("36,000"));
        // 5,000,000 is past every threshold, so the count stops at 30 and all of them are unused.
        Start(saved: ("AccPoints", 5000000));
        Assert.True(Shows("Earned 30/30 Skill Points") && Shows("30 Unused"));
        // With no AccPoints saved, the total is rebuilt from the per-map high scores: 20000 + 500
        // = 20500, which passes 14000 for one point and is written back.
        Start(saved: new (string, object)[] { ("HighScoreMap1", 20000), ("HighScoreMap2", 500) });
        Assert.True(Shows("Earned 1/30 Skill Points"));
        Assert.Equal(20500, PlayerPrefs.GetInt("AccPoints"));
    }

    [Fact]
    public void TheSavedGuiLayoutIsReadBack()
    {
        // Builds 14 x,y pairs joined by '-': JumpCircle at 0.1,0.2 and the other thirteen at
        // 0.5,0.5.
        string layout = "0.1,0.2-" + string.Join("-", Enumerable.Repeat("0.5,0.5", 13));
        Host host = Start(saved: new (string, object)[] { ("GUIPositions", layout), ("GUIColor", 2) });
        host.Do("click More..", "click Options", "click GUI Options");
        // The fractions scale to pixels: x 0.1 gives 128 and x 0.5 gives Forward's 640.
        Assert.Equal(new Rect(128, 144, 384, 384).ToString(), Item("JumpCircle").Rect.ToString());
        Assert.Equal(640f, Item("Forward").Rect.x);
        // A saved GUIColor of 2 tints the items red.
        Assert.Equal(Color.red.ToString(), Item("Points Earned").Color.ToString());

        // With only two pairs, JumpCircle is still placed, and Forward stays at x 0 instead of
        // taking a position.
        host = Start(saved: ("GUIPositions", "0.1,0.2-0.3,0.3"));
        host.Do("click More..", "click Options", "click GUI Options");
        Assert.Equal(128f, Item("JumpCircle").Rect.x);
        Assert.Equal(0f, Item("Forward").Rect.x);

        // Where the decimal point is a comma, the layout written at the first start reads back.
        string prefs = NewPrefs();
        // The first start writes the default layout into these prefs and the second start reads
        // it, both with a comma as the decimal separator.
        Start(prefs, culture: new CultureInfo("de-DE"));
        host = Start(prefs, culture: new CultureInfo("de-DE"));
        host.Do("click More..", "click Options", "click GUI Options");
        Assert.Equal(new Rect(25.6f, 324, 384, 384).ToString(), Item("JumpCircle").Rect.ToString());
    }

    [Fact]
    public void SavedColourStringsAreReadBack()
    {
        // The colour strings use Color.ToString's format, and the skin colour goes to both skin
        // materials.
        Start(saved: new (string, object)[] { ("BoardCol", "RGBA(0.250, 0.500, 0.750, 1.000)"), ("SkinCol", "RGBA(0.100, 0.200, 0.300, 0.500)") });
        Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 1).ToString(), Menu.BoardMat.color.ToString());
        Assert.Equal("RGBA(0.100, 0.200, 0.300, 0.500)", Menu.SkinMats[0].color.ToString());
        Assert.Equal("RGBA(0.100, 0.200, 0.300, 0.500)", Menu.SkinMats[1].color.ToString());
        // The dots in the saved string must still parse under a culture whose decimal separator is
        // a comma.
        Start(culture: new CultureInfo("de-DE"), saved: ("BoardCol", "RGBA(0.250, 0.500, 0.750, 1.000)"));
        Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 1).ToString(), Menu.BoardMat.color.ToString());
    }
}

public class RideRuleTests
{
    [Fact]
    public void LandingIsCleanOnlyNearForwardsOrFakie()
    {
        Host host = Ride();
        host.Do("wait 0.5");
        // 20 degrees is near forwards: the model snaps to 0 and the yaw moves to the body, so the
        // heading is kept.
        Rider.Model.localEulerAngles = new Vector3(0, 20, 0);
        Rider.Land();
        Assert.Equal(Vector3.zero, Rider.Model.localEulerAngles);
        Assert.Equal(20f, Rider.transform.eulerAngles.y, 1);
        // 165 degrees is near 180, so the rider lands fakie and does not fall.
        Rider.Model.localEulerAngles = new Vector3(0, 165, 0);
        Rider.Land();
        Assert.Equal(180f, Rider.Model.localEulerAngles.y, 1);
        Assert.True((bool)Field(Rider, "RunningFakie"));
        host.Do("wait 0.1");
        Assert.False(RagDoll);
        // 90 degrees is sideways, which is neither forwards nor fakie, so the rider ragdolls.
        Rider.Model.localEulerAngles = new Vector3(0, 90, 0);
        Rider.Land();
        host.Do("wait 0.1");
        Assert.True(RagDoll);
    }

    [Fact]
    public void AnUnfinishedSaltoIsAFall()
    {
        Host host = Ride();
        // Y is held for 0.8 s and released while still in the air, so the salto ends unfinished.
        host.Do("hold UpArrow 1", "press Space", "down Y", "wait 0.8", "up Y");
        Assert.True(RagDoll);
    }

    [Fact]
    public void SpinsPayEachHalfTurnRoundedToTheNearest()
    {
        Host host = Ride();
        Jump(host);
        host.Do("wait 0.1");
        // 260/180 is about 1.44 and rounds to one half turn, paying 100. 270/180 is exactly 1.5,
        // rounds up to two and pays 200.
        foreach ((float flipped, string label) in new[] { (260f, "180 "), (270f, "360 ") })
        {
            // Each case starts from cleared per-jump totals.
            SetField(Rider, "FlippedThisJump", flipped);
            SetField(Rider, "FlippedTmp", 0f);
            SetField(Rider, "TrickPointsThisFly", 0);
            // Calling this three times still leaves a single payment, so repeats within a jump add
            // nothing.
            for (int i = 0; i < 3; i++) Rider.FlipHorAndFlipVer();
            Assert.Equal(label == "180 " ? 100 : 200, (int)Field(Rider, "TrickPointsThisFly"));
            Assert.Equal(label, ((Transform)Field(Rider, "CurrentPtsPrefab")).GetComponent<GUIText>().text);
        }
    }

    [Fact]
    public void TrickNamesJoinInALineWithSpinAndFlipPrefixes()
    {
        Host host = Ride();
        Jump(host);
        host.Do("down Alpha1", "wait 0.1", "up Alpha1", "down Alpha2", "wait 0.1", "up Alpha2", "down Alpha2", "wait 0.1", "up Alpha2");
        Assert.True(Shows("Indy to Melon"));
        // A flip during the line adds the "Flip" prefix to the whole name.
        host.Do("down Y", "wait 0.05", "up Y");
        Assert.True(Shows("Flip Indy to Melon"));
        Assert.Equal("Trick Line: 1x", Field(Rider, "TricksInLineText"));
    }

    [Fact]
    public void FiveDifferentTricksGiveTheVarietyBonus()
    {
        Host host = Ride();
        Jump(host);
        // Four different tricks are not yet enough for the bonus.
        foreach (string key in new[] { "Alpha1", "Alpha2", "Alpha3", "Alpha4" })
            host.Do("down " + key, "wait 0.08", "up " + key);
        int before = (int)Field(Rider, "TrickPointsThisFly");
        Assert.False(Shows("Variety!"));
        host.Do("down Alpha5", "wait 0.08", "up Alpha5");
        Assert.True(Shows("Variety!"));
        // The fifth distinct trick adds at least 150 + 200 on top of the earlier total.
        Assert.True((int)Field(Rider, "TrickPointsThisFly") >= before + 150 + 200);
    }

    [Fact]
    public void ChallengesPassTheirTierAndMoveUpOneTierAtATime()
    {
        Host host = Ride();
        // The first try falls short and leaves tier 0. The second try passes it and moves up
        // exactly one tier.
        Carrier.StartCoroutine(Carrier.ChallengeTry(0, 0, 631, 0, 0));
        Assert.Equal(0, Carrier.ChallengeBoard[0]);
        Carrier.StartCoroutine(Carrier.ChallengeTry(0, 4.9f, 632, 0, 2000));
        Assert.Equal(1, Carrier.ChallengeBoard[0]);
        // After each 1.6 s wait, the board and the saved Chal2 value show the progress made so
        // far.
        host.Do("wait 1.6");
        Assert.Equal(1, Carrier.ChallengeBoard[2]);
        Assert.True(ShowsPart("Land a combo of 800 points"));
        host.Do("wait 1.6");
        Assert.Equal(0, Carrier.ChallengeBoard[3]);
        Assert.Equal(1f, PlayerPrefs.GetFloat("Chal2"));
        // A challenge already at tier 5 does not change on a further try.
        Carrier.ChallengeBoard[1] = 5;
        Carrier.StartCoroutine(Carrier.ChallengeTry(0, 0, 0, 100, 0));
        Assert.Equal(5, Carrier.ChallengeBoard[1]);
    }

    [Fact]
    public void TheRunsEndCountsASkillPointOnlyPastItsThreshold()
    {
        // 13000 + 999 is one short of 14000. 13000 + 1000 reaches it.
        foreach ((int points, string text) in new[] { (999, "Get another 1 accumulated points to earn a new skill point!"), (1000, "You earned a new skill point!") })
        {
            Host host = Ride(saved: ("AccPoints", 13000));
            Carrier.AddPoints(points, 1);
            // A nearly spent clock ends the run within the following wait.
            Carrier.TimeLeft = 0.05f;
            host.Do("wait 0.2", "click Continue");
            Assert.True(Shows(text));
        }
        Host maxed = Ride(saved: ("AccPoints", 5000000));
        Carrier.TimeLeft = 0.05f;
        maxed.Do("wait 0.2", "click Continue");
        Assert.True(Shows("You have already earned all the skill points."));
    }

    [Fact]
    public void SkateModeCountsOnlyTheAskedTrick()
    {
        Host host = Ride(1);
        // Skate mode asks for Indy, so Melon alone is not counted.
        Carrier.TrickNameReleased("Melon");
        Carrier.AddPoints(100, 1);
        host.Do("wait 1");
        Assert.True(Shows("Trick To Do: \r\nIndy"));
        // A line that ends in Melon is not counted, even though it contains Indy.
        Carrier.TrickNameReleased("Indy");
        Carrier.TrickNameReleased("Melon");
        Carrier.AddPoints(100, 1);
        host.Do("wait 1");
        Assert.False(Shows("Trick Landed!"));
        Carrier.TrickNameReleased("Indy");
        Carrier.AddPoints(100, 1);
        host.Do("wait 1");
        Assert.True(Shows("Trick Landed!"));
    }

    [Fact]
    public void TheClockShowsMinutesAndSecondsAndTurnsRedAtTheEnd()
    {
        Host host = Ride();
        // 125.5 s shows as 02:05, with the fraction dropped.
        Carrier.TimeLeft = 125.5f;
        host.Do("wait 0.1");
        Assert.True(Shows("02:05"));
        // Under ten seconds the clock turns red.
        Carrier.TimeLeft = 9.5f;
        host.Do("wait 0.1");
        Assert.Equal(Color.red.ToString(), Item("00:09").Color.ToString());
        Jump(host);
        // When time runs out while a trick key is held, Continue waits until the trick is released
        // and the run settles.
        host.Do("down Alpha1", "wait 0.2");
        Carrier.TimeLeft = 0.01f;
        host.Do("wait 0.1");
        Assert.True(Shows("0:00") && !Shows("Continue"));
        host.Do("up Alpha1", "wait 1.5");
        Assert.True(Shows("Continue"));
    }
}
