/*
 * Walks the start screen and the pages under More.. with typed clicks, key presses and waits. It
 * then checks the labels on screen, the menu camera's components and the PlayerPrefs the menu
 * writes. Restarts on the same prefs file check that accepted choices persist, while Cancel and
 * Escape must leave saved values as they were.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void StartScreenBrowsesMapsAndModesWithTheirScores()
    {
        Host host = Start(saved: new (string, object)[] { ("HighScoreMap1", 12345), ("HighScoreMap2", 678), ("SkateScoreMap2", 7) });
        Assert.True(Shows("Ver: 1.15") && Shows("Play Map") && Shows("More..") && Shows("Timed Run"));
        // Start sets the invariant culture, so 12345 is drawn with a comma as 12,345.
        Assert.True(Shows("Highscore: 12,345") && Shows("Map1"));
        host.Do("clickat 690 288");
        Assert.True(Shows("Highscore: 678") && Shows("Map2"));
        Assert.False(Engine.Screen.Last(i => i.Text == ">" && i.Rect.x > 600).Enabled);
        // Each click here steps the mode: Timed Run, then S-K-A-T-E showing SkateScoreMap2 as 7 of
        // 20, then Free Run, which shows no score.
        host.Do("clickat 580 600");
        Assert.True(Shows("S-K-A-T-E 7/20") && Shows("S-K-A-T-E"));
        host.Do("clickat 580 600");
        Assert.True(Shows("Free Run") && !ShowsPart("Highscore") && !ShowsPart("/20"));
        host.Do("clickat 380 620");
        Assert.True(ShowsPart("no clock") && Shows("Okay"));
        host.Do("click Okay");
        Assert.False(Shows("Okay"));
    }
}

public class MenuJobTests
{
    /// <summary>
    /// Turns a screen point inside the private ColorPanelRect into a pixel of the picker texture.
    /// The y axis is flipped because GUI rows count down while texture rows count up. For a 200×200
    /// panel at (100, 100) over a 100×100 texture, the point (200, 150) gives px = 100 × 0.5 = 50
    /// and py = (200 − 50) × 0.5 = 75.
    /// </summary>
    static Color Picked(int x, int y)
    {
        MenuScript menu = Menu;
        Rect panel = (Rect)Field(menu, "ColorPanelRect");
        int px = (int)((x - panel.x) * (menu.colorPicker.width / panel.width));
        int py = (int)((panel.height - (y - panel.y)) * (menu.colorPicker.height / panel.height));
        return menu.colorPicker.GetPixel(px, py);
    }

    [Fact]
    public void PlayMapShowsTheLoadingScreenAndSpawnsTheRiderOnTheMap()
    {
        Host host = Start();
        host.Do("clickat 690 288", "click Play Map");
        Assert.True(Shows("Loading... Get ready!") && ShowsPart("Tip: "));
        // LastPlayedMap counts maps from 0, so the second map stores 1.
        Assert.Equal(1, PlayerPrefs.GetInt("LastPlayedMap"));
        host.Do("wait 0.5");
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Carrier);
        Assert.NotNull(Rider);
        // The timed clock starts from 180 seconds, so after half a second it reads 02:59.
        Assert.True(Shows("02:59"));
    }

    [Fact]
    public void ClothingAndSkinChangesItemsAndColoursAndAcceptKeepsThem()
    {
        string prefs = NewPrefs();
        Host host = Start(prefs);
        host.Do("click More..", "click Clothing And Skin", "click Skin3");
        // Skin3 takes SkinColors[2], so skins count from 1 on screen and from 0 in the array.
        Assert.Equal(Menu.SkinColors[2].ToString(), Menu.SkinMats[1].color.ToString());
        host.Do("clickat 480 266");
        Transform model = Menu.AllCustomizations[0].Custom[0].root;
        Assert.True(model.Find("Hat2").gameObject.activeSelf);
        Assert.False(model.Find("Hat1").gameObject.activeSelf);
        host.Do("clickat 612 353");
        Assert.True(Shows("Pick Color"));
        host.Do("clickat 300 200");
        Assert.Equal(Picked(300, 200).ToString(), Menu.CustomMats[1].color.ToString());
        // The first Accept closes the picker and the second closes the clothing page, which writes
        // CustomSetup and ShirtCol. CustomSetup holds a digit per item, and a hat digit of 1
        // stands for Hat2.
        host.Do("click Accept", "click Accept");
        Assert.Equal("100", PlayerPrefs.GetString("CustomSetup"));
        Assert.Equal(Picked(300, 200).ToString(), PlayerPrefs.GetString("ShirtCol"));

        host.Do("click Clothing And Skin", "clickat 480 266", "click Cancel");
        Assert.True(model.Find("Hat2").gameObject.activeSelf);
        Assert.False(model.Find("Hat3").gameObject.activeSelf);

        // A fresh start on the same file must rebuild the hat, the shirt colour and both skin
        // materials from prefs.
        Start(prefs);
        model = Menu.AllCustomizations[0].Custom[0].root;
        Assert.True(model.Find("Hat2").gameObject.activeSelf);
        Assert.Equal(Picked(300, 200).ToString(), Menu.CustomMats[1].color.ToString());
        Assert.Equal(Menu.SkinColors[2].ToString(), Menu.SkinMats[0].color.ToString());
    }

    [Fact]
    public void SnowboardColoursAndDesignAreSavedOrRestored()
    {
        Host host = Start();
        host.Do("click More..", "click Snowboard Colors", "click Snowboard Color", "click Accept");
        Assert.Equal(Color.white.ToString(), PlayerPrefs.GetString("BoardCol"));
        host.Do("click Snowboard Color", "clickat 100 500", "click Accept");
        string saved = Picked(100, 500).ToString();
        Assert.Equal(saved, PlayerPrefs.GetString("BoardCol"));
        Assert.NotEqual("", PlayerPrefs.GetString("BindingStrapMat"));
        // The board colour changes live while picking, and Escape must restore the last accepted
        // colour.
        host.Do("click Snowboard Color", "clickat 400 200");
        Assert.NotEqual(saved, Menu.BoardMat.color.ToString());
        host.Do("press Escape");
        Assert.Equal(saved, Menu.BoardMat.color.ToString());

        Transform model = Menu.AllCustomizations[0].Custom[0].root;
        Vector3 pose = model.position;
        // > steps to Design2, which is saved as Design 1. Cancel and Escape then both keep
        // Design2, and none of this moves the model.
        host.Do("click Snowboard Design", "click >");
        Assert.Equal("Design2", Menu.DesignMat.mainTexture.name);
        host.Do("click Accept");
        Assert.Equal(1, PlayerPrefs.GetInt("Design"));
        Assert.Equal(pose, model.position);
        host.Do("click Snowboard Design", "click >", "click Cancel");
        Assert.Equal("Design2", Menu.DesignMat.mainTexture.name);
        host.Do("click Snowboard Design", "click <", "press Escape");
        Assert.Equal("Design2", Menu.DesignMat.mainTexture.name);
        Assert.Equal(pose, model.position);
    }

    [Fact]
    public void SkillPointsAreSpentWithinTheEarnedPoints()
    {
        // 40000 accumulated points count as 2 earned skill points, shown both on the start screen
        // and on the More.. button.
        Host host = Start(saved: ("AccPoints", 40000));
        Assert.True(Shows("Earned 2/30 Skill Points"));
        host.Do("click More..");
        Assert.True(Shows("Skill Points (2)"));
        host.Do("click Skill Points (2)");
        Assert.False(Item("-").Enabled);
        host.Do("click +", "click +");
        Assert.True(Shows("Free Skill Points: 0") && Shows("Jump 2/5"));
        // Once both free points are spent, every + is disabled. Jump is skill 0 and saves to
        // Skills0.
        Assert.True(Engine.Screen.Where(i => i.Text == "+").All(i => !i.Enabled));
        host.Do("click Accept");
        Assert.Equal(2, PlayerPrefs.GetInt("Skills0"));
        host.Do("click Skill Points", "click -", "press Escape", "click Skill Points");
        Assert.True(Shows("Jump 2/5"));
    }

    [Fact]
    public void ChallengesScreenShowsEachNextTarget()
    {
        // Challenge levels are stored as floats, and the completed count is their sum: 2 + 5 = 7
        // out of 20.
        Host host = Start(saved: new (string, object)[] { ("Chal0", 2f), ("Chal3", 5f) });
        host.Do("click More..", "click Challenges");
        Assert.True(Shows("Challenges Completed 7/20"));
        // Each challenge shows its next target, with the unset ones showing their first.
        Assert.True(Shows("Land a 1080 degree spin") && Shows("Hold a grab for 1 seconds") && Shows("Land a combo of 800 points") && Shows("Challenge Completed"));
    }

    [Fact]
    public void OptionsSetSoundCameraViewAndThirdPersonCamera()
    {
        Host host = Start();
        host.Do("click More..", "click Options", "click Disabled");
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
        Assert.Equal(0f, Menu.GetComponent<AudioSource>().volume);
        host.Do("click Enabled", "click Camera Options", "click First Person");
        Assert.Equal(1, PlayerPrefs.GetInt("IsCamFirstPerson"));
        Assert.False(Item("Third Person Camera Options").Enabled);
        // While its sliders are open, the menu camera's SmoothFollow previews the third-person
        // view at the default distance of 3.5.
        host.Do("click Third Person", "clickat 359 370");
        Assert.Equal(4, Engine.Screen.Count(i => i.Kind == "Slider"));
        Assert.Equal(3.5f, Menu.GetComponent<SmoothFollow>().distance);
        Assert.True(Menu.GetComponent<SmoothFollow>().enabled);
        // The second slider is the camera distance, and dragging its handle to the right end gives
        // about 5.
        ScreenItem distance = Engine.Screen.Where(i => i.Kind == "Slider").ElementAt(1);
        float y = distance.Rect.y + 10;
        host.Do($"drag {distance.Rect.x + 5} {y} {distance.Rect.x + distance.Rect.width - 1} {y}");
        Assert.Equal(5f, Menu.GetComponent<SmoothFollow>().distance, 1);
        host.Do("press Escape");
        Assert.Equal(3.5f, PlayerPrefs.GetFloat("CamDistance"));
        // Accept writes the dragged distance and turns the preview SmoothFollow off, whereas the
        // earlier Escape kept 3.5.
        host.Do("click Third Person Camera Options", $"drag {distance.Rect.x + 5} {y} {distance.Rect.x + distance.Rect.width - 1} {y}", "click Accept");
        Assert.Equal(5f, PlayerPrefs.GetFloat("CamDistance"), 1);
        Assert.False(Menu.GetComponent<SmoothFollow>().enabled);
        host.Do("click Third Person Camera Options", "click Reset To Default");
        Assert.Equal(3.5f, PlayerPrefs.GetFloat("CamDistance"));
        Assert.Equal(1.2f, PlayerPrefs.GetFloat("CamHeight"));
    }

    [Fact]
    public void GuiOptionsMoveElementsAndTheMapUsesTheSavedLayout()
    {
        string prefs = NewPrefs();
        Host host = Start(prefs);
        host.Do("click More..", "click Options", "click GUI Options", "click Move GUI Objects");
        Assert.True(Shows("Drag GUI elements to move them"));
        ScreenItem jump = Item("JumpCircle");
        // A drag moves the element by the pointer's offset, here 400 to the right.
        host.Do($"drag {jump.Rect.x + 20} {jump.Rect.y + 20} {jump.Rect.x + 420} {jump.Rect.y - 80}");
        Assert.Equal(jump.Rect.x + 400, Item("JumpCircle").Rect.x, 1);
        // Dragging far past the edge stops at 70% of the 1280-wide screen, x = 896.
        host.Do($"drag {jump.Rect.x + 420} {jump.Rect.y} 3000 {jump.Rect.y}");
        Assert.Equal(1280 * 0.7f, Item("JumpCircle").Rect.x, 1);
        host.Do("click GUI Options", "click In Air");
        Assert.True(Shows("AirPreview") && Shows("FlipForward"));
        // > picks GUI colour 1, and Save And Exit writes it together with the layout as 14
        // dash-separated fields.
        host.Do("click >", "click Save And Exit");
        Assert.Equal(1, PlayerPrefs.GetInt("GUIColor"));
        string saved = PlayerPrefs.GetString("GUIPositions");
        Assert.Equal(14, saved.Split('-').Length);
        host.Do("press Escape", "press Escape", "click Play Map", "wait 1");
        // In the map the jump label takes the saved x, and GUI colour 1 makes the rider's GUI
        // black.
        Assert.Equal(1280 * 0.7f, Item("JumpCircle1Text").Rect.x, 1);
        Assert.Equal("RGBA(0.000, 0.000, 0.000, 1.000)", Rider.GUIColor.ToString());

        // Buttons sets ControlWith to 1 and replaces the saved layout, and the move screen then
        // shows the Left and Right turn buttons.
        host = Start(prefs);
        host.Do("click More..", "click Options", "click GUI Options", "click Buttons");
        Assert.Equal(1, PlayerPrefs.GetInt("ControlWith"));
        Assert.NotEqual(saved, PlayerPrefs.GetString("GUIPositions"));
        host.Do("click Move GUI Objects");
        Assert.True(Shows("Left") && Shows("Right"));
    }

    [Fact]
    public void TrickListOpensAndCloses()
    {
        Host host = Start();
        host.Do("click More..", "click Trick List");
        Assert.True(Shows("TrickListText"));
        host.Do("click Back");
        Assert.False(Shows("TrickListText"));
        host.Do("click Trick List", "press Escape");
        Assert.False(Shows("TrickListText"));
        Assert.True(Shows("Clothing And Skin"));
    }

    [Fact]
    public void EscapeOnTheStartScreenQuits()
    {
        Host host = Start();
        host.Do("clickat 690 288", "clickat 580 600");
        host.Do("click Play Map", "wait 1", "press Escape", "click Quit", "click Yes", "wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("LastPlayedMap"));
        // Escape on the start screen ends the program, and both last-played prefs read 0
        // afterwards.
        string output = host.Do("press Escape");
        Assert.Contains("[quit]", output);
        Assert.True(host.Done);
        Assert.Equal(0, PlayerPrefs.GetInt("LastPlayedMap"));
        Assert.Equal(0, PlayerPrefs.GetInt("LastPlayedMode"));
    }

    [Fact]
    public void AdsFollowTheMenu()
    {
        // The banner is requested and shown on the start screen, hidden on the More.. page and
        // shown again on Back. It is destroyed once a map is played.
        Host host = Start();
        AdScript ad = Get<AdScript>("AdPfb(Clone)");
        Assert.True(ad.BannerRequested && ad.BannerShown);
        host.Do("click More..");
        Assert.False(ad.BannerShown);
        host.Do("click Back");
        Assert.True(ad.BannerShown);
        string output = host.Do("click Play Map");
        Assert.Contains("[ad] banner destroyed", output);
        Assert.False(ad.BannerRequested);
    }
}
