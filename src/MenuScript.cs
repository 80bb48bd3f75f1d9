/*
 * Runs the game's main menu as one Unity component. Start restores saved settings from
 * PlayerPrefs. Update handles the back key, taps and drags. OnGUI draws whichever screen the
 * integer Showing selects, and its buttons move Showing from screen to screen. Edited choices such
 * as outfit pieces, material colors, board design, camera follow values, the on-screen control
 * layout, skill points and sound stay in fields until an Accept or Save button writes them, while
 * Escape or Cancel reloads the saved values. The screens share one model transform, its materials
 * and the camera, so leaving a screen restores whatever pose it changed. Playing a map first
 * copies the selections onto a carrier object that survives the scene load.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

[System.Serializable]
public class MenuScript : MonoBehaviour
{
    public Texture2D greytext;
    public Texture2D yellowtext;
    public Texture2D bluetext;
    public Texture2D FiveStars;
    public Texture2D CheckBoxYes;
    public Texture2D BackArrow;
    /// <summary>
    /// Points spent on each skill, read from the keys "Skills0" to "Skills5". The skill screen's
    /// buttons keep each value between 0 and 5.
    /// </summary>
    private int[] Skills = new int[6];
    public string[] SkillNames = new string[6];
    public GameObject MenuToMapPfb;
    public string[] AllTips = new string[6];
    private int RandomTip;
    /// <summary>
    /// Each slot holds alternative transforms in Custom. EnableDisable and ChangeItem keep exactly
    /// one of them active, the one Selected names for that slot.
    /// </summary>
    public tmpfornow[] AllCustomizations = new tmpfornow[5];
    /// <summary>
    /// Index of the chosen alternative for each customization slot. The loops only touch the first
    /// AllCustomizations.Length entries.
    /// </summary>
    private int[] Selected = new int[7];
    /// <summary>
    /// The root of the first alternative in the first slot, captured in Start. Several screens
    /// rotate or move it and then put it back.
    /// </summary>
    private Transform Model;
    /// <summary>
    /// Screen code used by Update and OnGUI: 0 start, 6 main, 1 clothing, 2 snowboard, 21-25 board
    /// colors and design, 30-39 clothing color pickers, 4 options, 45 camera view, 5 camera
    /// options, 7 skill points, 8 challenges, 105 control layout editor.
    /// </summary>
    private int Showing;
    /// <summary>
    /// Clothing materials as indexed by the save keys: 0 hat, 1 shirt, 2 pants, 3 shoes, 4 second
    /// shirt color, 5 second pants color, 6 gloves.
    /// </summary>
    public Material[] CustomMats = new Material[4];
    public Material DesignMat;
    public Texture2D[] DesignTextures = new Texture2D[10];
    /// <summary>
    /// Index into DesignTextures, stored under "Design". The arrows in the design screen keep it
    /// inside the array.
    /// </summary>
    private int CurDesign;
    public Texture2D[] MapTextures = new Texture2D[2];
    /// <summary>
    /// Index into MapTextures. ShownMap + 1 is both the scene build index and the suffix of the
    /// map's highscore key.
    /// </summary>
    private int ShownMap;
    /// <summary>
    /// Vector2.zero means no previous pointer sample. GetDelta then takes the current position as
    /// its base, so the first frame of a drag moves nothing.
    /// </summary>
    private Vector2 LastMousePos;
    private bool ShowQuit;
    /// <summary>
    /// When set, Accept in the clothing screen reverts instead of saving. It is cleared at the end
    /// of every pass through that screen.
    /// </summary>
    private bool DenyCostum;
    private string HighScoreText = "Highscore: ";
    [HideInInspector]
    public Transform Commercial;
    private bool ShowLoad;
    public Texture2D colorPicker;
    public Texture2D colorSelecter;
    public Texture2D BlackText;
    public Texture2D[] OtherGameTexts = new Texture2D[3];
    public Texture2D ThisGameText;
    /// <summary>
    /// Screen area of the color picker. Start resizes it to a square 65% of the screen height on a
    /// side.
    /// </summary>
    private Rect ColorPanelRect = new Rect(50, 50, 200, 200);
    public Material BoardMat;
    public Material BindingButtomMat;
    public Material BindingBackMat;
    public Material BindingStrapsMat;
    public Material[] SkinMats = new Material[2];
    public Color[] SkinColors = new Color[5];
    public Texture2D[] SkinTexts = new Texture2D[5];
    [System.NonSerialized]
    private static bool EnableAds = true;
    public string VerCode = "1.15";
    /// <summary>
    /// 0 selects tilt steering and 1 selects on-screen buttons. Layout entries 6 and 7 are visible
    /// only when it is 1.
    /// </summary>
    private int ControlWith;
    /// <summary>
    /// 1 means muted: the menu AudioSource volume is 0 instead of 0.9.
    /// </summary>
    private int Mute;
    private float CamTargetX;
    private float CamDistance;
    private float CamHeight;
    private float CamDamping;
    private Vector3 CamStartPos;
    private Vector3 CamStartRot;
    /// <summary>
    /// The model's "CamPos" child, which SmoothFollow targets while camera options are open.
    /// </summary>
    private Transform followobj;
    /// <summary>
    /// Lifetime score, stored under "AccPoints" and seeded from the map highscores when it reads as
    /// 0.
    /// </summary>
    private int AccumulatedPoints;
    private int SkillPointsEarned;
    private int FreeSkillPoints;
    /// <summary>
    /// Picks which of three panels the quit overlay draws, and which tap areas Update checks while
    /// it is open.
    /// </summary>
    private int WhatToShowOnQuit;
    /// <summary>
    /// Score where the current skill point level begins, used by the progress bar on the start
    /// screen.
    /// </summary>
    private int StartAcum;
    /// <summary>
    /// Score needed for the next skill point.
    /// </summary>
    private int EndAcum;
    private int DontShowOtherGames;
    private int DontShowRateMe;
    private int DontShowSnow;
    public Transform CircleTrans;
    /// <summary>
    /// Fixed pose the model takes in the board design screen so the underside of the board faces
    /// the camera.
    /// </summary>
    private static Vector3 ModelBtmPos = new Vector3(0, 0.866f, -5.417f);
    private static Vector3 ModelBtmEul = new Vector3(270, 180, 0);
    private Vector3 ModelStartPos;
    private Vector3 ModelStartEul;
    /// <summary>
    /// Stage reached in each of the four challenges. Stages 0-4 show that stage's target, and 5 or
    /// more counts as completed.
    /// </summary>
    private int[] ChallengeBoard = new int[4];
    /// <summary>
    /// The '#' in each text is replaced by the current stage's value from ChallengeVals.
    /// </summary>
    private static string[] ChallengeTexts = { "Land a # degree spin", "Hold a grab for # seconds", "Land a combo of # points", "Slide for # seconds" };
    /// <summary>
    /// One row per challenge and one column per stage. For example, stage 2 of the first row gives
    /// "Land a 1080 degree spin".
    /// </summary>
    private static float[][] ChallengeVals = { new float[] { 720, 900, 1080, 1260, 1440 },
                                                new float[] { 1.0f, 1.3f, 1.6f, 1.9f, 2.2f },
                                                new float[] { 800, 1200, 1600, 2000, 2400 },
                                                new float[] { 5, 10, 15, 20, 25 } };
    /// <summary>
    /// Sum of the four stages. At five stages each it reaches the 20 shown as the maximum.
    /// </summary>
    private int ChallengesCompleted;
    public string[] GameModeTitles = new string[3];
    /// <summary>
    /// 0 shows the map highscore, 1 shows the S-K-A-T-E score out of 20, and 2 shows no score text.
    /// </summary>
    private int CurrentGameMode;
    private bool ShowTrickList;
    public Texture2D TrickListText;
    private bool ShowGameModeExpl;
    public string[] GameModeText = new string[3];
    public Texture2D[] PlayGUITextures = new Texture2D[9];
    /// <summary>
    /// Top-left corners of the 14 play-screen elements, as fractions of screen width (x) and screen
    /// height (y).
    /// </summary>
    private Vector2[] PlayGUIPositions = new Vector2[14];
    /// <summary>
    /// Element sizes as fractions. Drawing and hit tests multiply both x and y by the screen width,
    /// except the label heights for entries 10-13, which use the screen height.
    /// </summary>
    private Vector2[] PlayGUISizes = new Vector2[14];
    /// <summary>
    /// After LoadDefaultGUI runs, this is the same array object as PlayGUIPositions, so drags
    /// change both.
    /// </summary>
    private Vector2[] PlayGUIStandardPos = new Vector2[14];
    /// <summary>
    /// Index + 1 of the element being dragged, so 0 means no drag is in progress.
    /// </summary>
    private int DragTexture;
    private Vector2 DragOffset;
    public Texture2D[] ForGUITextures = new Texture2D[2];
    /// <summary>
    /// Whether the layout editor shows the on-ground or the in-air set of elements.
    /// </summary>
    private bool GUIGrounded = true;
    /// <summary>
    /// Visibility of each of the 14 layout elements while on the ground. Start and the control
    /// buttons overwrite entries 6 and 7 from ControlWith.
    /// </summary>
    private bool[] ShownWhileGrounded = { true, false, false, false, true, true, false, false, false, true, true, true, true, true };
    private bool[] ShownWhileInAir = { true, true, true, true, false, false, false, false, false, true, true, true, true, true };
    private bool ShowGUIOptions = true;
    /// <summary>
    /// Colors for the in-play text. ActiveGUIColor indexes this array and is saved as "GUIColor".
    /// </summary>
    public Color[] GUIColors = new Color[10];
    private int ActiveGUIColor;
    /// <summary>
    /// Time.time at which the "Drag GUI elements" hint has fully faded, set 3 seconds ahead when
    /// move mode opens.
    /// </summary>
    private float ShowMoveLabelTime;
    /// <summary>
    /// 1 means first-person camera. Third-person camera options are disabled while it is set.
    /// </summary>
    private int IsCamFirstPerson;
    public GameObject AdPfb;

    /// <summary>
    /// Runs as a coroutine so the carrier object left by an earlier map can be destroyed one frame
    /// later, after everything else has been restored.
    /// </summary>
    public IEnumerator Start()
    {
        // Keeps the screen on while in the menu.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The camera's starting pose, so StopCamOptions can put the camera back after SmoothFollow
        // has moved it.
        CamStartPos = transform.position;
        CamStartRot = transform.eulerAngles;
        // Writes default camera values on first run, before any screen reads them.
        MakeSurCamSet();

        // The ad object is looked up by its clone name, so a copy kept alive from an earlier scene
        // is reused instead of a second one being created.
        GameObject ad = GameObject.Find("AdPfb(Clone)");
        if (!ad)
            Commercial = Instantiate(AdPfb, transform.position, transform.rotation).transform;
        else
            Commercial = ad.transform;
        // The ad object survives scene loads, and SpawnMenuToMap also hands it to the carrier
        // object.
        DontDestroyOnLoad(Commercial.gameObject);
        Commercial.gameObject.SendMessage("RequestSmartBanner");

        ShownMap = PlayerPrefs.GetInt("LastPlayedMap");
        CurrentGameMode = PlayerPrefs.GetInt("LastPlayedMode");
        // Square panel of side 0.65 × height. At 1920×1080 that is about 702 pixels, placed at
        // (96, 216).
        ColorPanelRect = new Rect(Screen.width * 0.05f, Screen.height * 0.2f, Screen.height * 0.65f, Screen.height * 0.65f);
        // Needs ShownMap and CurrentGameMode, which are read just above.
        LoadHighScoreText();


        Mute = PlayerPrefs.GetInt("Mute");
        if (Mute == 1)
            GetComponent<AudioSource>().volume = 0;
        else
            GetComponent<AudioSource>().volume = 0.9f;

        // The model and its starting pose are captured before LoadCustomization changes which
        // pieces are active. The design screen moves the model and then returns it to this pose.
        Model = AllCustomizations[0].Custom[0].root;
        ModelStartPos = Model.position;
        ModelStartEul = Model.eulerAngles;
        LoadCustomization();
        // LoadCustomization only fills Selected and the materials. EnableDisable then turns on the
        // saved piece in each slot.
        EnableDisable();
        LoadStats();


        // ControlWith must be read before LoadGUI, because LoadDefaultGUI picks its positions from
        // it when no layout is saved.
        ControlWith = PlayerPrefs.GetInt("ControlWith");
        IsCamFirstPerson = PlayerPrefs.GetInt("IsCamFirstPerson");
        bool tmpbool = false;
        if (ControlWith == 1)
            tmpbool = true;
        // Steering buttons (entries 6 and 7) are visible in both states only when button steering
        // is chosen.
        ShownWhileGrounded[6] = tmpbool;
        ShownWhileGrounded[7] = tmpbool;
        ShownWhileInAir[6] = tmpbool;
        ShownWhileInAir[7] = tmpbool;
        LoadGUI();


        // Stored as floats and truncated to whole stage numbers. Missing keys read as 0.
        ChallengeBoard[0] = (int)PlayerPrefs.GetFloat("Chal0");
        ChallengeBoard[1] = (int)PlayerPrefs.GetFloat("Chal1");
        ChallengeBoard[2] = (int)PlayerPrefs.GetFloat("Chal2");
        ChallengeBoard[3] = (int)PlayerPrefs.GetFloat("Chal3");
        ChallengesCompleted = ChallengeBoard[0] + ChallengeBoard[1] + ChallengeBoard[2] + ChallengeBoard[3];


        // Waits one frame before removing any leftover carrier object.
        yield return null;
        GameObject mtm = GameObject.Find("MenuToMapPfb(Clone)");
        if (mtm)
            Destroy(mtm);
    }
    /// <summary>
    /// Writes positions as "x,y-x,y-..." with invariant-culture numbers so that LoadGUI can split
    /// them back. For example, two elements at (0.02,0.45) and (0.75,0.4) become
    /// "0.02,0.45-0.75,0.4".
    /// </summary>
    public virtual void SaveGUI()
    {
        // save gui positions
        string savestr = null;
        for (int i = 0; i < PlayGUIPositions.Length; i++)
        {
            // A separator goes before every pair except the first, so the string has no leading
            // '-'.
            if (i != 0)
                savestr = savestr + "-";
            savestr = savestr + PlayGUIPositions[i].x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + PlayGUIPositions[i].y.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        PlayerPrefs.SetString("GUIPositions", savestr);
        PlayerPrefs.SetInt("GUIColor", ActiveGUIColor);
    }
    /// <summary>
    /// Always rebuilds the sizes, then restores the text color and positions. With nothing saved it
    /// writes the defaults so the key exists from then on.
    /// </summary>
    public virtual void LoadGUI()
    {
        LoadGUISizes();
        //loadcolor
        ActiveGUIColor = PlayerPrefs.GetInt("GUIColor", 0);
        //load gui positions
        string posstring = PlayerPrefs.GetString("GUIPositions");
        // An empty string means no layout was ever saved.
        if (posstring == string.Empty)
        {
            LoadDefaultGUI();
            SaveGUI();
            return;
        }

        // Parsed into a scratch array first. Only as many entries as the string contains are
        // copied over, so any elements past that keep their current positions.
        Vector2[] tmpgui = new Vector2[14];
        string[] valdivided = posstring.Split("-"[0]);
        for (int i = 0; i < valdivided.Length; i++)
        {
            string[] coordo = valdivided[i].Split(","[0]);
            tmpgui[i].x = float.Parse(coordo[0], System.Globalization.CultureInfo.InvariantCulture);
            tmpgui[i].y = float.Parse(coordo[1], System.Globalization.CultureInfo.InvariantCulture);
        }
        for (int i = 0; i < valdivided.Length; i++)
            PlayGUIPositions[i] = tmpgui[i];
    }
    /// <summary>
    /// Builds a fresh default position array and makes it the live one. The color index also resets
    /// to 0.
    /// </summary>
    public virtual void LoadDefaultGUI()
    {
        ActiveGUIColor = 0;
        PlayGUIStandardPos = new Vector2[] { new Vector2(0.02f, 0.45f), new Vector2(0.75f, 0.4f), new Vector2(0.75f, 0.2f), new Vector2(0.75f, 0.6f), new Vector2(0.85f, 0.3f), new Vector2(0.85f, 0.5f), new Vector2(0.65f, 0.6f), new Vector2(0.85f, 0.6f), new Vector2(0.91f, 0.02f), new Vector2(0, 0), new Vector2(0.4f, 0), new Vector2(0.35f, 0.62f), new Vector2(0.35f, 0.7f), new Vector2(0.35f, 0.78f) };
        // Button steering moves elements 1-5 to new default spots to make room for the steering
        // buttons.
        if (ControlWith == 1)
        {
            PlayGUIStandardPos[1] = new Vector2(0.75f, 0.6f);
            PlayGUIStandardPos[2] = new Vector2(0.75f, 0.43f);
            PlayGUIStandardPos[3] = new Vector2(0.75f, 0.77f);
            PlayGUIStandardPos[4] = new Vector2(0.75f, 0.43f);
            PlayGUIStandardPos[5] = new Vector2(0.75f, 0.77f);
        }
        // Shares the array rather than copying it. Because a new array is built on every call, a
        // later reset is not affected by drags made before it.
        PlayGUIPositions = PlayGUIStandardPos;
    }
    /// <summary>
    /// Fixed element sizes, rebuilt on each load. Entry 0 is the largest at 0.3 × 0.3 of the screen
    /// width.
    /// </summary>
    public virtual void LoadGUISizes()
    {
        PlayGUISizes = new Vector2[] { new Vector2(0.3f, 0.3f), new Vector2(0.1f, 0.1f), new Vector2(0.1f, 0.1f), new Vector2(0.1f, 0.1f), new Vector2(0.1f, 0.1f), new Vector2(0.1f, 0.1f), new Vector2(0.1f, 0.1f), new Vector2(0.1f, 0.1f), new Vector2(0.07f, 0.07f), new Vector2(0.3f, 0.22f), new Vector2(0.2f, 0.08f), new Vector2(0.25f, 0.08f), new Vector2(0.25f, 0.08f), new Vector2(0.25f, 0.08f) };
    }
    /// <summary>
    /// Derives the skill point level from the lifetime score and the free points from what is
    /// already spent. The threshold for level n is n·10000 + 4000·n², giving 14,000, 36,000, 66,000
    /// for levels 1 to 3.
    /// </summary>
    public virtual void LoadStats()
    {
        AccumulatedPoints = PlayerPrefs.GetInt("AccPoints");
        // A zero score is treated as never saved, so it is seeded from the sum of the map
        // highscores.
        if (AccumulatedPoints == 0)//means it is not saved yet
            CheckForHighScores();
        SkillPointsEarned = 0;
        int i = 0;
        // For example, with 40,000 points, levels 1 (14,000) and 2 (36,000) pass, level 3 (66,000)
        // fails, and the loop stops with i = 2 and 2 points earned.
        if (AccumulatedPoints > 0)
        {
            //calculate how far one is, and how many skillpoints it has won
            for (i = 0; i < 30; i++)
            {
                int tmpint = (i + 1) * 10000 + 4000 * (i + 1) * (i + 1);
                if (AccumulatedPoints >= tmpint)
                    SkillPointsEarned = i + 1;
                else
                    break;
            }
        }
        // i is the level the loop stopped at. For 40,000 points the bar runs from 36,000 to
        // 66,000. With 0 points the loop never runs, so it runs from 0 to 14,000. With all 30
        // levels passed, i is 30, giving 3,900,000 to 4,154,000.
        StartAcum = ((i) * 10000 + 4000 * (i) * (i));
        EndAcum = ((i + 1) * 10000 + 4000 * (i + 1) * (i + 1));

        // Free points are earned points minus the sum of saved skill levels.
        FreeSkillPoints = SkillPointsEarned;
        for (i = 0; i < Skills.Length; i++)
        {
            Skills[i] = PlayerPrefs.GetInt("Skills" + i);
            FreeSkillPoints -= Skills[i];
        }
    }
    /// <summary>
    /// Only the skill levels are written. The score and free points are always recomputed by
    /// LoadStats.
    /// </summary>
    public virtual void SaveStats()
    {
        for (int i = 0; i < Skills.Length; i++)
            PlayerPrefs.SetInt("Skills" + i, Skills[i]);
    }
    /// <summary>
    /// Adds the positive highscores of every map, from "HighScoreMap1" up to one key per map
    /// texture. The total is stored only when it is above zero, so a player with no scores stays at
    /// 0.
    /// </summary>
    public virtual void CheckForHighScores()
    {
        //load all map highscores and find sum
        int asum = 0;
        for (int i = 0; i < MapTextures.Length; i++)
        {
            int tmpint = PlayerPrefs.GetInt("HighScoreMap" + (i + 1));
            if (tmpint > 0)
                asum += tmpint;
        }
        if (asum > 0)
        {
            AccumulatedPoints = asum;
            PlayerPrefs.SetInt("AccPoints", AccumulatedPoints);
        }
    }
    /// <summary>
    /// Resets the last played map and mode so the next launch starts on the first map in the first
    /// mode.
    /// </summary>
    public virtual void QuitGame()
    {
        PlayerPrefs.SetInt("LastPlayedMap", 0);
        PlayerPrefs.SetInt("LastPlayedMode", 0);
        Application.Quit();
        return;
    }
    /// <summary>
    /// Handles the back key, taps and drags for the current screen. OnGUI handles the buttons.
    /// </summary>
    public virtual void Update()
    {
        // The main screen re-hides the banner on every frame it is shown.
        if (Showing == 6 && Commercial)
            Commercial.gameObject.SendMessage("HideBanner");


        // The back key undoes the current screen: it discards unsaved edits and goes to the parent
        // screen, or quits from the start screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Returns at once so that the checks below do not also run in the same frame.
            if (Showing == 2)
            {//from snow
                Showing = 6;
                return;
            }
            // Color pickers 21-24 put back the saved color for just the material they were
            // editing, then fall through. Showing is now 2, which none of the later branches
            // match.
            if (Showing == 21)
            {//from boardcol
                BoardMat.color = StringToColor(PlayerPrefs.GetString("BoardCol"));
                Showing = 2;
            }
            if (Showing == 22)
            {//from binding color
                BindingButtomMat.color = StringToColor(PlayerPrefs.GetString("BindingButtomMat"));
                Showing = 2;
            }
            if (Showing == 23)
            {//from binding color
                BindingBackMat.color = StringToColor(PlayerPrefs.GetString("BindingBackMat"));
                Showing = 2;
            }
            if (Showing == 24)
            {//from binding color
                BindingStrapsMat.color = StringToColor(PlayerPrefs.GetString("BindingStrapMat"));
                Showing = 2;
            }
            // Leaving the design screen restores the saved texture and the model's normal pose,
            // then reloads every saved customization.
            if (Showing == 25)
            {//from design
                CurDesign = PlayerPrefs.GetInt("Design");
                DesignMat.mainTexture = DesignTextures[CurDesign];
                Showing = 2;
                Model.position = ModelStartPos;
                Model.eulerAngles = ModelStartEul;
                LoadCustomization();
            }
            if (Showing == 6)
            {//from start
                // An open trick list closes first, and the next press leaves the screen.
                if (ShowTrickList)
                {
                    ShowTrickList = false;
                    return;
                }

                if (Commercial)
                    Commercial.gameObject.SendMessage("UnHideBanner");
                Showing = 0;
            }
            else if (Showing == 7)
            {//from skill points
                // Reloading the stats drops unspent skill changes, because only the Accept button
                // saves them.
                LoadStats(); //dont save before clicking "saving"
                Showing = 6;
            }
            else if (Showing == 8)
            {//from challenges
                Showing = 6;
                return;
            }
            else if (Showing == 105)
            {//from GUI
                // In move mode, the first press only brings back the options panel. The next press
                // saves the layout and goes back to options.
                if (!ShowGUIOptions)
                {
                    ShowGUIOptions = true;
                    return;
                }
                SaveGUI();
                Showing = 4;
                if (Commercial)
                    Commercial.gameObject.SendMessage("UnHideBanner");
                return;
            }
            else if (Showing >= 30 && Showing < 40)
                Showing = 1;
            else if (Showing == 4)//from options
                Showing = 6;
            else if (Showing == 45)//from campos
                Showing = 4;
            else if (Showing == 5)
            {//from camera options
                // Going back restores the camera without writing the edited follow values.
                StopCamOptions(false);
                Showing = 45;
            }
            else if (Showing == 0)//from menu start
            {
                // An open game mode explanation closes first. With nothing open, the back key
                // quits the game.
                if (ShowGameModeExpl)
                    ShowGameModeExpl = false;
                else
                    QuitGame();
            }
            else if (Showing == 1)
            {//from settings
            //dont save before clicking "saving"
                LoadCustomization();
                EnableDisable();
                Showing = 6;
                return;
            }
        }
        // On the press frame, layout editing in move mode picks the element under the pointer, and
        // the start screen and quit overlay check their tap areas.
        if (Input.GetMouseButtonDown(0))
        {//tap, so that LastPos is set right away
            if (Showing == 105 && !ShowGUIOptions)
            {
                // Input uses a bottom-left origin while the GUI rects use a top-left one, so y is
                // flipped before hit testing.
                Vector3 mousepos = Input.mousePosition;
                mousepos.y = Screen.height - mousepos.y;
                // The first visible element in array order that contains the pointer is picked.
                // Hidden elements for the current state cannot be dragged.
                for (int i = 0; i < PlayGUIPositions.Length; i++)
                {
                    if (new Rect(Screen.width * PlayGUIPositions[i].x, Screen.height * PlayGUIPositions[i].y, Screen.width * PlayGUISizes[i].x, Screen.width * PlayGUISizes[i].y).Contains(mousepos))
                    {
                        bool[] tmpb = ShownWhileGrounded;
                        if (!GUIGrounded)
                            tmpb = ShownWhileInAir;
                        if (tmpb[i])
                        {
                            DragTexture = i + 1;
                            LastMousePos = Input.mousePosition;
                            break;
                        }
                    }
                }
            }

            // This rect is in Input's bottom-left coordinates, so it covers the game mode title
            // near the bottom of the screen, as drawn in OnGUI.
            if (Showing == 0 && !ShowGameModeExpl)
            {
                if (new Rect(Screen.width * 0.18f, Screen.height * 0.11f, Screen.width * 0.23f, Screen.height * 0.13f).Contains(Input.mousePosition))
                    ShowGameModeExpl = true;
            }
            // Each quit overlay variant has one store page per panel, and its tap areas match the
            // panels OnGUI draws.
            if (ShowQuit)
            { //from quit
                if (WhatToShowOnQuit == 0)
                {
                    if (new Rect(Screen.width * 0.05f, Screen.height * 0.21f, Screen.width * 0.3f, Screen.height * 0.65f).Contains(Input.mousePosition))
                        Application.OpenURL("market://details?id=unity.melritia.bmx");
                    if (new Rect(Screen.width * 0.35f, Screen.height * 0.21f, Screen.width * 0.3f, Screen.height * 0.65f).Contains(Input.mousePosition))
                        Application.OpenURL("market://details?id=unity.melritia.scooter");
                    if (new Rect(Screen.width * 0.65f, Screen.height * 0.21f, Screen.width * 0.3f, Screen.height * 0.65f).Contains(Input.mousePosition))
                        Application.OpenURL("market://details?id=unity.melritia.skateboard");
                }
                if (WhatToShowOnQuit == 1)
                {
                    if (new Rect(Screen.width * 0.1f, Screen.height * 0.21f, Screen.width * 0.375f, Screen.height * 0.65f).Contains(Input.mousePosition))
                        Application.OpenURL("market://details?id=unity.melritia.mountain.scooter");
                    if (new Rect(Screen.width * 0.525f, Screen.height * 0.21f, Screen.width * 0.375f, Screen.height * 0.65f).Contains(Input.mousePosition))
                        Application.OpenURL("market://details?id=unity.melritia.mountain.ski");
                }
                if (WhatToShowOnQuit == 2)
                    if (new Rect(Screen.width * 0.05f, Screen.height * 0.21f, Screen.width * 0.9f, Screen.height * 0.65f).Contains(Input.mousePosition))
                        Application.OpenURL("market://details?id=unity.melritia.mountain.snowboard");
            }

        }
        // The design screen keeps the model in a fixed pose, so drag rotation is skipped there.
        if (Showing == 25) return; //no design update for snowboard design

        if (Input.GetMouseButton(0))
        {
            if (Showing == 105 && !ShowGUIOptions)
            {
                // Moves the held element by the pointer delta and clamps it inside the screen.
                // Height is measured in width units, so the bottom limit is 1 − size.y ·
                // width/height. At 1600×900 an element of size.y 0.1 can go no lower than y =
                // 0.822.
                if (DragTexture > 0)
                {
                    Vector2 delta = GetDeltaPercent();
                    float tmpx = PlayGUIPositions[DragTexture - 1].x + delta.x;
                    if (tmpx >= 0) ; else tmpx = 0;
                    if (tmpx + PlayGUISizes[DragTexture - 1].x <= 1) ; else tmpx = 1 - PlayGUISizes[DragTexture - 1].x;
                    PlayGUIPositions[DragTexture - 1].x = tmpx;
                    // Screen y grows downward in the GUI, while the delta comes from Input's
                    // upward y, so the delta is subtracted.
                    float tmpy = PlayGUIPositions[DragTexture - 1].y - delta.y;
                    if (tmpy >= 0) ; else tmpy = 0;
                    float ratio = Screen.width;
                    if (tmpy + PlayGUISizes[DragTexture - 1].y * (ratio / Screen.height) <= 1) ; else tmpy = 1 - PlayGUISizes[DragTexture - 1].y * (ratio / Screen.height);
                    PlayGUIPositions[DragTexture - 1].y = tmpy;
                }
            }
            else if (new Rect(Screen.width * 0.5f, Screen.height * 0.1f, Screen.width * 0.5f, Screen.height * 0.75f).Contains(Input.mousePosition))
                Model.Rotate(Vector3.up * Time.deltaTime * GetDelta().x * -30);
            else
                LastMousePos = Vector2.zero;

        }
        // Releasing ends any layout drag and clears the delta base for the next touch.
        if (Input.GetMouseButtonUp(0))
        {
            DragTexture = 0;
            LastMousePos = Vector2.zero;
        }

    }
    /// <summary>
    /// Converts the pixel delta into screen fractions to match how PlayGUIPositions is stored.
    /// </summary>
    public virtual Vector2 GetDeltaPercent()//only used for editing GUI borders
    {
        Vector2 ToReturn = new Vector2();
        Vector2 tmpvec = GetDelta();
        ToReturn.x = tmpvec.x / Screen.width;
        ToReturn.y = tmpvec.y / Screen.height;
        return ToReturn;
    }
    /// <summary>
    /// Returns the pointer movement since the previous call and stores the current position. When
    /// no base is stored it uses the current position, so the result is zero. A pointer resting
    /// exactly at (0,0) is treated the same way.
    /// </summary>
    public virtual Vector2 GetDelta()
    {
        if (LastMousePos == Vector2.zero)
            LastMousePos = Input.mousePosition;
        Vector3 deltapos = (Input.mousePosition - (Vector3)LastMousePos);
        LastMousePos = Input.mousePosition;
        return deltapos;
    }
    /// <summary>
    /// Activates the saved piece in each slot without turning the others off.
    /// </summary>
    public virtual void EnableSaved()
    {
        for (int i = 0; i < AllCustomizations.Length; i++)
            AllCustomizations[i].Custom[Selected[i]].gameObject.SetActive(true);
    }
    /// <summary>
    /// Activates the selected piece in each slot and deactivates every other one.
    /// </summary>
    public virtual void EnableDisable()
    {
        for (int i = 0; i < AllCustomizations.Length; i++)
        {
            for (int j = 0; j < AllCustomizations[i].Custom.Length; j++)
                if (j == Selected[i])
                    AllCustomizations[i].Custom[j].gameObject.SetActive(true);
                else
                    AllCustomizations[i].Custom[j].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Reads the saved piece per slot, every saved material color and the board design into the
    /// fields and materials. Colors whose key is empty keep their current value.
    /// </summary>
    public virtual void LoadCustomization()
    {
        string ToSave = PlayerPrefs.GetString("CustomSetup");
        for (int i = 0; i < AllCustomizations.Length; i++)
        {
            // "CustomSetup" holds one digit per slot, so "02100" selects piece 2 in slot 1 and
            // piece 0 elsewhere. With nothing saved, every slot uses piece 0.
            if (ToSave == string.Empty)
                Selected[i] = 0;
            else
                Selected[i] = int.Parse(ToSave.Substring(i, 1));
            // A saved index too large for the slot's current pieces falls back to 0.
            if (Selected[i] >= AllCustomizations[i].Custom.Length)//added after patch
                Selected[i] = 0;
        }
        string tmpstr = PlayerPrefs.GetString("BoardCol");
        Color ToCheck;
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            BoardMat.color = ToCheck;
        }
        tmpstr = PlayerPrefs.GetString("BindingButtomMat");
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            BindingButtomMat.color = ToCheck;
        }
        tmpstr = PlayerPrefs.GetString("BindingBackMat");
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            BindingBackMat.color = ToCheck;
        }
        tmpstr = PlayerPrefs.GetString("BindingStrapMat");
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            BindingStrapsMat.color = ToCheck;
        }
        tmpstr = PlayerPrefs.GetString("HatCol");
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            CustomMats[0].color = ToCheck;
        }
        tmpstr = PlayerPrefs.GetString("ShirtCol");
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            CustomMats[1].color = ToCheck;
        }
        tmpstr = PlayerPrefs.GetString("PantsCol");
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            CustomMats[2].color = ToCheck;
        }
        tmpstr = PlayerPrefs.GetString("ShoeCol");
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            CustomMats[3].color = ToCheck;
        }
        tmpstr = PlayerPrefs.GetString("GloveCol");
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            CustomMats[6].color = ToCheck;
        }
        tmpstr = PlayerPrefs.GetString("ShirtCol2");
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            CustomMats[4].color = ToCheck;
        }
        tmpstr = PlayerPrefs.GetString("PantsCol2");
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            CustomMats[5].color = ToCheck;
        }
        // One saved skin color drives both skin materials.
        tmpstr = PlayerPrefs.GetString("SkinCol");
        if (tmpstr != string.Empty)
        {
            ToCheck = StringToColor(tmpstr);
            SkinMats[0].color = ToCheck;
            SkinMats[1].color = ToCheck;
        }
        CurDesign = PlayerPrefs.GetInt("Design");
        DesignMat.mainTexture = DesignTextures[CurDesign];
    }
    /// <summary>
    /// Saves every customization choice at once. Pieces become one digit per slot, and colors are
    /// stored as Color.ToString text, which StringToColor reads back.
    /// </summary>
    public virtual void SaveCustomization()
    {
        string ToSave = string.Empty;
        for (int i = 0; i < AllCustomizations.Length; i++)
            ToSave = ToSave + Selected[i].ToString();
        PlayerPrefs.SetString("CustomSetup", ToSave);
        PlayerPrefs.SetInt("Design", CurDesign);
        string ToSave2 = CustomMats[0].color.ToString();
        PlayerPrefs.SetString("HatCol", ToSave2);
        ToSave2 = CustomMats[1].color.ToString();
        PlayerPrefs.SetString("ShirtCol", ToSave2);
        ToSave2 = CustomMats[2].color.ToString();
        PlayerPrefs.SetString("PantsCol", ToSave2);
        ToSave2 = CustomMats[3].color.ToString();
        PlayerPrefs.SetString("ShoeCol", ToSave2);
        ToSave2 = CustomMats[6].color.ToString();
        PlayerPrefs.SetString("GloveCol", ToSave2);
        ToSave2 = CustomMats[4].color.ToString();
        PlayerPrefs.SetString("ShirtCol2", ToSave2);
        ToSave2 = CustomMats[5].color.ToString();
        PlayerPrefs.SetString("PantsCol2", ToSave2);
        ToSave2 = BoardMat.color.ToString();
        PlayerPrefs.SetString("BoardCol", ToSave2);
        ToSave2 = BindingButtomMat.color.ToString();
        PlayerPrefs.SetString("BindingButtomMat", ToSave2);
        ToSave2 = BindingBackMat.color.ToString();
        PlayerPrefs.SetString("BindingBackMat", ToSave2);
        ToSave2 = BindingStrapsMat.color.ToString();
        PlayerPrefs.SetString("BindingStrapMat", ToSave2);
        // Both skin materials are always set together, so the first one's color stands for both.
        ToSave2 = SkinMats[0].color.ToString();
        PlayerPrefs.SetString("SkinCol", ToSave2);
        return;
    }
    /// <summary>
    /// Hands the screen to CreateCostumMapScript and disables this component, which stops its
    /// Update and OnGUI. The model drops 50 units to get it out of view.
    /// </summary>
    public virtual void ChangeToCustom()
    {
        ((CreateCostumMapScript)GetComponent(typeof(CreateCostumMapScript))).enabled = true;
        ((MenuScript)GetComponent(typeof(MenuScript))).enabled = false;
        //move model out of view
        Vector3 ModelPos = Model.position;
        ModelPos.y -= 50;
        Model.position = ModelPos;
    }
    /// <summary>
    /// PlayerPrefs returns 0 for a missing float, so a zero distance means the camera values were
    /// never saved.
    /// </summary>
    public virtual void MakeSurCamSet()
    {
        CamDistance = PlayerPrefs.GetFloat("CamDistance");
        if (CamDistance == 0)
            SetCamDefault();
    }
    /// <summary>
    /// Writes the default follow values both to the fields and to PlayerPrefs.
    /// </summary>
    public virtual void SetCamDefault()
    {
        CamDistance = 3.5f;
        CamHeight = 1.2f;
        CamDamping = 3.0f;
        CamTargetX = 0;
        PlayerPrefs.SetFloat("CamDistance", CamDistance);
        PlayerPrefs.SetFloat("CamHeight", CamHeight);
        PlayerPrefs.SetFloat("CamDamping", CamDamping);
        PlayerPrefs.SetFloat("CamTargetX", CamTargetX);
    }
    /// <summary>
    /// Points the model forward and has SmoothFollow track its "CamPos" child with the saved
    /// values. One damping value drives both height and rotation damping.
    /// </summary>
    public virtual void StartCamOptions()
    {
        Model.eulerAngles = Vector3.zero;
        //load cam from prefs
        CamTargetX = PlayerPrefs.GetFloat("CamTargetX");
        CamDistance = PlayerPrefs.GetFloat("CamDistance");
        CamHeight = PlayerPrefs.GetFloat("CamHeight");
        CamDamping = PlayerPrefs.GetFloat("CamDamping");
        followobj = Model.Find("CamPos");
        ((SmoothFollow)GetComponent(typeof(SmoothFollow))).enabled = true;
        ((SmoothFollow)GetComponent(typeof(SmoothFollow))).target = followobj;
        ((SmoothFollow)GetComponent(typeof(SmoothFollow))).distance = CamDistance;
        ((SmoothFollow)GetComponent(typeof(SmoothFollow))).height = CamHeight;
        ((SmoothFollow)GetComponent(typeof(SmoothFollow))).heightDamping = CamDamping;
        ((SmoothFollow)GetComponent(typeof(SmoothFollow))).rotationDamping = CamDamping;
    }

    /// <summary>
    /// Hides the circle marker, optionally saves the follow values, and stops SmoothFollow. It then
    /// puts the camera back at its Start pose and turns the model to 180°.
    /// </summary>
    public virtual void StopCamOptions(bool save)
    {//save is false if going back
        CircleTrans.gameObject.SetActive(false);
        if (save)
        {//save pref
            PlayerPrefs.SetFloat("CamTargetX", CamTargetX);
            PlayerPrefs.SetFloat("CamDistance", CamDistance);
            PlayerPrefs.SetFloat("CamHeight", CamHeight);
            PlayerPrefs.SetFloat("CamDamping", CamDamping);
        }
        ((SmoothFollow)GetComponent(typeof(SmoothFollow))).enabled = false;
        transform.position = CamStartPos;
        transform.eulerAngles = CamStartRot;
        Model.eulerAngles = new Vector3(0, 180, 0);
    }
    /// <summary>
    /// Builds the green score text for the shown map and mode. In mode 0, "n0" adds group
    /// separators, so 12345 shows as "12,345" in an English culture.
    /// </summary>
    public virtual void LoadHighScoreText()
    {
        if (CurrentGameMode == 0)
            HighScoreText = "Highscore: " + PlayerPrefs.GetInt("HighScoreMap" + (ShownMap + 1)).ToString("n0");
        if (CurrentGameMode == 1)
            HighScoreText = "S-K-A-T-E " + PlayerPrefs.GetInt("SkateScoreMap" + (ShownMap + 1)) + "/20";
        if (CurrentGameMode == 2)
            HighScoreText = string.Empty;
    }
    /// <summary>
    /// Draws the screen selected by Showing. Font sizes follow the screen width, so 3% of a
    /// 1280-pixel-wide screen gives 38.
    /// </summary>
    public virtual void OnGUI()
    {
        GUI.skin.button.fontSize = (int)(Screen.width * 0.03f);
        GUI.skin.label.fontSize = (int)(Screen.width * 0.03f);
        GUI.skin.box.fontSize = (int)(Screen.width * 0.03f);


        GUI.skin.label.fontSize = (int)(Screen.width * 0.02f);
        if (Showing == 0)
            GUI.Label(new Rect(0, Screen.height * 0.77f, Screen.width * 0.15f, Screen.height * 0.1f), "Ver: " + VerCode);
        GUI.skin.label.fontSize = (int)(Screen.width * 0.03f);
        GUI.skin.horizontalSlider.fixedHeight = Screen.height * 0.05f;
        GUI.skin.horizontalSliderThumb.fixedHeight = Screen.height * 0.05f;
        // This changes the shared label style, so every later label that uses the skin is
        // centered, not only the ones passed labelstyle.
        var labelstyle = GUI.skin.GetStyle("Label");
        labelstyle.alignment = TextAnchor.UpperCenter;
        // While the quit overlay is up, the screen behind it draws with inactive controls. Further
        // down, GUI.enabled is only turned back on when ShowQuit is false.
        if (ShowQuit)
            GUI.enabled = false;

        // During a map load, only the loading text and the tip picked by "Play Map" are drawn.
        if (ShowLoad)
        {
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
            GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.4f, Screen.width * 0.3f, Screen.height * 0.2f), "Loading... Get ready!");
            GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.8f, Screen.width * 0.9f, Screen.height * 0.2f), "Tip: " + AllTips[RandomTip]);
        }
        else
        {
            // This block is a separate if, so a button here that sets Showing to 5 lets the camera
            // options draw in the same pass.
            if (Showing == 45)
            {//Camera View
                GUI.Box(new Rect(Screen.width * 0.05f, Screen.height * 0.22f, Screen.width * 0.46f, Screen.height * 0.42f), string.Empty);
                GUI.Label(new Rect(Screen.width * 0.07f, Screen.height * 0.25f, Screen.width * 0.4f, Screen.height * 0.1f), "Camera view");
                // Each camera button is disabled while it is the current choice. Third-person
                // options are disabled in first person.
                if (IsCamFirstPerson == 1) GUI.enabled = false;
                if (GUI.Button(new Rect(Screen.width * 0.07f, Screen.height * 0.35f, Screen.width * 0.21f, Screen.height * 0.1f), "First Person"))
                {
                    IsCamFirstPerson = 1;
                    PlayerPrefs.SetInt("IsCamFirstPerson", 1);
                }
                GUI.enabled = true;
                if (IsCamFirstPerson == 0) GUI.enabled = false;
                if (GUI.Button(new Rect(Screen.width * 0.28f, Screen.height * 0.35f, Screen.width * 0.21f, Screen.height * 0.1f), "Third Person"))
                {
                    IsCamFirstPerson = 0;
                    PlayerPrefs.SetInt("IsCamFirstPerson", 0);
                }
                GUI.enabled = true;
                if (IsCamFirstPerson == 1) GUI.enabled = false;
                if (GUI.Button(new Rect(Screen.width * 0.07f, Screen.height * 0.5f, Screen.width * 0.42f, Screen.height * 0.1f), "Third Person Camera Options"))
                {
                    GetComponent<AudioSource>().Play();
                    // The follow camera must be set up before Showing becomes 5, because that
                    // screen moves followobj every frame.
                    StartCamOptions();
                    Showing = 5;
                    CircleTrans.gameObject.SetActive(true);
                }
                GUI.enabled = true;
                if (GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.8f, Screen.width * 0.2f, Screen.height * 0.1f), "Back"))
                {
                    GetComponent<AudioSource>().Play();
                    Showing = 4;
                }
            }
            if (Showing == 5)
            {//Camera Options
                GUI.Box(new Rect(Screen.width * 0.07f, Screen.height * 0.1f, Screen.width * 0.36f, Screen.height * 0.2f), string.Empty);
                GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.12f, Screen.width * 0.3f, Screen.height * 0.1f), "Camera Offset");
                // Values within 0.1 of zero snap to 0, giving the offset slider a dead zone. For
                // example, 0.05 becomes 0.
                CamTargetX = GUI.HorizontalSlider(new Rect(Screen.width * 0.1f, Screen.height * 0.23f, Screen.width * 0.3f, Screen.height * 0.1f), CamTargetX, -1.0f, 1.0f);
                if (CamTargetX >= 0.1f
                    || CamTargetX <= -0.1f) ; else CamTargetX = 0;

                GUI.Box(new Rect(Screen.width * 0.07f, Screen.height * 0.32f, Screen.width * 0.36f, Screen.height * 0.2f), string.Empty);
                GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.34f, Screen.width * 0.3f, Screen.height * 0.1f), "Camera Distance");
                CamDistance = GUI.HorizontalSlider(new Rect(Screen.width * 0.1f, Screen.height * 0.45f, Screen.width * 0.3f, Screen.height * 0.1f), CamDistance, 1.5f, 5.0f);

                GUI.Box(new Rect(Screen.width * 0.07f, Screen.height * 0.54f, Screen.width * 0.36f, Screen.height * 0.2f), string.Empty);
                GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.56f, Screen.width * 0.3f, Screen.height * 0.1f), "Camera Height");
                CamHeight = GUI.HorizontalSlider(new Rect(Screen.width * 0.1f, Screen.height * 0.67f, Screen.width * 0.3f, Screen.height * 0.1f), CamHeight, 0.0f, 1.8f);

                GUI.Box(new Rect(Screen.width * 0.07f, Screen.height * 0.76f, Screen.width * 0.36f, Screen.height * 0.2f), string.Empty);
                GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.78f, Screen.width * 0.3f, Screen.height * 0.1f), "Camera Damping");
                CamDamping = GUI.HorizontalSlider(new Rect(Screen.width * 0.1f, Screen.height * 0.89f, Screen.width * 0.3f, Screen.height * 0.1f), CamDamping, 3.0f, 15.0f);

                // The follow target sits 0.588 above the model's origin, shifted sideways along
                // the model's right axis by the offset.
                Vector3 tmpos = Model.position;
                tmpos.y += 0.588f;
                tmpos += Model.right * CamTargetX;
                followobj.position = tmpos;
                ((SmoothFollow)GetComponent(typeof(SmoothFollow))).distance = CamDistance;
                ((SmoothFollow)GetComponent(typeof(SmoothFollow))).height = CamHeight;
                ((SmoothFollow)GetComponent(typeof(SmoothFollow))).heightDamping = CamDamping;
                ((SmoothFollow)GetComponent(typeof(SmoothFollow))).rotationDamping = CamDamping;

                GUI.Label(new Rect(Screen.width * 0.55f, Screen.height * 0.25f, Screen.width * 0.3f, Screen.height * 0.2f), "Drag your finger here to see the damping effect.");

                // Writes the defaults to PlayerPrefs and then reloads them, so resetting saves at
                // once.
                if (GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.8f, Screen.width * 0.2f, Screen.height * 0.1f), "Reset To Default"))
                {
                    GetComponent<AudioSource>().Play();
                    SetCamDefault();
                    StartCamOptions();
                }
                if (GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.8f, Screen.width * 0.2f, Screen.height * 0.1f), "Accept"))
                {
                    GetComponent<AudioSource>().Play();
                    StopCamOptions(true);
                    Showing = 45;
                }
            }
            else if (Showing == 4)
            {//Options
                if (GUI.Button(new Rect(Screen.width * 0.07f, Screen.height * 0.15f, Screen.width * 0.36f, Screen.height * 0.1f), "GUI Options"))
                {
                    GetComponent<AudioSource>().Play();
                    // The layout editor opens in the ground state and hides the banner, which Save
                    // And Exit shows again.
                    Showing = 105;
                    GUIGrounded = true;
                    if (Commercial)
                        Commercial.gameObject.SendMessage("HideBanner");
                }
                if (GUI.Button(new Rect(Screen.width * 0.07f, Screen.height * 0.3f, Screen.width * 0.36f, Screen.height * 0.1f), "Camera Options"))
                {
                    GetComponent<AudioSource>().Play();
                    Showing = 45;
                }
                GUI.Box(new Rect(Screen.width * 0.07f, Screen.height * 0.45f, Screen.width * 0.36f, Screen.height * 0.27f), string.Empty);
                GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.48f, Screen.width * 0.3f, Screen.height * 0.1f), "Sounds");
                // The button for the current sound state is disabled. Each choice is saved as soon
                // as it is pressed.
                if (Mute == 0) GUI.enabled = false;
                if (GUI.Button(new Rect(Screen.width * 0.1f, Screen.height * 0.58f, Screen.width * 0.15f, Screen.height * 0.1f), "Enabled"))
                {
                    GetComponent<AudioSource>().Play();
                    Mute = 0;
                    GetComponent<AudioSource>().volume = 0.9f;
                    PlayerPrefs.SetInt("Mute", 0);
                }
                GUI.enabled = true;
                if (Mute == 1) GUI.enabled = false;
                if (GUI.Button(new Rect(Screen.width * 0.25f, Screen.height * 0.58f, Screen.width * 0.15f, Screen.height * 0.1f), "Disabled"))
                {
                    GetComponent<AudioSource>().Play();
                    Mute = 1;
                    GetComponent<AudioSource>().volume = 0;
                    PlayerPrefs.SetInt("Mute", 1);
                }
                GUI.enabled = true;
                if (GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.8f, Screen.width * 0.2f, Screen.height * 0.1f), "Accept"))
                {
                    GetComponent<AudioSource>().Play();
                    Showing = 6;
                }
            }
            else
            {
                if (Showing == 0)
                {//START
                    // The explanation overlay returns early, so nothing else on the start screen
                    // draws while it is open.
                    if (ShowGameModeExpl)
                    {
                        GUI.Box(new Rect(Screen.width * 0.25f, Screen.height * 0.2f, Screen.width * 0.5f, Screen.height * 0.6f), string.Empty);
                        GUI.Box(new Rect(Screen.width * 0.3f, Screen.height * 0.2f, Screen.width * 0.4f, Screen.height * 0.1f), string.Empty);
                        GUI.Label(new Rect(Screen.width * 0.25f, Screen.height * 0.2f, Screen.width * 0.5f, Screen.height * 0.1f), GameModeTitles[CurrentGameMode]);
                        GUI.Label(new Rect(Screen.width * 0.25f, Screen.height * 0.35f, Screen.width * 0.5f, Screen.height * 0.4f), GameModeText[CurrentGameMode]);
                        if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.65f, Screen.width * 0.2f, Screen.height * 0.1f), "Okay"))
                            ShowGameModeExpl = false;
                        return;
                    }
                    if (FreeSkillPoints > 0)
                        GUI.Label(new Rect(Screen.width * 0.825f, Screen.height * 0.7f, Screen.width * 0.2f, Screen.height * 0.1f), FreeSkillPoints + " Unused");
                    // Fraction of the bar filled within the current level. For 40,000 points
                    // between 36,000 and 66,000 it is 4,000/30,000, about 13% of the 0.4-width
                    // bar. At 30 points the bar is drawn full.
                    float tmpwidth = Screen.width * 0.4f / (EndAcum - StartAcum) * (AccumulatedPoints - StartAcum);
                    if (SkillPointsEarned == 30)
                        tmpwidth = Screen.width * 0.4f;
                    GUI.DrawTexture(new Rect(Screen.width * 0.525f - Screen.height * 0.01f, Screen.height * 0.87f, Screen.width * 0.4f + Screen.height * 0.02f, Screen.height * 0.1f), BlackText);
                    GUI.DrawTexture(new Rect(Screen.width * 0.525f, Screen.height * 0.88f, Screen.width * 0.4f, Screen.height * 0.08f), greytext);
                    GUI.DrawTexture(new Rect(Screen.width * 0.525f, Screen.height * 0.88f, tmpwidth, Screen.height * 0.08f), yellowtext);
                    GUI.Label(new Rect(Screen.width * 0.625f, Screen.height * 0.7f, Screen.width * 0.2f, Screen.height * 0.2f), "Earned " + SkillPointsEarned + "/30 Skill Points");
                    GUI.Label(new Rect(Screen.width * 0.475f, Screen.height * 0.8f, Screen.width * 0.2f, Screen.height * 0.1f), StartAcum.ToString("n0"));
                    GUI.Label(new Rect(Screen.width * 0.775f, Screen.height * 0.8f, Screen.width * 0.2f, Screen.height * 0.1f), EndAcum.ToString("n0"));
                    GUI.Label(new Rect(Screen.width * 0.525f, Screen.height * 0.88f, Screen.width * 0.4f, Screen.height * 0.1f), AccumulatedPoints.ToString("n0"));

                    // Sized from the screen height so the frame keeps the map picture's
                    // proportions.
                    GUI.Box(new Rect(Screen.width * 0.3f - Screen.height * 0.32f, Screen.height * 0.16f, Screen.height * 0.64f, Screen.height * 0.47f), string.Empty);//made to fit the picture
                    GUI.DrawTexture(new Rect(Screen.width * 0.3f - Screen.height * 0.30f, Screen.height * 0.21f, Screen.height * 0.6f, Screen.height * 0.4f), MapTextures[ShownMap]);
                    if (ShownMap == 0)
                        GUI.enabled = false;
                    if (GUI.Button(new Rect(Screen.width * 0.01f, Screen.height * 0.35f, Screen.width * 0.1f, Screen.height * 0.1f), "<"))
                    {
                        GetComponent<AudioSource>().Play();
                        // The arrows are disabled at the ends, and the index check keeps ShownMap
                        // in range as well.
                        if (ShownMap > 0)
                        {
                            ShownMap--;
                            LoadHighScoreText();
                        }
                    }
                    if (ShowQuit); else
                        GUI.enabled = true;
                    if (ShownMap >= MapTextures.Length - 1)
                        GUI.enabled = false;
                    if (GUI.Button(new Rect(Screen.width * 0.49f, Screen.height * 0.35f, Screen.width * 0.1f, Screen.height * 0.1f), ">"))
                    {
                        GetComponent<AudioSource>().Play();
                        if (ShownMap < MapTextures.Length - 1)
                        {
                            ShownMap++;
                            LoadHighScoreText();
                        }
                    }
                    if (ShowQuit); else
                        GUI.enabled = true;
                    // Saves the map and mode so the next menu opens on them, then loads scene
                    // ShownMap + 1.
                    if (GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.89f, Screen.width * 0.3f, Screen.height * 0.09f), "Play Map"))
                    {
                        PlayerPrefs.SetInt("LastPlayedMap", ShownMap);
                        PlayerPrefs.SetInt("LastPlayedMode", CurrentGameMode);
                        GetComponent<AudioSource>().Play();
                        // The int overload of Random.Range excludes its maximum, so any tip index
                        // is valid.
                        RandomTip = UnityEngine.Random.Range(0, AllTips.Length);
                        LoadMap(ShownMap + 1);
                    }
                    if (ShowQuit); else
                        GUI.enabled = true;
                    Color tmpcol = GUI.color;
                    GUI.color = Color.green;
                    GUI.Label(new Rect(Screen.width * 0.13f, Screen.height * 0.15f, Screen.width * 0.35f, Screen.height * 0.1f), HighScoreText);
                    GUI.color = tmpcol;


                    if (GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.67f, Screen.width * 0.3f, Screen.height * 0.09f), "More.."))
                    {
                        GetComponent<AudioSource>().Play();
                        if (Commercial)
                            Commercial.gameObject.SendMessage("HideBanner");
                        Showing = 6;
                    }

                    // Mode arrows keep CurrentGameMode between 0 and the number of titles minus
                    // one.
                    if (CurrentGameMode <= 0)
                        GUI.enabled = false;
                    if (GUI.Button(new Rect(Screen.width * 0.12f, Screen.height * 0.78f, Screen.width * 0.05f, Screen.height * 0.09f), "<"))
                    {
                        CurrentGameMode--;
                        LoadHighScoreText();
                    }
                    GUI.enabled = true;

                    GUI.Label(new Rect(Screen.width * 0.16f, Screen.height * 0.79f, Screen.width * 0.27f, Screen.height * 0.15f), GameModeTitles[CurrentGameMode]);

                    if (CurrentGameMode >= GameModeTitles.Length - 1)
                        GUI.enabled = false;
                    if (GUI.Button(new Rect(Screen.width * 0.43f, Screen.height * 0.78f, Screen.width * 0.05f, Screen.height * 0.09f), ">"))
                    {
                        CurrentGameMode++;
                        LoadHighScoreText();
                    }
                    GUI.enabled = true;
                }
                if (Showing == 1)
                {//Settings
                    GUI.Box(new Rect(Screen.width * 0.025f, Screen.height * 0.15f, Screen.width * 0.57f, Screen.height * 0.8f), string.Empty);
                    float height = Screen.height * 0.32f;

                    GUI.Label(new Rect(Screen.width * 0.025f, Screen.height * 0.2f, Screen.width * 0.2f, Screen.height * 0.1f), "Skin Color");
                    float width = Screen.width * 0.25f;
                    // Each skin button puts its color on both skin materials at once. Nothing is
                    // saved until Accept.
                    for (int i = 0; i < SkinColors.Length; i++)
                    {
                        if (GUI.Button(new Rect(width, Screen.height * 0.2f, Screen.width * 0.05f, Screen.width * 0.05f), SkinTexts[i]))
                        {
                            GetComponent<AudioSource>().Play();
                            SkinMats[0].color = SkinColors[i];
                            SkinMats[1].color = SkinColors[i];
                        }
                        width += Screen.width * 0.051f;
                    }

                    // One row per slot, stacked 12% of the screen height apart.
                    for (int i = 0; i < AllCustomizations.Length; i++)
                    {//show selections
                        ShowCustomRow(height, i);
                        height += Screen.height * 0.12f;
                    }

                    GUI.Label(new Rect(Screen.width * 0.145f, height, Screen.width * 0.25f, Screen.height * 0.2f), "Shoe colors");
                    if (GUI.Button(new Rect(Screen.width * 0.45f, height, Screen.height * 0.1f, Screen.height * 0.1f), colorPicker))
                    {
                        GetComponent<AudioSource>().Play();
                        // Opens the color picker for material 3 (shoes). The glove button below
                        // opens the one for material 6.
                        Showing = 33;
                    }
                    height += Screen.height * 0.12f;
                    GUI.Label(new Rect(Screen.width * 0.145f, height, Screen.width * 0.25f, Screen.height * 0.2f), "Glove colors");
                    if (GUI.Button(new Rect(Screen.width * 0.45f, height, Screen.height * 0.1f, Screen.height * 0.1f), colorPicker))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 34;
                    }

                    // Cancel reloads the saved setup and reactivates the saved pieces, undoing
                    // piece and color changes.
                    if (GUI.Button(new Rect(Screen.width * 0.6f, Screen.height * 0.85f, Screen.width * 0.15f, Screen.height * 0.1f), "Cancel"))
                    {
                        GetComponent<AudioSource>().Play();
                        LoadCustomization();
                        EnableDisable();
                        Showing = 6;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.75f, Screen.height * 0.85f, Screen.width * 0.15f, Screen.height * 0.1f), "Accept"))
                    {
                        GetComponent<AudioSource>().Play();
                        if (DenyCostum)
                        {//nothing has been picked
                            LoadCustomization();
                            EnableDisable();
                        }
                        else
                        {
                            SaveCustomization();
                            Showing = 6;
                        }
                    }
                    DenyCostum = false;
                }
                if (Showing == 2)
                {//Snowboard
                    if (GUI.Button(new Rect(Screen.width * 0.2f, Screen.height * 0.2f, Screen.width * 0.3f, Screen.height * 0.1f), "Snowboard Color"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 21;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.2f, Screen.height * 0.35f, Screen.width * 0.3f, Screen.height * 0.1f), "Snowboard Design"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 25;
                        //move model down
                        Model.position = ModelBtmPos;
                        Model.eulerAngles = ModelBtmEul;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.2f, Screen.height * 0.5f, Screen.width * 0.3f, Screen.height * 0.1f), "Binding Block Color"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 22;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.2f, Screen.height * 0.65f, Screen.width * 0.3f, Screen.height * 0.1f), "Binding Heel Color"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 23;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.2f, Screen.height * 0.8f, Screen.width * 0.3f, Screen.height * 0.1f), "Binding Straps Color"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 24;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.85f, Screen.width * 0.2f, Screen.height * 0.1f), "Back"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 6;
                    }
                }
                if (Showing == 25)
                {//Board design
                    GUI.Box(new Rect(Screen.width * 0.025f, Screen.height * 0.2f, Screen.width * 0.53f, Screen.height * 0.2f), string.Empty);
                    GUI.Label(new Rect(Screen.width * 0.15f, Screen.height * 0.26f, Screen.width * 0.225f + Screen.height * 0.1f, Screen.height * 0.1f), "Board Design");
                    if (CurDesign == 0)
                        GUI.enabled = false;
                    if (GUI.Button(new Rect(Screen.width * 0.05f, Screen.height * 0.25f, Screen.width * 0.1f, Screen.height * 0.1f), "<"))
                    {
                        GetComponent<AudioSource>().Play();
                        CurDesign--;
                        DesignMat.mainTexture = DesignTextures[CurDesign];
                    }
                    GUI.enabled = true;
                    if (CurDesign >= DesignTextures.Length - 1)
                        GUI.enabled = false;
                    if (GUI.Button(new Rect(Screen.width * 0.375f + Screen.height * 0.1f, Screen.height * 0.25f, Screen.width * 0.1f, Screen.height * 0.1f), ">"))
                    {
                        GetComponent<AudioSource>().Play();
                        CurDesign++;
                        DesignMat.mainTexture = DesignTextures[CurDesign];
                    }
                    GUI.enabled = true;
                    // Accept saves only the design index. The board and binding colors were saved
                    // by their own pickers.
                    if (GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.85f, Screen.width * 0.2f, Screen.height * 0.1f), "Accept"))
                    {
                        GetComponent<AudioSource>().Play();
                        PlayerPrefs.SetInt("Design", CurDesign);
                        Showing = 2;
                        Model.position = ModelStartPos;
                        Model.eulerAngles = ModelStartEul;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.85f, Screen.width * 0.2f, Screen.height * 0.1f), "Cancel"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 2;
                        Model.position = ModelStartPos;
                        Model.eulerAngles = ModelStartEul;
                        // Cancel reloads the saved setup, which also puts back the saved design
                        // texture.
                        LoadCustomization();
                    }
                }
                if (Showing == 21 ||
                         Showing == 22 ||
                         Showing == 23 ||
                         Showing == 24 ||
                         Showing == 30 ||
                         Showing == 31 ||
                         Showing == 32 ||
                         Showing == 33 ||
                         Showing == 34 ||
                         Showing == 36 ||
                         Showing == 37)
                {//Board/Hat/Shirt/Pants/Shoe/Glove/ShirtArm/PantsArm
                    GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.1f, Screen.width * 0.4f, Screen.height * 0.1f), "Pick Color");
                    Vector2 mousepos = Vector2.zero;
                    // RepeatButton reports true on every event while it is held, so the color
                    // follows the finger during a drag.
                    if (GUI.RepeatButton(ColorPanelRect, string.Empty))
                    {//clicked in pic
                        mousepos = Event.current.mousePosition;
                        float xmouse = mousepos.x - ColorPanelRect.x;
                        float ymouse = mousepos.y - ColorPanelRect.y;
                        // Maps the touch into texture pixels. Texture rows count up from the
                        // bottom, so y is inverted. For example, in a 400-pixel panel with a
                        // 256-pixel texture, a touch 200 px right and 100 px down gives pixel
                        // (128, 192).
                        int wanted_x = (int)(xmouse * (colorPicker.width / (ColorPanelRect.width + 0)));
                        int wanted_y = (int)((ColorPanelRect.height - ymouse) * (colorPicker.height / (ColorPanelRect.height + 0)));
                        Color pixel = colorPicker.GetPixel(wanted_x, wanted_y);
                        if (Showing == 21)
                            BoardMat.color = pixel;
                        if (Showing == 22)
                            BindingButtomMat.color = pixel;
                        if (Showing == 23)
                            BindingBackMat.color = pixel;
                        if (Showing == 24)
                            BindingStrapsMat.color = pixel;
                        if (Showing == 30)
                            CustomMats[0].color = pixel;
                        if (Showing == 31)
                            CustomMats[1].color = pixel;
                        if (Showing == 32)
                            CustomMats[2].color = pixel;
                        if (Showing == 33)
                            CustomMats[3].color = pixel;
                        if (Showing == 34)
                            CustomMats[6].color = pixel;
                        if (Showing == 36)
                            CustomMats[4].color = pixel;
                        if (Showing == 37)
                            CustomMats[5].color = pixel;

                    }
                    GUI.DrawTexture(ColorPanelRect, colorPicker);
                    // The selector mark is drawn only when the panel reported a press in this
                    // pass.
                    if (mousepos != Vector2.zero)
                        GUI.DrawTexture(new Rect(mousepos.x - Screen.width * 0.02f, mousepos.y - Screen.width * 0.02f, Screen.width * 0.04f, Screen.width * 0.04f), colorSelecter);
                    if (GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.85f, Screen.width * 0.2f, Screen.height * 0.1f), "Accept"))
                    {
                        GetComponent<AudioSource>().Play();
                        // Board and binding pickers (below 30) save all four board and binding
                        // colors and return to the snowboard screen. Clothing pickers only return
                        // to the clothing screen, whose Accept saves them.
                        if (Showing < 30)
                        {//board/binds

                            Showing = 2;
                            string ToSave = BoardMat.color.ToString();
                            PlayerPrefs.SetString("BoardCol", ToSave);
                            ToSave = BindingBackMat.color.ToString();
                            PlayerPrefs.SetString("BindingBackMat", ToSave);
                            ToSave = BindingStrapsMat.color.ToString();
                            PlayerPrefs.SetString("BindingStrapMat", ToSave);
                            ToSave = BindingButtomMat.color.ToString();
                            PlayerPrefs.SetString("BindingButtomMat", ToSave);
                        }
                        else
                            Showing = 1;
                    }
                }
                if (Showing == 6)
                {//MAIN
                    // The trick list covers the main screen and returns early, so none of its
                    // buttons draw.
                    if (ShowTrickList)
                    {
                        GUI.DrawTexture(new Rect(Screen.width * 0.05f, Screen.height * 0.1f, Screen.width * 0.9f, Screen.width * 0.45f), TrickListText);
                        if (GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.85f, Screen.width * 0.2f, Screen.height * 0.1f), "Back"))
                            ShowTrickList = false;
                        return;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.12f, Screen.width * 0.3f, Screen.height * 0.1f), "Clothing And Skin"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 1;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.24f, Screen.width * 0.3f, Screen.height * 0.1f), "Snowboard Colors"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 2;
                    }
                    string tmptext = "Skill Points";
                    if (FreeSkillPoints > 0)
                        tmptext = tmptext + " (" + FreeSkillPoints + ")";
                    if (GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.36f, Screen.width * 0.3f, Screen.height * 0.1f), tmptext))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 7;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.53f, Screen.width * 0.3f, Screen.height * 0.1f), "Custom Maps"))
                    {
                        GetComponent<AudioSource>().Play();
                        ChangeToCustom();
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.55f, Screen.height * 0.12f, Screen.width * 0.3f, Screen.height * 0.1f), "Challenges"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 8;
                        // Returns so the later blocks in this pass do not act on the new screen.
                        return;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.7f, Screen.width * 0.3f, Screen.height * 0.1f), "Options"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 4;
                        // Rereads the steering choice in case it was changed outside this screen.
                        ControlWith = PlayerPrefs.GetInt("ControlWith");
                        return;
                    }

                    if (GUI.Button(new Rect(Screen.width * 0.55f, Screen.height * 0.24f, Screen.width * 0.3f, Screen.height * 0.1f), "Trick List"))
                    {
                        GetComponent<AudioSource>().Play();
                        ShowTrickList = true;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.6f, Screen.height * 0.85f, Screen.width * 0.3f, Screen.height * 0.1f), "Back"))
                    {
                        GetComponent<AudioSource>().Play();
                        if (Commercial)
                            Commercial.gameObject.SendMessage("UnHideBanner");
                        Showing = 0;
                    }
                }
                if (Showing == 105)
                {//GUI
                    // The background and visibility table depend on the ground or air toggle. Only
                    // the first 9 elements are textures, and 9-13 are drawn as sample text.
                    Texture2D tmptex = ForGUITextures[0];
                    bool[] tmpb = ShownWhileGrounded;
                    if (!GUIGrounded)
                    {
                        tmptex = ForGUITextures[1];
                        tmpb = ShownWhileInAir;
                    }
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tmptex);
                    for (int i = 0; i < 9; i++)
                        if (tmpb[i])
                            GUI.DrawTexture(new Rect(Screen.width * PlayGUIPositions[i].x, Screen.height * PlayGUIPositions[i].y, Screen.width * PlayGUISizes[i].x, Screen.width * PlayGUISizes[i].y), PlayGUITextures[i]);

                    // Font size, color and alignment are saved here and restored after the sample
                    // labels, so later screens draw with the usual skin.
                    int tmpsize = GUI.skin.label.fontSize;
                    GUI.skin.label.fontSize = (int)(Screen.width * 0.03f);
                    Color tmpcol = GUI.color;
                    GUI.color = GUIColors[ActiveGUIColor];
                    GUI.Label(new Rect(Screen.width * PlayGUIPositions[9].x, Screen.height * PlayGUIPositions[9].y, Screen.width * PlayGUISizes[9].x, Screen.width * PlayGUISizes[9].y), "Time/Next Trick:" + "\r\n" + "180 Nosegrab" + "\r\n" + "Boardslide" + "\r\n" + "360 Japan Air to Method");
                    GUI.Label(new Rect(Screen.width * PlayGUIPositions[10].x, Screen.height * PlayGUIPositions[10].y, Screen.width * PlayGUISizes[10].x, Screen.height * PlayGUISizes[10].y), "Points Earned");
                    GUI.color = Color.green;
                    var tmpalign = GUI.skin.label.alignment;
                    GUI.skin.label.alignment = TextAnchor.UpperLeft;
                    GUI.Label(new Rect(Screen.width * PlayGUIPositions[11].x, Screen.height * PlayGUIPositions[11].y, Screen.width * PlayGUISizes[11].x, Screen.height * PlayGUISizes[11].y), "Trick Points");
                    GUI.color = GUIColors[ActiveGUIColor];
                    GUI.Label(new Rect(Screen.width * PlayGUIPositions[12].x, Screen.height * PlayGUIPositions[12].y, Screen.width * PlayGUISizes[12].x, Screen.height * PlayGUISizes[12].y), "Trick Name");
                    GUI.skin.label.fontSize = (int)(Screen.width * 0.025f);
                    GUI.Label(new Rect(Screen.width * PlayGUIPositions[13].x, Screen.height * PlayGUIPositions[13].y, Screen.width * PlayGUISizes[13].x, Screen.height * PlayGUISizes[13].y), "Trick Line");
                    GUI.skin.label.fontSize = (int)(Screen.width * 0.03f);
                    GUI.skin.label.alignment = tmpalign;
                    GUI.color = tmpcol;
                    GUI.skin.label.fontSize = tmpsize;
                    if (ShowGUIOptions)
                        GUI.Box(new Rect(Screen.width * 0.2f, Screen.height * 0.13f, Screen.width * 0.6f, Screen.height * 0.79f), string.Empty);
                    string tmpstr = "Move GUI Objects";
                    if (!ShowGUIOptions)
                        tmpstr = "GUI Options";
                    if (GUI.Button(new Rect(Screen.width * 0.35f, Screen.height * 0.15f, Screen.width * 0.3f, Screen.height * 0.1f), tmpstr))
                    {
                        GetComponent<AudioSource>().Play();
                        // Switching to move mode shows the drag hint for 3 seconds.
                        ShowGUIOptions = !ShowGUIOptions;
                        if (!ShowGUIOptions)
                            ShowMoveLabelTime = Time.time + 3;
                    }
                    if (ShowGUIOptions)
                    {
                        GUI.Label(new Rect(Screen.width * 0.21f, Screen.height * 0.37f, Screen.width * 0.25f, Screen.height * 0.1f), "Edit GUI While");
                        if (GUIGrounded) GUI.enabled = false;
                        if (GUI.Button(new Rect(Screen.width * 0.47f, Screen.height * 0.35f, Screen.width * 0.15f, Screen.height * 0.1f), "On Ground"))
                        {
                            GetComponent<AudioSource>().Play();
                            GUIGrounded = true;
                        }
                        GUI.enabled = true;
                        if (!GUIGrounded) GUI.enabled = false;
                        if (GUI.Button(new Rect(Screen.width * 0.62f, Screen.height * 0.35f, Screen.width * 0.15f, Screen.height * 0.1f), "In Air"))
                        {
                            GetComponent<AudioSource>().Play();
                            GUIGrounded = false;
                        }
                        GUI.enabled = true;
                        GUI.Label(new Rect(Screen.width * 0.21f, Screen.height * 0.52f, Screen.width * 0.25f, Screen.height * 0.1f), "Control Turn With");
                        if (ControlWith == 0) GUI.enabled = false;
                        // Changing the steering mode also changes which elements show. The layout
                        // is reset to that mode's defaults and saved at once, because the defaults
                        // differ between modes.
                        if (GUI.Button(new Rect(Screen.width * 0.47f, Screen.height * 0.50f, Screen.width * 0.15f, Screen.height * 0.1f), "Tilt"))
                        {
                            GetComponent<AudioSource>().Play();
                            ShownWhileGrounded[6] = false; ShownWhileGrounded[7] = false; ShownWhileInAir[6] = false; ShownWhileInAir[7] = false;
                            ControlWith = 0;

                            PlayerPrefs.SetInt("ControlWith", 0);

                            LoadDefaultGUI();
                            SaveGUI();
                        }
                        GUI.enabled = true;
                        if (ControlWith == 1) GUI.enabled = false;
                        if (GUI.Button(new Rect(Screen.width * 0.62f, Screen.height * 0.50f, Screen.width * 0.15f, Screen.height * 0.1f), "Buttons"))
                        {
                            GetComponent<AudioSource>().Play();
                            ShownWhileGrounded[6] = true; ShownWhileGrounded[7] = true; ShownWhileInAir[6] = true; ShownWhileInAir[7] = true;
                            ControlWith = 1;

                            PlayerPrefs.SetInt("ControlWith", 1);

                            LoadDefaultGUI();
                            SaveGUI();
                        }
                        GUI.enabled = true;
                        GUI.Label(new Rect(Screen.width * 0.21f, Screen.height * 0.67f, Screen.width * 0.25f, Screen.height * 0.1f), "GUI Text Color");
                        // The color arrows keep ActiveGUIColor within GUIColors. The choice is
                        // saved by SaveGUI.
                        if (ActiveGUIColor == 0) GUI.enabled = false;
                        if (GUI.Button(new Rect(Screen.width * 0.47f, Screen.height * 0.65f, Screen.width * 0.15f, Screen.height * 0.1f), "<"))
                        {
                            GetComponent<AudioSource>().Play();
                            ActiveGUIColor--;
                        }
                        GUI.enabled = true;
                        if (ActiveGUIColor >= GUIColors.Length - 1) GUI.enabled = false;
                        if (GUI.Button(new Rect(Screen.width * 0.62f, Screen.height * 0.65f, Screen.width * 0.15f, Screen.height * 0.1f), ">"))
                        {
                            GetComponent<AudioSource>().Play();
                            ActiveGUIColor++;
                        }
                        GUI.enabled = true;
                        if (GUI.Button(new Rect(Screen.width * 0.21f, Screen.height * 0.8f, Screen.width * 0.28f, Screen.height * 0.1f), "Reset To Default"))
                        {
                            GetComponent<AudioSource>().Play();
                            // Resets the positions and color only in memory. They are written when
                            // the editor is left through Save And Exit or the back key.
                            LoadDefaultGUI();
                        }
                        if (GUI.Button(new Rect(Screen.width * 0.51f, Screen.height * 0.8f, Screen.width * 0.28f, Screen.height * 0.1f), "Save And Exit"))
                        {
                            GetComponent<AudioSource>().Play();
                            SaveGUI();
                            Showing = 4;
                            if (Commercial)
                                Commercial.gameObject.SendMessage("UnHideBanner");
                            return;
                        }
                    }
                    else if (Time.time < ShowMoveLabelTime)
                    {
                        // t is the time left out of 3 s. Alpha rises as 3 − t while t is over 2,
                        // holds at 1 down to 0.5, then falls as 0.5 + t. For example, t = 2.5
                        // gives 0.5 and t = 0.2 gives 0.7.
                        float tmpalpha = 0;
                        float tmptime = ShowMoveLabelTime - Time.time;
                        if (tmptime < 0.5f)
                            tmpalpha = 0.5f + tmptime;
                        if (tmptime >= 0.5f && tmptime <= 2)
                            tmpalpha = 1;
                        if (tmptime > 2)
                            tmpalpha = 3 - tmptime;

                        Color tmpcol2 = GUI.color;
                        tmpcol2.a = tmpalpha;
                        GUI.color = tmpcol2;
                        GUI.Label(new Rect(Screen.width * 0.3f, Screen.height * 0.35f, Screen.width * 0.4f, Screen.height * 0.2f), "Drag GUI elements to move them");
                        // Alpha is set back to 1 so the hint's fade does not carry into later
                        // drawing.
                        Color tmpcol3 = GUI.color;
                        tmpcol3.a = 1;
                        GUI.color = tmpcol3;
                    }
                }
                if (Showing == 7)
                {//Skill Points
                    GUI.Box(new Rect(Screen.width * 0.05f, Screen.height * 0.1f, Screen.width * 0.34f + Screen.height * 0.2f, Screen.height * 0.87f), string.Empty);//made to fit the picture
                    GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.11f, Screen.width * 0.34f + Screen.height * 0.2f, Screen.height * 0.6f), "Free Skill Points: " + FreeSkillPoints);
                    float height = Screen.height * 0.22f;
                    for (int i = 0; i < Skills.Length; i++)
                    {
                        // "-" needs a spent point to take back. "+" needs a free point and a level
                        // below 5.
                        if (Skills[i] < 1) GUI.enabled = false;
                        if (GUI.Button(new Rect(Screen.width * 0.06f, height - Screen.height * 0.02f, Screen.height * 0.1f, Screen.height * 0.1f), "-"))
                        {
                            GetComponent<AudioSource>().Play();
                            Skills[i] = Skills[i] - 1;
                            FreeSkillPoints++;
                        }
                        GUI.enabled = true;
                        if (Skills[i] >= 5 || FreeSkillPoints <= 0) GUI.enabled = false;
                        if (GUI.Button(new Rect(Screen.width * 0.38f + Screen.height * 0.1f, height - Screen.height * 0.02f, Screen.height * 0.1f, Screen.height * 0.1f), "+"))
                        {
                            GetComponent<AudioSource>().Play();
                            Skills[i] = Skills[i] + 1;
                            FreeSkillPoints--;
                        }
                        GUI.enabled = true;
                        GUI.Label(new Rect(Screen.width * 0.07f + Screen.height * 0.1f, height - Screen.height * 0.04f, Screen.width * 0.3f, Screen.height * 0.1f), SkillNames[i] + " " + Skills[i] + "/5");
                        GUI.DrawTexture(new Rect(Screen.width * 0.07f + Screen.height * 0.1f, height + Screen.height * 0.03f, Screen.width * 0.3f, Screen.height * 0.05f), greytext);
                        float tmpwidth = Screen.width * 0.28f;
                        // The fill is a 0.02-width stub plus a fifth of 0.28 per level. For
                        // example, level 3 gives 0.188 of the 0.3-wide bar.
                        tmpwidth = tmpwidth / 5 * Skills[i] + Screen.width * 0.02f;
                        GUI.DrawTexture(new Rect(Screen.width * 0.07f + Screen.height * 0.1f, height + Screen.height * 0.03f, tmpwidth, Screen.height * 0.05f), yellowtext);

                        height += Screen.height * 0.13f;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.6f, Screen.height * 0.85f, Screen.width * 0.3f, Screen.height * 0.1f), "Accept"))
                    {
                        GetComponent<AudioSource>().Play();
                        // Only Accept saves. Leaving with the back key reloads the saved levels.
                        SaveStats();
                        Showing = 6;
                    }
                }
                if (Showing == 8)
                {//Challenges
                    GUI.Box(new Rect(Screen.width * 0.05f, Screen.height * 0.1f, Screen.width * 0.5f, Screen.height * 0.65f), string.Empty);
                    GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.11f, Screen.width * 0.4f, Screen.height * 0.1f), "Challenges Completed " + ChallengesCompleted + "/20");
                    float height = Screen.height * 0.22f;

                    for (int i = 0; i < ChallengeBoard.Length; i++)
                    {
                        // Each text splits at '#' into a prefix and suffix placed around the
                        // current stage's target value.
                        string[] tmpstr = ChallengeTexts[i].Split("#"[0]);
                        if (ChallengeBoard[i] < 5)
                            GUI.Label(new Rect(Screen.width * 0.1f, height - Screen.height * 0.04f, Screen.width * 0.4f, Screen.height * 0.1f), tmpstr[0] + ChallengeVals[i][ChallengeBoard[i]] + tmpstr[1]);
                        else
                            GUI.Label(new Rect(Screen.width * 0.1f, height - Screen.height * 0.04f, Screen.width * 0.4f, Screen.height * 0.1f), "Challenge Completed");
                        GUI.DrawTexture(new Rect(Screen.width * 0.1f, height + Screen.height * 0.03f, Screen.width * 0.4f, Screen.height * 0.05f), greytext);
                        float tmpwidth = Screen.width * 0.38f;
                        // Same bar layout as the skills: a stub plus a fifth of the bar per
                        // completed stage.
                        tmpwidth = tmpwidth / 5 * ChallengeBoard[i] + Screen.width * 0.02f;
                        GUI.DrawTexture(new Rect(Screen.width * 0.1f, height + Screen.height * 0.03f, tmpwidth, Screen.height * 0.05f), bluetext);

                        height += Screen.height * 0.13f;
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.6f, Screen.height * 0.85f, Screen.width * 0.3f, Screen.height * 0.1f), "Back"))
                    {
                        GetComponent<AudioSource>().Play();
                        Showing = 6;
                    }
                }
                // Re-enabled so the quit overlay's own buttons respond even though the screen
                // behind was drawn inactive.
                GUI.enabled = true;
                if (ShowQuit)
                {
                    // The overlay shows one of three panels chosen by WhatToShowOnQuit. Each has a
                    // "Dont show this again" checkbox saved to its own key.
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), BlackText);
                    if (WhatToShowOnQuit == 0)
                    {//BMX
                        GUI.skin.label.fontSize = (int)(Screen.width * 0.04f);
                        GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.12f, Screen.width * 0.8f, Screen.height * 0.2f), "Have you tried the Freestyle Extreme games?", labelstyle);
                        GUI.skin.label.fontSize = (int)(Screen.width * 0.03f);
                        GUI.DrawTexture(new Rect(Screen.width * 0.1f, Screen.height * 0.3f, Screen.width * 0.2f, Screen.width * 0.2f), OtherGameTexts[0]);
                        GUI.Label(new Rect(Screen.width * 0.075f, Screen.height * 0.65f, Screen.width * 0.25f, Screen.height * 0.2f), "BMX Freestyle Extreme 3D", labelstyle);

                        GUI.DrawTexture(new Rect(Screen.width * 0.4f, Screen.height * 0.3f, Screen.width * 0.2f, Screen.width * 0.2f), OtherGameTexts[1]);
                        GUI.Label(new Rect(Screen.width * 0.375f, Screen.height * 0.65f, Screen.width * 0.25f, Screen.height * 0.2f), "Scooter Freestyle Extreme 3D", labelstyle);

                        GUI.DrawTexture(new Rect(Screen.width * 0.7f, Screen.height * 0.3f, Screen.width * 0.2f, Screen.width * 0.2f), OtherGameTexts[2]);
                        GUI.Label(new Rect(Screen.width * 0.675f, Screen.height * 0.65f, Screen.width * 0.25f, Screen.height * 0.2f), "Skating Freestyle Extreme 3D", labelstyle);

                        Texture ImageToDisplay = null;
                        if (DontShowOtherGames == 1)
                            ImageToDisplay = CheckBoxYes;
                        // The checkbox shows the tick image when set, or an empty button
                        // otherwise. Each press flips the flag and saves it.
                        if (GUI.Button(new Rect(Screen.width * 0.017f, Screen.height * 0.8f, Screen.height * 0.08f, Screen.height * 0.08f), ImageToDisplay))
                        {
                            if (DontShowOtherGames == 0)
                                DontShowOtherGames = 1;
                            else
                                DontShowOtherGames = 0;
                            PlayerPrefs.SetInt("DontShowOtherGames", DontShowOtherGames);
                        }
                        GUI.skin.label.fontSize = (int)(Screen.width * 0.025f);
                        GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.8f, Screen.width * 0.4f, Screen.height * 0.1f), "Dont show this again");
                        GUI.skin.label.fontSize = (int)(Screen.width * 0.03f);

                    }
                    if (WhatToShowOnQuit == 1)
                    {//MOUNTAINS
                        GUI.skin.label.fontSize = (int)(Screen.width * 0.04f);
                        GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.12f, Screen.width * 0.8f, Screen.height * 0.2f), "Have you tried all the Freestyle Mountain games?", labelstyle);
                        GUI.skin.label.fontSize = (int)(Screen.width * 0.03f);

                        GUI.DrawTexture(new Rect(Screen.width * 0.2f, Screen.height * 0.3f, Screen.width * 0.2f, Screen.width * 0.2f), OtherGameTexts[3]);
                        GUI.Label(new Rect(Screen.width * 0.15f, Screen.height * 0.65f, Screen.width * 0.3f, Screen.height * 0.2f), "Snowscooter Freestyle Mountain", labelstyle);

                        GUI.DrawTexture(new Rect(Screen.width * 0.6f, Screen.height * 0.3f, Screen.width * 0.2f, Screen.width * 0.2f), OtherGameTexts[4]);
                        GUI.Label(new Rect(Screen.width * 0.55f, Screen.height * 0.65f, Screen.width * 0.3f, Screen.height * 0.2f), "Ski Freestyle Mountain", labelstyle);

                        Texture ImageToDisplay = null;
                        if (DontShowSnow == 1)
                            ImageToDisplay = CheckBoxYes;
                        if (GUI.Button(new Rect(Screen.width * 0.017f, Screen.height * 0.8f, Screen.height * 0.08f, Screen.height * 0.08f), ImageToDisplay))
                        {
                            if (DontShowSnow == 0)
                                DontShowSnow = 1;
                            else
                                DontShowSnow = 0;
                            PlayerPrefs.SetInt("DontShowSnow", DontShowSnow);
                        }
                        GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.8f, Screen.width * 0.4f, Screen.height * 0.1f), "Dont show this again");

                    }
                    if (WhatToShowOnQuit == 2)
                    {//RATE
                        GUI.skin.label.fontSize = (int)(Screen.width * 0.04f);
                        GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.12f, Screen.width * 0.8f, Screen.height * 0.2f), "Rate your experience", labelstyle);
                        GUI.skin.label.fontSize = (int)(Screen.width * 0.03f);

                        GUI.DrawTexture(new Rect(Screen.width * 0.1f, Screen.height * 0.3f, Screen.width * 0.25f, Screen.width * 0.25f), ThisGameText);
                        GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.32f, Screen.width * 0.55f, Screen.height * 0.3f), "Enjoyed the game?", labelstyle);
                        GUI.Label(new Rect(Screen.width * 0.35f, Screen.height * 0.42f, Screen.width * 0.55f, Screen.height * 0.3f), "5-star ratings from you help us provide often and free updates!", labelstyle);

                        GUI.DrawTexture(new Rect(Screen.width * 0.4f, Screen.height * 0.6f, Screen.width * 0.5f, Screen.width * 0.1f), FiveStars);

                        Texture ImageToDisplay = null;
                        if (DontShowRateMe == 1)
                            ImageToDisplay = CheckBoxYes;
                        if (GUI.Button(new Rect(Screen.width * 0.017f, Screen.height * 0.8f, Screen.height * 0.08f, Screen.height * 0.08f), ImageToDisplay))
                        {
                            if (DontShowRateMe == 0)
                                DontShowRateMe = 1;
                            else
                                DontShowRateMe = 0;
                            PlayerPrefs.SetInt("DontShowRateMe", DontShowRateMe);
                        }
                        GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.8f, Screen.width * 0.4f, Screen.height * 0.1f), "Dont show this again");


                    }
                    // Cancel closes the overlay and shows the banner again.
                    if (GUI.Button(new Rect(0, Screen.height * 0.9f, Screen.width * 0.5f, Screen.height * 0.1f), "Cancel"))
                    {
                        GetComponent<AudioSource>().Play();
                        if (Commercial)
                            Commercial.gameObject.SendMessage("UnHideBanner");
                        ShowQuit = false;
                    }
                    // Leaving through the overlay resets the last played map and mode, as QuitGame
                    // does.
                    if (GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.9f, Screen.width * 0.5f, Screen.height * 0.1f), "Exit Game"))
                    {
                        PlayerPrefs.SetInt("LastPlayedMap", 0);
                        PlayerPrefs.SetInt("LastPlayedMode", 0);
                        Application.Quit();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Draws one slot's row: arrows that step through its pieces, one or two color picker buttons,
    /// and the slot name with the 1-based piece number.
    /// </summary>
    public virtual void ShowCustomRow(float height, int i)
    {
        if (Selected[i] == 0)
            GUI.enabled = false;
        Color tmpcol = GUI.color;
        if (GUI.Button(new Rect(Screen.width * 0.05f, height, Screen.width * 0.1f, Screen.height * 0.1f), "<"))
        {
            GetComponent<AudioSource>().Play();
            // The arrows are disabled at the ends, and these checks also keep the index in range.
            // ChangeItem switches the objects before Selected changes, because it needs the old
            // index.
            if (Selected[i] > 0)
            {
                ChangeItem(i, Selected[i], Selected[i] - 1);
                Selected[i] = Selected[i] - 1;
            }
        }
        GUI.enabled = true;
        if (Selected[i] >= AllCustomizations[i].Custom.Length - 1)
            GUI.enabled = false;
        if (GUI.Button(new Rect(Screen.width * 0.325f, height, Screen.width * 0.1f, Screen.height * 0.1f), ">"))
        {
            GetComponent<AudioSource>().Play();
            if (Selected[i] < AllCustomizations[i].Custom.Length - 1)
            {
                ChangeItem(i, Selected[i], Selected[i] + 1);
                Selected[i] = Selected[i] + 1;
            }
        }
        GUI.enabled = true;
        if (GUI.Button(new Rect(Screen.width * 0.45f, height, Screen.height * 0.1f, Screen.height * 0.1f), colorPicker))
        {
            GetComponent<AudioSource>().Play();
            // The first picker opens state 30 + i, so slot 2 opens 32.
            Showing = int.Parse("3" + i.ToString());
        }
        // Slots after the first also get a second picker at state 35 + i. For example, slot 1
        // opens 36 and slot 2 opens 37.
        if (i > 0 && GUI.Button(new Rect(Screen.width * 0.525f, height, Screen.height * 0.1f, Screen.height * 0.1f), colorPicker))
        {
            GetComponent<AudioSource>().Play();
            Showing = int.Parse("3" + (5 + i).ToString());
        }
        GUI.Label(new Rect(Screen.width * 0.15f, height, Screen.width * 0.175f, Screen.height * 0.1f), AllCustomizations[i].name + " " + (Selected[i] + 1));
        GUI.color = tmpcol;
    }
    /// <summary>
    /// Turns off the old piece and turns on the new one in the same slot.
    /// </summary>
    public virtual void ChangeItem(int i, int from, int to)
    {
        AllCustomizations[i].Custom[from].gameObject.SetActive(false);
        AllCustomizations[i].Custom[to].gameObject.SetActive(true);
    }
    /// <summary>
    /// Removes the banner, fills the carrier object and then loads the scene with build index val.
    /// A value above the number of maps forces game mode 2 first.
    /// </summary>
    public virtual void LoadMap(int val)
    {
        if (Commercial)
            Commercial.gameObject.SendMessage("HideBanner");
        if (Commercial)
            Commercial.gameObject.SendMessage("DestroySmartBanner");

        if (val > MapTextures.Length)
            CurrentGameMode = 2;
        // The carrier must exist and be marked to survive before LoadScene runs. The next menu's
        // Start destroys it one frame in.
        SpawnMenuToMap();
        ShowLoad = true;
        SceneManager.LoadScene(val);
    }
    /// <summary>
    /// Copies what the map scene needs onto a new object that persists across the load: the active
    /// piece names, challenge stages, mode, layout, text color and the ad object. The arrays are
    /// passed by reference, not copied.
    /// </summary>
    public virtual void SpawnMenuToMap()
    {
        Transform mtm = Instantiate(MenuToMapPfb, transform.position, transform.rotation).transform;
        DontDestroyOnLoad(mtm);
        for (int i = 0; i < AllCustomizations.Length; i++)
            ((MenuToMap)mtm.GetComponent(typeof(MenuToMap))).ItemNamesEnabled[i] = AllCustomizations[i].Custom[Selected[i]].name;
        ((MenuToMap)mtm.GetComponent(typeof(MenuToMap))).ChallengeBoard = ChallengeBoard;
        ((MenuToMap)mtm.GetComponent(typeof(MenuToMap))).GameMode = CurrentGameMode;
        ((MenuToMap)mtm.GetComponent(typeof(MenuToMap))).GUIPositions = PlayGUIPositions;
        ((MenuToMap)mtm.GetComponent(typeof(MenuToMap))).GUIColor = GUIColors[ActiveGUIColor];
        ((MenuToMap)mtm.GetComponent(typeof(MenuToMap))).GUISizes = PlayGUISizes;
        ((MenuToMap)mtm.GetComponent(typeof(MenuToMap))).Commercial = Commercial.gameObject;
    }
    /// <summary>
    /// Parses text in the "RGBA(r, g, b, a)" form that Color.ToString writes. For example,
    /// "RGBA(0.500, 0.250, 1.000, 1.000)" loses its prefix and ")", splits at the commas, and fills
    /// r, g, b, a through Color's indexer.
    /// </summary>
    public virtual Color StringToColor(string val)
    {//rgba(1.25,1.23,1.23,1.34)
        val = val.Replace("RGBA(", string.Empty);
        val = val.Replace(")", string.Empty);
        string[] tmpstr = val.Split(","[0]);
        Color ToReturn = new Color();
        for (int i = 0; i < 4; i++)
            ToReturn[i] = float.Parse(tmpstr[i], System.Globalization.CultureInfo.InvariantCulture);
        return ToReturn;
    }
}
