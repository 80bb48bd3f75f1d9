/*
 * Runs one gameplay round in a level scene. Start spawns the player and camera, hands HUD layout
 * and enabled board items to the player, and in GameMode 1 moves the player to the first S-K-A-T-E
 * spot. GameMode picks the rules: 0 is a 180-second scored round with tiered challenges and
 * skill-point progress, 1 is S-K-A-T-E, where landed tricks advance through spots and falls earn
 * letters, and 2 is free running with no clock. Play events arrive through AddPoints,
 * TrickNameReleased, ChallengeTry and Fallen. Update runs the clock, the Escape key and the end of
 * the round, and OnGUI draws every overlay from the flags those calls set.
 */
using System.Collections;
using UnityEngine;

using UnityEngine.SceneManagement;
[System.Serializable]
public class MenuToMap : MonoBehaviour
{
    /// <summary>
    /// Each text has one '#' that ChallengeTry replaces with the current tier value from the
    /// matching row of ChallengeVals. The order (spin, grab, combo, slide) must stay the same as
    /// the four checks in ChallengeTry.
    /// </summary>
    private static string[] ChallengeTexts = new string[] { "Land a # degree spin", "Hold a grab for # seconds", "Land a combo of # points", "Slide for # seconds" };
    /// <summary>
    /// Five ascending tiers per challenge, indexed by ChallengeBoard[n]. A board value of 5 means
    /// the row is finished, and ChallengeTry then skips it before indexing. Spin tiers are checked
    /// with 89 degrees of slack, so the 720 tier passes with any spin above 631.
    /// </summary>
    private static float[][] ChallengeVals = new float[][] { new float[] { 720, 900, 1080, 1260, 1440 }, new float[] { 1, 1.3f, 1.6f, 1.9f, 2.2f }, new float[] { 800, 1200, 1600, 2000, 2400 }, new float[] { 5, 10, 15, 20, 25 } };
    /// <summary>
    /// Build index of the custom-map scene. Start hands control to CustomMap only in this scene,
    /// and the end of the round skips saving a high score here.
    /// </summary>
    private static int LastLevel = 7;
    /// <summary>
    /// Highest zero-based spot and trick indices, giving 4 spots of 5 tricks. That is where the /20
    /// totals and the "/4" and "/5" progress labels come from.
    /// </summary>
    private static int SkateMaxSpots = 3;
    private static int SkateMaxTricks = 4;
    private static float AdLoadAfter = 120f;
    private static float AdShowAfter = 150f;
    /// <summary>
    /// Path under the player to the board model whose named children ItemNamesEnabled switches on
    /// at spawn.
    /// </summary>
    private static string ModelName = "SaltoObj/TurnObj/NewSkateboard3";
    public GameObject TrannyPfb;
    public Texture2D greytext;
    public Texture2D yeltext;
    public Texture2D blacktext;
    /// <summary>
    /// Child names under ModelName to activate at spawn. They are read in order until the first
    /// null or empty entry, so any names after a gap are never activated.
    /// </summary>
    public string[] ItemNamesEnabled = new string[10];
    public GameObject PlayerPfb;
    public GameObject MainCamPfb;
    /// <summary>
    /// Stays false until Start finds a spawn point. Update and OnGUI return at once while it is
    /// false.
    /// </summary>
    private bool RightPlace;
    private bool ShowQuit;
    /// <summary>
    /// Round clock in seconds for GameMode 0. When it reaches zero or less, Update ends the round,
    /// unless the player's PointsLabel holds it at 0:00.
    /// </summary>
    public float TimeLeft = 180f;
    private string TimeString;
    private int PointsEarned;
    private bool TimeUp;
    private Transform player;
    private bool BeatRecord;
    private string EndString;
    private SoundScript Sounds;
    /// <summary>
    /// Pending confirmation: 0 none, 1 quit to menu, 2 set respawn point, 3 go to respawn point.
    /// While it is non-zero, OnGUI shows the Yes/No dialog and Escape clears it.
    /// </summary>
    private int QuitTo;
    /// <summary>
    /// Time.time before which the Back to menu button on the skill screen is greyed out. Continue
    /// sets it half a second ahead.
    /// </summary>
    private float EnableAtTime;
    private int HighestTrick;
    private int FallenDownTimes;
    private int BestTrickLine;
    [HideInInspector]
    public GameObject Commercial;
    private bool TriedToLoadAd;
    private bool ShowAd;
    private bool Exitting;
    private bool EarnedSkillPoint;
    /// <summary>
    /// Count of skill-point thresholds reached, computed at the end of the round. At 30, every
    /// threshold is reached and the progress bar is drawn full.
    /// </summary>
    private int HaveSkillPoints;
    /// <summary>
    /// Lifetime points read from PlayerPrefs "AccPoints". At the end of the round this round's
    /// score and challenge points are added, and the sum is saved back.
    /// </summary>
    private int AcumTotal;
    /// <summary>
    /// Current tier per challenge, 0 to 5, in ChallengeTexts order. ChallengeTry advances it and
    /// saves it as a float under Chal0 to Chal3.
    /// </summary>
    [HideInInspector]
    public int[] ChallengeBoard = new int[4];
    private string ChallengeCompleted;
    private int ChallengePoints;
    /// <summary>
    /// Sum of challenge rewards earned this round. It is added to AccPoints at the end of the round
    /// and shown on the summary screen.
    /// </summary>
    private int ChallengePointsAll;
    /// <summary>
    /// Time.time until which the "Challenge Completed!" box stays on screen. Each passed challenge
    /// sets it 4 seconds ahead.
    /// </summary>
    private float ChallengeTime;
    /// <summary>
    /// Whole second that was last formatted into TimeString. It starts at 1000 so that the first
    /// Update always formats the clock.
    /// </summary>
    private int LastSecTime = 1000;
    private string PointsEarnedText = "0";
    /// <summary>
    /// 0 timed score round, 1 S-K-A-T-E, 2 free run. Each mode branch in AddPoints, Update and
    /// OnGUI depends on these values.
    /// </summary>
    [HideInInspector]
    public int GameMode;
    /// <summary>
    /// Scaled seconds of play in GameModes 1 and 2. It stops while paused, because timeScale is
    /// then 0. OnGUI uses it with SkateLetterTime to time the letter fade.
    /// </summary>
    private float TimePlayed;
    private bool ShowFreeModeAd;
    private GameObject SkateParent;
    /// <summary>
    /// The current S-K-A-T-E trick as up to three names. Element 0 is always used, and elements 1
    /// and 2 are empty strings when not needed.
    /// </summary>
    private string[] SkateCurrentTrickArray = new string[5];
    private string SkateCurrentTrickText;
    private int SkateCurrentSpotInt;
    private int SkateCurrentTrickInt;
    /// <summary>
    /// Scale of the trick-landed window, from 0.3 (closed, with the trick hint shown) to 1 (fully
    /// open, with the Next button). OnGUI compares it exactly with 0.3 and 1, which is why both
    /// coroutines clamp to those values.
    /// </summary>
    private float SkateGUIShow = 0.3f;
    /// <summary>
    /// Trick names released since the last landing, joined with "\r\n". This is the same format as
    /// SkateCurrentTrickText, so the two can be compared as plain strings.
    /// </summary>
    private string LastTricksText = string.Empty;
    /// <summary>
    /// Letters earned by falls in GameMode 1. At 5 the word is complete and the game ends.
    /// </summary>
    private int SkateLetters;
    /// <summary>
    /// TimePlayed at the last fall. OnGUI fades the letter row in and out over the 3 seconds that
    /// follow.
    /// </summary>
    private float SkateLetterTime;
    private bool ShowTrickList;
    public Texture2D TrickListText;
    public Texture2D PauseText;
    [HideInInspector]
    public Vector2[] GUIPositions = new Vector2[14];
    [HideInInspector]
    public Color GUIColor;
    [HideInInspector]
    public Vector2[] GUISizes = new Vector2[14];
    /// <summary>
    /// Waits one frame, then spawns the player at SpawnPos and links HUD settings, camera and
    /// sounds to it. If the scene has no MainCamera-tagged object, a camera is made from
    /// MainCamPfb. In both cases its SmoothFollow is pointed at the player.
    /// </summary>
    public IEnumerator Start()
    {
        yield return null;
        // Only the custom-map scene starts the CustomMap object's Playable coroutine. In other
        // scenes that object is not looked up.
        if (SceneManager.GetActiveScene().buildIndex == LastLevel)
        {
            GameObject tmp = GameObject.Find("CustomMap");
            if (tmp)
            {
                StartCoroutine(((CreateCostumMapScript)tmp.GetComponent(typeof(CreateCostumMapScript))).Playable());
            }
        }
        // Sends a message asking the ad object to preload an interstitial. TriedToLoadAd later
        // lets the Quit path request it to be shown at most once.
        if (Commercial)
        {
            Commercial.SendMessage("RequestInterstitialLoad");
            TriedToLoadAd = true;
        }
        Transform SpawnObj = GameObject.Find("SpawnPos").transform;
        if (SpawnObj)
        {
            RightPlace = true;
            player = Instantiate(PlayerPfb, SpawnObj.position, SpawnObj.rotation).transform;
            ((PlayerScript)player.GetComponent(typeof(PlayerScript))).GUIPositions = GUIPositions;
            ((PlayerScript)player.GetComponent(typeof(PlayerScript))).GUIColor = GUIColor;
            ((PlayerScript)player.GetComponent(typeof(PlayerScript))).GUISizes = GUISizes;
            // In S-K-A-T-E mode the player is moved straight on to spot 0 and the first trick text
            // is loaded. SpawnPos is moved to that spot as well.
            if (GameMode == 1)
            {
                SkateParent = GameObject.Find("SKATE-Parent");
                LoadSkateSpot();
            }
            GameObject iscam = GameObject.FindWithTag("MainCamera");
            Transform cam = null;
            if (!iscam)
            {
                cam = Instantiate(MainCamPfb, SpawnObj.position, SpawnObj.rotation).transform;
            }
            else
            {
                cam = iscam.transform;
            }
            ((SmoothFollow)cam.GetComponent(typeof(SmoothFollow))).target = player;
            Sounds = (SoundScript)player.Find("Sounds").GetComponent(typeof(SoundScript));
            Transform Model = player.Find(ModelName);
            // The loop's third clause activates the child named by entry i before incrementing,
            // while the body breaks first on an empty entry. For example, {"A","B",""} activates A
            // and B and stops, and a full array activates all ten.
            for (int i = 0; i < ItemNamesEnabled.Length; Model.Find(ItemNamesEnabled[i]).gameObject.SetActive(true), i++)
            {
                if (string.IsNullOrEmpty(ItemNamesEnabled[i]))
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Resets per-round state so a round can restart without reloading the scene: the clock goes
    /// back to 180 s, score, counters, ad flags and S-K-A-T-E progress are cleared, and any
    /// leftover ragdoll clone is destroyed. ChallengeBoard, ChallengePointsAll and GameMode keep
    /// their values.
    /// </summary>
    public void InitializeThis()
    {
        TimeUp = false;
        RightPlace = true;
        ShowQuit = false;
        TimeLeft = 180f;
        PointsEarned = 0;
        PointsEarnedText = "0";
        BeatRecord = false;
        QuitTo = 0;
        HighestTrick = 0;
        FallenDownTimes = 0;
        BestTrickLine = 0;
        TriedToLoadAd = false;
        ShowAd = false;
        Exitting = false;
        GameObject rag = GameObject.Find("RagDollPfb(Clone)");
        if (rag)
        {
            Destroy(rag);
        }
        TimePlayed = 0;
        ShowFreeModeAd = false;
        SkateCurrentSpotInt = 0;
        SkateCurrentTrickInt = 0;
        SkateGUIShow = 0.3f;
        SkateLetters = 0;
        SkateLetterTime = 0;
        // LoadSkateSpot reads the spot and trick indices zeroed above, so it must come after them.
        // It also moves SpawnPos to spot 0, and the camera then copies that pose.
        if (GameMode == 1)
            LoadSkateSpot();
        Transform SpawnObj = GameObject.Find("SpawnPos").transform;
        Camera.main.transform.position = SpawnObj.position;
        Camera.main.transform.rotation = SpawnObj.rotation;
    }

    /// <summary>
    /// Scores S-K-A-T-E progress as spot*5 + trick, so spot 2, trick 3 gives 13. After the final
    /// trick, AddPoints has already pushed trick to 5, so spot 3 gives 20. The best total is kept
    /// per scene under "SkateScoreMap" plus the build index, and PointsEarned holds this total for
    /// the results screen.
    /// </summary>
    public void SkateRecord()
    {
        int total = SkateCurrentSpotInt * 5 + SkateCurrentTrickInt;
        Debug.Log("Spot = " + SkateCurrentSpotInt + " trick = " + SkateCurrentTrickInt + " total = " + total);
        int best = PlayerPrefs.GetInt("SkateScoreMap" + SceneManager.GetActiveScene().buildIndex);
        EndString = "Your best S-K-A-T-E score is " + best + "/20";
        if (total > best)
        {
            BeatRecord = true;
            PlayerPrefs.SetInt("SkateScoreMap" + SceneManager.GetActiveScene().buildIndex, total);
            EndString = "You beat your own S-K-A-T-E score!";
        }
        PointsEarned = total;
    }

    /// <summary>
    /// Counts every fall for the summary screen. In GameMode 1 a fall also adds a letter, drops the
    /// partly built trick line, starts the letter fade, and on the fifth letter disables the player
    /// and ends the game.
    /// </summary>
    public void Fallen()
    {
        FallenDownTimes++;
        if (GameMode == 1)
        {
            float dist = Vector3.Distance(player.position, ((SkateParentScript)SkateParent.GetComponent(typeof(SkateParentScript))).SkateSpots[SkateCurrentSpotInt].position);
            // The player is sent back to the current spot only when the fall happened more than 18
            // units away from it. That reset also moves SpawnPos to the spot.
            if (dist > 18f)
                LoadSkatePlayerPos();
            LastTricksText = string.Empty;
            SkateLetters++;
            SkateLetterTime = TimePlayed;
            if (SkateLetters >= 5)
            {
                ((PlayerScript)player.GetComponent(typeof(PlayerScript))).enabled = false;
                TimeUp = true;
                SkateRecord();
            }
        }
    }
    /// <summary>
    /// Grows SkateGUIShow from 0.3 to 1 at 1.5 per second, which takes about 0.47 s of scaled time.
    /// It then clamps the value to exactly 1 so OnGUI's equality check shows the full window, and
    /// disables the player until ContractWindow finishes.
    /// </summary>
    public IEnumerator ExpandWindow()
    {
        SkateGUIShow = 0.3f;
        while (SkateGUIShow < 1)
        {
            SkateGUIShow = SkateGUIShow + (Time.deltaTime * 1.5f);
            yield return null;
        }
        if (SkateGUIShow >= 1)
            SkateGUIShow = 1;
        ((PlayerScript)player.GetComponent(typeof(PlayerScript))).enabled = false;
    }

    /// <summary>
    /// Reverse of ExpandWindow: shrinks the window to exactly 0.3 so the trick hint comes back,
    /// then enables the player again. OnGUI starts it from the Next button.
    /// </summary>
    public IEnumerator ContractWindow()
    {
        SkateGUIShow = 1f;
        while (SkateGUIShow > 0.3f)
        {
            SkateGUIShow = SkateGUIShow - (Time.deltaTime * 1.5f);
            yield return null;
        }
        if (SkateGUIShow <= 0.3f)
            SkateGUIShow = 0.3f;
        ((PlayerScript)player.GetComponent(typeof(PlayerScript))).enabled = true;
    }

    /// <summary>
    /// Receives scored tricks and ignores them once the round is over. Mode 0 adds val to a running
    /// score, while mode 2 shows only the latest val. Both modes track the best single trick and
    /// the best trickline. Mode 1 ignores val and instead checks the names gathered by
    /// TrickNameReleased against the required trick.
    /// </summary>
    public void AddPoints(int val, int trickline)
    {
        if (TimeUp)
            return;
        if (GameMode == 0)
        {
            PointsEarned = PointsEarned + val;
            PointsEarnedText = PointsEarned.ToString();
            if (val > HighestTrick)
                HighestTrick = val;
            if (trickline > BestTrickLine)
                BestTrickLine = trickline;
        }
        if (GameMode == 1)
        {
            // A landing counts only if the released names match exactly in text, order and count.
            // For example, a required trick "A\r\nB" needs TrickNameReleased("A") and then
            // TrickNameReleased("B") before this call.
            if (LastTricksText.Equals(SkateCurrentTrickText))
            {
                ((PlayerScript)player.GetComponent(typeof(PlayerScript))).Speed = .1f;
                StartCoroutine(ExpandWindow());
                // Advances through tricks 0 to 4 within a spot, then moves to trick 0 of the next
                // spot. The new text is loaded now so the expanding window can show it as Next
                // Trick.
                if (SkateCurrentTrickInt < SkateMaxTricks)
                {
                    SkateCurrentTrickInt++;
                    LoadSkateTrickText();
                }
                else if (SkateCurrentSpotInt < SkateMaxSpots)
                {
                    SkateCurrentTrickInt = 0;
                    SkateCurrentSpotInt++;
                    LoadSkateTrickText();
                }
                else
                {
                    // Past the last trick of the last spot. Trick becomes 5, so SkateRecord
                    // computes 3*5 + 5 = 20, and the results screen replaces the window.
                    SkateCurrentTrickInt++;
                    ((PlayerScript)player.GetComponent(typeof(PlayerScript))).enabled = false;
                    SkateRecord();
                    TimeUp = true;
                }
            }
            // Cleared after every landing, matched or not, so each attempt is judged only on the
            // names released since the previous one.
            LastTricksText = string.Empty;
        }
        if (GameMode == 2)
        {
            PointsEarned = val;
            PointsEarnedText = PointsEarned.ToString();
            if (val > HighestTrick)
                HighestTrick = val;
            if (trickline > BestTrickLine)
                BestTrickLine = trickline;
        }
    }

    /// <summary>
    /// Runs in GameMode 0 only and checks one landing's stats against each challenge's current
    /// tier, in the fixed order spin, grab, combo, slide. For each one passed, it plays sound 3,
    /// formats the notice, awards (tier+1)*1000 points, shows the notice for 4 s, advances and
    /// saves the tier, then waits 1.5 s before the next check. At most one tier per challenge can
    /// pass per call.
    /// </summary>
    public IEnumerator ChallengeTry(float man, float slide, float flip, float grab, float combo)
    {
        if (GameMode != 0)
            yield break;
        string[] textspl;
        // The comparison is strict. At tier 0 (720), a flip of 631 fails and 632 passes. The fifth
        // tier awards 5000 points.
        if (ChallengeBoard[0] < 5 && !(flip <= ChallengeVals[0][ChallengeBoard[0]] - 89f))
        {
            Sounds.OneSound(3);
            // Splitting on '#' gives the text before and after the placeholder, for example "Land
            // a " + 720 + " degree spin".
            textspl = ChallengeTexts[0].Split(new char[] { "#"[0] });
            ChallengeCompleted = textspl[0] + ChallengeVals[0][ChallengeBoard[0]] + textspl[1];
            ChallengePoints = (ChallengeBoard[0] + 1) * 1000;
            ChallengePointsAll += ChallengePoints;
            ChallengeTime = Time.time + 4f;
            ChallengeBoard[0] = ChallengeBoard[0] + 1;
            PlayerPrefs.SetFloat("Chal0", ChallengeBoard[0]);
            yield return new WaitForSeconds(1.5f);
        }
        if (ChallengeBoard[1] < 5 && !(grab <= ChallengeVals[1][ChallengeBoard[1]]))
        {
            Sounds.OneSound(3);
            textspl = ChallengeTexts[1].Split(new char[] { "#"[0] });
            ChallengeCompleted = textspl[0] + ChallengeVals[1][ChallengeBoard[1]] + textspl[1];
            ChallengePoints = (ChallengeBoard[1] + 1) * 1000;
            ChallengePointsAll += ChallengePoints;
            ChallengeTime = Time.time + 4f;
            ChallengeBoard[1] = ChallengeBoard[1] + 1;
            PlayerPrefs.SetFloat("Chal1", ChallengeBoard[1]);
            yield return new WaitForSeconds(1.5f);
        }
        if (ChallengeBoard[2] < 5 && !(combo <= ChallengeVals[2][ChallengeBoard[2]]))
        {
            Sounds.OneSound(3);
            textspl = ChallengeTexts[2].Split(new char[] { "#"[0] });
            ChallengeCompleted = textspl[0] + ChallengeVals[2][ChallengeBoard[2]] + textspl[1];
            ChallengePoints = (ChallengeBoard[2] + 1) * 1000;
            ChallengePointsAll += ChallengePoints;
            ChallengeTime = Time.time + 4f;
            ChallengeBoard[2] = ChallengeBoard[2] + 1;
            PlayerPrefs.SetFloat("Chal2", ChallengeBoard[2]);
            yield return new WaitForSeconds(1.5f);
        }
        if (ChallengeBoard[3] < 5 && !(slide <= ChallengeVals[3][ChallengeBoard[3]]))
        {
            Sounds.OneSound(3);
            textspl = ChallengeTexts[3].Split(new char[] { "#"[0] });
            ChallengeCompleted = textspl[0] + ChallengeVals[3][ChallengeBoard[3]] + textspl[1];
            ChallengePoints = (ChallengeBoard[3] + 1) * 1000;
            ChallengePointsAll += ChallengePoints;
            ChallengeTime = Time.time + 4f;
            ChallengeBoard[3] = ChallengeBoard[3] + 1;
            PlayerPrefs.SetFloat("Chal3", ChallengeBoard[3]);
            yield return new WaitForSeconds(1.5f);
        }
    }

    /// <summary>
    /// Does nothing before the spawn or after the round has ended. Otherwise, each frame it hides
    /// banner ads outside scene 0 and handles Escape. In GameMode 0 it also runs the clock and,
    /// once time runs out, scores the round.
    /// </summary>
    public void Update()
    {
        if (!RightPlace || TimeUp)
            return;
        if (SceneManager.GetActiveScene().buildIndex > 0 && Commercial)
        {
            Commercial.SendMessage("HideBanner");
            Commercial.SendMessage("DestroySmartBanner");
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape first closes the trick list, then cancels a pending confirmation, and only
            // after that toggles the pause. It is ignored while the S-K-A-T-E window is 0.8 or
            // more open.
            if (ShowTrickList)
            {
                ShowTrickList = false;
                return;
            }
            if (!(SkateGUIShow >= 0.8f))
            {
                if (QuitTo != 0)
                {
                    QuitTo = 0;
                    return;
                }
                ShowQuit = !ShowQuit;
                Sounds.GamePaused(ShowQuit);
                ((PlayerScript)player.GetComponent(typeof(PlayerScript))).enabled = !ShowQuit;
                // A timeScale of 0 freezes the clock, TimePlayed and the window coroutines,
                // because they all advance by scaled Time.deltaTime.
                if (ShowQuit)
                    Time.timeScale = 0;
                else
                    Time.timeScale = 1;
            }
        }
        if (GameMode == 0)
        {
            if (!(TimeLeft > 0))
            {
                // While the player's PointsLabel is set, the clock holds at 0:00 and the end of
                // the round waits. AddPoints still counts during that time, because TimeUp is
                // still false.
                if (((PlayerScript)player.GetComponent(typeof(PlayerScript))).PointsLabel)
                {
                    TimeLeft = 0;
                    TimeString = "0:00";
                    return;
                }
                TimeUp = true;
                Sounds.GamePaused(true);
                ((PlayerScript)player.GetComponent(typeof(PlayerScript))).enabled = false;
                player.GetComponent<Rigidbody>().isKinematic = true;
                EarnedSkillPoint = false;
                AcumTotal = PlayerPrefs.GetInt("AccPoints");
                // Finds the first threshold not yet reached, where needed(n) = (n+1)*10000 +
                // 4000*(n+1)^2, giving 14,000, 36,000, 66,000 and so on. With 20,000 saved, the
                // 36,000 threshold stops the loop, and if the round adds 20,000 the total of
                // 40,000 reaches it, so level becomes 2. At most one point is awarded per round,
                // and past all 30 thresholds level stays at 30.
                int level = 0;
                for (; level < 30; level++)
                {
                    int needed = (level + 1) * 10000 + 4000 * (level + 1) * (level + 1);
                    if (AcumTotal < needed)
                    {
                        if (AcumTotal + PointsEarned + ChallengePointsAll >= needed)
                        {
                            EarnedSkillPoint = true;
                            level++;
                        }
                        break;
                    }
                }
                HaveSkillPoints = level;
                AcumTotal = AcumTotal + PointsEarned;
                AcumTotal = AcumTotal + ChallengePointsAll;
                PlayerPrefs.SetInt("AccPoints", AcumTotal);
                // The per-scene best is kept under "HighScoreMap" plus the build index. The record
                // is read before it is overwritten, so the message can show the old value.
                if (SceneManager.GetActiveScene().buildIndex != LastLevel)
                {
                    int record = PlayerPrefs.GetInt("HighScoreMap" + SceneManager.GetActiveScene().buildIndex);
                    if (PointsEarned > record)
                    {
                        BeatRecord = true;
                        PlayerPrefs.SetInt("HighScoreMap" + SceneManager.GetActiveScene().buildIndex, PointsEarned);
                    }
                    EndString = "You scored " + PointsEarned.ToString("n0") + " points!";
                    if (BeatRecord)
                        EndString = EndString + "\r\n" + "\r\n" + "Thats a new record!";
                    else
                        EndString = EndString + "\r\n" + "\r\n" + "Your record is " + record.ToString("n0");
                }
                else
                    EndString = "You scored " + PointsEarned + " points!" + "\r\n" + "\r\n" + "Highscores in Custom maps are not saved.";
            }
            else
            {
                TimeLeft -= Time.deltaTime;
                // The clock is reformatted only when the whole second changes, so 125.4 s shows as
                // 02:05. The cast truncates, so the last 0.99 s show as 00:00 before the round
                // ends.
                if (LastSecTime != (int)TimeLeft)
                {
                    LastSecTime = (int)TimeLeft;
                    int minutes = (int)Mathf.Abs(TimeLeft / 60);
                    int seconds = (int)(TimeLeft % 60);
                    TimeString = minutes.ToString("00") + ":" + seconds.ToString("00");
                }
            }
        }
        // Modes 1 and 2 have no clock, but TimePlayed still drives the S-K-A-T-E letter fade.
        if (GameMode == 1)
            TimePlayed = TimePlayed + Time.deltaTime;
        if (GameMode == 2)
            TimePlayed = TimePlayed + Time.deltaTime;
    }

    public void LoadSkateSpot()
    {
        LoadSkatePlayerPos();
        LoadSkateTrickText();
    }

    /// <summary>
    /// Puts the player on the current spot's transform and resets the player. SpawnPos is moved
    /// there too, so the menu's Go to RP and a later InitializeThis use this spot.
    /// </summary>
    public void LoadSkatePlayerPos()
    {
        player.position = ((SkateParentScript)SkateParent.GetComponent(typeof(SkateParentScript))).SkateSpots[SkateCurrentSpotInt].position;
        player.rotation = ((SkateParentScript)SkateParent.GetComponent(typeof(SkateParentScript))).SkateSpots[SkateCurrentSpotInt].rotation;
        ((PlayerScript)player.GetComponent(typeof(PlayerScript))).ResetPlayer();
        Transform SpawnObj = GameObject.Find("SpawnPos").transform;
        SpawnObj.position = player.position;
        SpawnObj.rotation = player.rotation;
    }

    /// <summary>
    /// Reads AllTricks[trick] from the SKATEScript on the current spot and joins names 1 and 2,
    /// when non-empty, after name 0 with "\r\n". AddPoints calls it only while the indices are
    /// within 0 to 3 and 0 to 4.
    /// </summary>
    public void LoadSkateTrickText()
    {
        SkateCurrentTrickArray = ((SKATEScript)((SkateParentScript)SkateParent.GetComponent(typeof(SkateParentScript))).SkateSpots[SkateCurrentSpotInt].GetComponent(typeof(SKATEScript))).AllTricks[SkateCurrentTrickInt];
        SkateCurrentTrickText = SkateCurrentTrickArray[0];
        if (SkateCurrentTrickArray[1] != string.Empty)
            SkateCurrentTrickText = SkateCurrentTrickText + ("\r\n" + SkateCurrentTrickArray[1]);
        if (SkateCurrentTrickArray[2] != string.Empty)
            SkateCurrentTrickText = SkateCurrentTrickText + ("\r\n" + SkateCurrentTrickArray[2]);
    }

    /// <summary>
    /// Appends a released trick name to the current attempt, in GameMode 1 only. AddPoints compares
    /// and clears it, and Fallen and Go to RP clear it as well.
    /// </summary>
    public void TrickNameReleased(string txt)
    {
        if (GameMode == 1)
            if (LastTricksText == string.Empty)
                LastTricksText = txt;
            else
                LastTricksText = LastTricksText + ("\r\n" + txt);
    }

    /// <summary>
    /// Draws from state set elsewhere, in a fixed priority. The loading screen is drawn while
    /// exiting. Otherwise it draws the challenge notice and the S-K-A-T-E overlays, then exactly
    /// one of: the free-mode overlay, the skill-progress screen, the timed-round summary, or the
    /// HUD with its pause dialogs. The label font is 3% of screen width, so 57 px at 1920.
    /// </summary>
    public void OnGUI()
    {
        if (!RightPlace)
            return;
        GUI.skin.label.fontSize = (int)(Screen.width * .03f);
        Color tmpcol = GUI.color;
        if (Exitting)
        {
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
            GUI.Label(new Rect(Screen.width * .3f, Screen.height * .4f, Screen.width * .4f, Screen.height * .2f), "Loading main menu...");
        }
        else
        {
            // The notice stays up until ChallengeTime, so each new pass replaces the text and
            // restarts the 4 s.
            if (GameMode == 0 && !(ChallengeTime <= Time.time))
            {
                GUI.Box(new Rect(Screen.width * .56f, Screen.height * .76f, Screen.width * .4f, Screen.height * .2f), string.Empty);
                GUI.Label(new Rect(Screen.width * .56f, Screen.height * .77f, Screen.width * .4f, Screen.height * .19f), "Challenge Completed!" + "\r\n" + ChallengeCompleted + "\r\n" + "+" + ChallengePoints + " points!");
            }
            if (GameMode == 1)
            {
                // S-K-A-T-E results screen. It returns early, so no HUD or other overlay is drawn
                // behind it.
                if (TimeUp)
                {
                    GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
                    if (GUI.Button(new Rect(Screen.width * .35f, Screen.height * .85f, Screen.width * .3f, Screen.height * .1f), "Back to menu"))
                    {
                        if (Commercial)
                            Commercial.SendMessage("RequestInterstitialShow");
                        Exitting = true;
                        TimeUp = false;
                        Time.timeScale = 1;
                        SceneManager.LoadScene(0);
                    }
                    Color tmpcol2 = GUI.color;
                    GUI.color = Color.red;
                    GUI.skin.label.fontSize = (int)(Screen.width * .06f);
                    // GUI.color starts red, switches to green at the first letter not yet earned,
                    // and then stays green. With 2 letters, S and K are red and A, T and E are
                    // green.
                    if (SkateLetters < 1)
                        GUI.color = Color.green;
                    GUI.Label(new Rect(Screen.width * .375f, Screen.height * .38f, Screen.width * .05f, Screen.height * .7f), "S");
                    if (SkateLetters < 2)
                        GUI.color = Color.green;
                    GUI.Label(new Rect(Screen.width * .425f, Screen.height * .38f, Screen.width * .05f, Screen.height * .7f), "K");
                    if (SkateLetters < 3)
                        GUI.color = Color.green;
                    GUI.Label(new Rect(Screen.width * .475f, Screen.height * .38f, Screen.width * .05f, Screen.height * .7f), "A");
                    if (SkateLetters < 4)
                        GUI.color = Color.green;
                    GUI.Label(new Rect(Screen.width * .525f, Screen.height * .38f, Screen.width * .05f, Screen.height * .7f), "T");
                    if (SkateLetters < 5)
                        GUI.color = Color.green;
                    GUI.Label(new Rect(Screen.width * .575f, Screen.height * .38f, Screen.width * .05f, Screen.height * .7f), "E");
                    GUI.color = tmpcol2;
                    GUI.skin.label.fontSize = (int)(Screen.width * .05f);
                    // Fewer than five letters here means the game ended by landing all 20 tricks.
                    if (SkateLetters < 5)
                        GUI.Label(new Rect(Screen.width * .2f, Screen.height * .05f, Screen.width * .6f, Screen.height * .4f), "You won the game!");
                    else
                        GUI.Label(new Rect(Screen.width * .2f, Screen.height * .05f, Screen.width * .6f, Screen.height * .4f), "You lost the game...");
                    GUI.skin.label.fontSize = (int)(Screen.width * .03f);
                    GUI.Label(new Rect(Screen.width * .3f, Screen.height * .2f, Screen.width * .4f, Screen.height * .1f), "Completed " + PointsEarned + "/20 Tricks");
                    GUI.Label(new Rect(Screen.width * .2f, Screen.height * .6f, Screen.width * .6f, Screen.height * .2f), EndString);
                    return;
                }
                // The letter row fades in over 1 s after a fall, holds for 1 s and fades out over
                // 1 s, so 2.5 s after a fall gives alpha 0.5. At round start both times are 0, so
                // the row also shows for the first 3 s.
                float sincelost = TimePlayed - SkateLetterTime;
                float alpha = 0;
                if (sincelost > 2 && sincelost <= 3)
                    alpha = 3 - sincelost;
                if (sincelost > 1 && sincelost <= 2)
                    alpha = 1;
                if (sincelost <= 1)
                    alpha = sincelost;
                if (sincelost <= 3)
                {
                    Color tmpcol2 = GUI.color;
                    GUI.color = Color.red;
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
                    GUI.skin.label.fontSize = (int)(Screen.width * .06f);
                    if (SkateLetters < 1)
                    {
                        GUI.color = Color.green;
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
                    }
                    GUI.Label(new Rect(Screen.width * .375f, Screen.height * .38f, Screen.width * .05f, Screen.height * .7f), "S");
                    if (SkateLetters < 2)
                    {
                        GUI.color = Color.green;
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
                    }
                    GUI.Label(new Rect(Screen.width * .425f, Screen.height * .38f, Screen.width * .05f, Screen.height * .7f), "K");
                    if (SkateLetters < 3)
                    {
                        GUI.color = Color.green;
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
                    }
                    GUI.Label(new Rect(Screen.width * .475f, Screen.height * .38f, Screen.width * .05f, Screen.height * .7f), "A");
                    if (SkateLetters < 4)
                    {
                        GUI.color = Color.green;
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
                    }
                    GUI.Label(new Rect(Screen.width * .525f, Screen.height * .38f, Screen.width * .05f, Screen.height * .7f), "T");
                    if (SkateLetters < 5)
                    {
                        GUI.color = Color.green;
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
                    }
                    GUI.Label(new Rect(Screen.width * .575f, Screen.height * .38f, Screen.width * .05f, Screen.height * .7f), "E");
                    GUI.skin.label.fontSize = (int)(Screen.width * .03f);
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
                    GUI.color = tmpcol2;
                }
                // Exact comparison that relies on ContractWindow clamping to 0.3. The hint is
                // hidden while the window is moving.
                if (SkateGUIShow == 0.3f)
                {
                    GUI.color = GUIColor;
                    GUI.Label(new Rect(Screen.width * GUIPositions[9].x, Screen.height * GUIPositions[9].y, Screen.width * GUISizes[9].x, Screen.width * GUISizes[9].y), "Trick To Do: " + "\r\n" + SkateCurrentTrickText);
                    GUI.color = tmpcol;
                }
                if (SkateGUIShow > 0.3f)
                {
                    // The box grows from the top-left corner in proportion to SkateGUIShow.
                    GUI.Box(new Rect(0, 0, Screen.width * SkateGUIShow, Screen.height * SkateGUIShow), string.Empty);
                    if (SkateGUIShow == 1)
                    {
                        GUI.skin.label.fontSize = (int)(Screen.width * .06f);
                        GUI.Label(new Rect(Screen.width * .2f, Screen.height * .05f, Screen.width * .6f, Screen.height * .7f), "Trick Landed!");
                        GUI.skin.label.fontSize = (int)(Screen.width * .03f);
                        GUI.Label(new Rect(Screen.width * .1f, Screen.height * .4f, Screen.width * .4f, Screen.height * .1f), "Progress:");
                        // Shown 1-based. AddPoints has already advanced the indices, so these are
                        // the upcoming spot and trick.
                        GUI.Label(new Rect(Screen.width * .1f, Screen.height * .47f, Screen.width * .4f, Screen.height * .1f), "Spot  " + (SkateCurrentSpotInt + 1) + "/4");
                        GUI.Label(new Rect(Screen.width * .1f, Screen.height * .54f, Screen.width * .4f, Screen.height * .1f), "Trick " + (SkateCurrentTrickInt + 1) + "/5");
                        GUI.Label(new Rect(Screen.width * .5f, Screen.height * .4f, Screen.width * .4f, Screen.height * .5f), "Next Trick:" + "\r\n" + SkateCurrentTrickText);
                        Color tmpcol2 = GUI.color;
                        GUI.color = Color.red;
                        GUI.skin.label.fontSize = (int)(Screen.width * .06f);
                        if (SkateLetters < 1)
                            GUI.color = Color.green;
                        GUI.Label(new Rect(Screen.width * .375f, Screen.height * .22f, Screen.width * .05f, Screen.height * .7f), "S");
                        if (SkateLetters < 2)
                            GUI.color = Color.green;
                        GUI.Label(new Rect(Screen.width * .425f, Screen.height * .22f, Screen.width * .05f, Screen.height * .7f), "K");
                        if (SkateLetters < 3)
                            GUI.color = Color.green;
                        GUI.Label(new Rect(Screen.width * .475f, Screen.height * .22f, Screen.width * .05f, Screen.height * .7f), "A");
                        if (SkateLetters < 4)
                            GUI.color = Color.green;
                        GUI.Label(new Rect(Screen.width * .525f, Screen.height * .22f, Screen.width * .05f, Screen.height * .7f), "T");
                        if (SkateLetters < 5)
                            GUI.color = Color.green;
                        GUI.Label(new Rect(Screen.width * .575f, Screen.height * .22f, Screen.width * .05f, Screen.height * .7f), "E");
                        GUI.color = tmpcol2;
                        GUI.skin.label.fontSize = (int)(Screen.width * .03f);
                        // Next starts closing the window and puts the player back on the spot.
                        // Player control returns only when ContractWindow finishes.
                        if (GUI.Button(new Rect(Screen.width * .35f, Screen.height * .85f, Screen.width * .3f, Screen.height * .1f), "Next"))
                        {
                            StartCoroutine(ContractWindow());
                            LoadSkatePlayerPos();
                        }
                    }
                }
            }
            // Full-screen overlay whose button dismisses it, destroys the ad object and resumes
            // time.
            if (ShowFreeModeAd)
            {
                GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
                if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), "Click to Continue"))
                {
                    ShowFreeModeAd = false;
                    if (Commercial)
                        Destroy(Commercial.gameObject);
                    Time.timeScale = 1;
                    TriedToLoadAd = false;
                }
            }
            else if (ShowAd)
            {
                GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
                GUI.DrawTexture(new Rect(Screen.width * .25f - Screen.height * .01f, Screen.height * .49f, Screen.width * .5f + Screen.height * .02f, Screen.height * .1f), blacktext);
                GUI.DrawTexture(new Rect(Screen.width * .25f, Screen.height * .5f, Screen.width * .5f, Screen.height * .08f), greytext);
                // The bar spans from the last reached threshold to the next one. With
                // HaveSkillPoints 2 that is 36,000 to 66,000, so 51,000 accumulated fills half of
                // the 50%-wide track. At 30 the bar is forced to full.
                int startacum = HaveSkillPoints * 10000 + 4000 * HaveSkillPoints * HaveSkillPoints;
                GUI.Label(new Rect(Screen.width * .05f, Screen.height * .5f, Screen.width * .2f, Screen.height * .1f), startacum.ToString("n0"));
                int endacum = (HaveSkillPoints + 1) * 10000 + 4000 * (HaveSkillPoints + 1) * (HaveSkillPoints + 1);
                GUI.Label(new Rect(Screen.width * .75f, Screen.height * .5f, Screen.width * .2f, Screen.height * .1f), endacum.ToString("n0"));
                float tmpwidth = (Screen.width * .5f) / (endacum - startacum) * (AcumTotal - startacum);
                if (HaveSkillPoints == 30)
                    tmpwidth = Screen.width * .5f;
                GUI.DrawTexture(new Rect(Screen.width * .25f, Screen.height * .5f, tmpwidth, Screen.height * .08f), yeltext);
                GUI.Label(new Rect(Screen.width * .3f, Screen.height * .5f, Screen.width * .4f, Screen.height * .1f), AcumTotal.ToString("n0"));
                string tmptext = "Get another " + (endacum - AcumTotal).ToString("n0") + " accumulated points to earn a new skill point!";
                if (HaveSkillPoints == 30)
                    tmptext = "You have already earned all the skill points.";
                // The messages overwrite each other in order, so a newly earned skill point takes
                // priority over the other two texts.
                if (EarnedSkillPoint)
                    tmptext = "You earned a new skill point!";
                GUI.Label(new Rect(Screen.width * .2f, Screen.height * .3f, Screen.width * .6f, Screen.height * .2f), tmptext);
                // Greys out Back to menu until EnableAtTime. GUI.enabled is restored right after
                // the button.
                if (!(Time.time >= EnableAtTime))
                    GUI.enabled = false;
                if (GUI.Button(new Rect(Screen.width * .35f, Screen.height * .85f, Screen.width * .3f, Screen.height * .1f), "Back to menu"))
                {
                    if (Commercial)
                        Commercial.SendMessage("RequestInterstitialShow");
                    Exitting = true;
                    Time.timeScale = 1;
                    SceneManager.LoadScene(0);
                }
                GUI.enabled = true;
            }
            else if (GameMode == 0 && TimeUp)
            {
                // Timed-round summary. Continue switches to the skill-progress screen and starts
                // its half-second button delay.
                GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
                GUI.Label(new Rect(Screen.width * .2f, Screen.height * .1f, Screen.width * .6f, Screen.height * .4f), EndString);
                // Left and right alignment form two columns of captions and values. Alignment is
                // then set back to UpperCenter for the labels that follow.
                GUI.skin.label.alignment = TextAnchor.UpperLeft;
                GUI.Label(new Rect(Screen.width * .2f, Screen.height * .4f, Screen.width * .4f, Screen.height * .5f), "Earned from challenges: " + "\r\n" + "\r\n" + "Best trick landed: " + "\r\n" + "\r\n" + "Best trick line: " + "\r\n" + "\r\n" + "Times fallen down: ");
                GUI.skin.label.alignment = TextAnchor.UpperRight;
                GUI.Label(new Rect(Screen.width * .6f, Screen.height * .4f, Screen.width * .3f, Screen.height * .5f), ChallengePointsAll.ToString("n0") + "\r\n" + "\r\n" + HighestTrick.ToString("n0") + "\r\n" + "\r\n" + BestTrickLine + "\r\n" + "\r\n" + FallenDownTimes);
                GUI.skin.label.alignment = TextAnchor.UpperCenter;
                if (GUI.Button(new Rect(Screen.width * .35f, Screen.height * .85f, Screen.width * .3f, Screen.height * .1f), "Continue"))
                {
                    ShowAd = true;
                    EnableAtTime = Time.time + 0.5f;
                }
            }
            else
            {
                if (QuitTo != 0)
                {
                    GUI.Box(new Rect(Screen.width * .3f, Screen.height * .3f, Screen.width * .4f, Screen.height * .4f), string.Empty);
                    string question = "exit the game?";
                    // One dialog serves all three confirmations, and only the question text
                    // changes with QuitTo.
                    if (QuitTo == 2)
                        question = "set the Respawn position to here?";
                    if (QuitTo == 3)
                        question = "go to the Respawn position?";
                    GUI.Label(new Rect(Screen.width * .3f, Screen.height * .33f, Screen.width * .38f, Screen.height * .2f), "Are you sure you want to " + question);
                    if (GUI.Button(new Rect(Screen.width * .31f, Screen.height * .55f, Screen.width * .18f, Screen.height * .1f), "Yes"))
                    {
                        // Quit resumes time and shows the preloaded interstitial only if Start
                        // requested one, and then only once.
                        if (QuitTo == 1)
                        {
                            Exitting = true;
                            QuitTo = 0;
                            ShowQuit = false;
                            Time.timeScale = 1;
                            ((PlayerScript)player.GetComponent(typeof(PlayerScript))).enabled = true;
                            if (Commercial && TriedToLoadAd)
                            {
                                Commercial.SendMessage("RequestInterstitialShow");
                                TriedToLoadAd = false;
                            }
                            SceneManager.LoadScene(0);
                        }
                        // Set RP stores the player's current pose in SpawnPos. The menu enables
                        // the button only while the player is grounded.
                        if (QuitTo == 2)
                        {
                            QuitTo = 0;
                            Transform SpawnObj = GameObject.Find("SpawnPos").transform;
                            SpawnObj.position = player.position;
                            SpawnObj.rotation = player.rotation;
                            ShowQuit = false;
                            Time.timeScale = 1;
                            Sounds.GamePaused(false);
                            ((PlayerScript)player.GetComponent(typeof(PlayerScript))).enabled = true;
                        }
                        // Go to RP starts the player's Fall(false) coroutine, moves the player to
                        // SpawnPos, resets camera and trail, and drops any pending trick names.
                        if (QuitTo == 3)
                        {
                            QuitTo = 0;
                            Transform SpawnObj = GameObject.Find("SpawnPos").transform;
                            StartCoroutine(((PlayerScript)player.GetComponent(typeof(PlayerScript))).Fall(false));
                            player.position = SpawnObj.position;
                            player.rotation = SpawnObj.rotation;
                            ((PlayerScript)player.GetComponent(typeof(PlayerScript))).ResetCamAndTrail();
                            LastTricksText = string.Empty;
                            ShowQuit = false;
                            Time.timeScale = 1;
                            Sounds.GamePaused(false);
                            ((PlayerScript)player.GetComponent(typeof(PlayerScript))).enabled = true;
                        }
                    }
                    if (GUI.Button(new Rect(Screen.width * .51f, Screen.height * .55f, Screen.width * .18f, Screen.height * .1f), "No"))
                        QuitTo = 0;
                }
                // The pause menu is shown only when no confirmation is pending, so the two never
                // overlap.
                if (ShowQuit && QuitTo == 0)
                {
                    if (ShowTrickList)
                    {
                        GUI.DrawTexture(new Rect(Screen.width * .05f, Screen.height * .1f, Screen.width * .9f, Screen.width * .45f), TrickListText);
                        if (GUI.Button(new Rect(Screen.width * .4f, Screen.height * .85f, Screen.width * .2f, Screen.height * .1f), "Back"))
                            ShowTrickList = false;
                        // Returning here skips the HUD below while the trick list covers the
                        // screen.
                        return;
                    }
                    GUI.Box(new Rect(Screen.width * .3f, Screen.height * .15f, Screen.width * .4f, Screen.height * .72f), string.Empty);
                    GUI.Label(new Rect(Screen.width * .31f, Screen.height * .15f, Screen.width * .38f, Screen.height * .1f), "Menu");
                    if (GUI.Button(new Rect(Screen.width * .31f, Screen.height * .25f, Screen.width * .38f, Screen.height * .1f), "Show Trick List"))
                        ShowTrickList = true;
                    GUI.Label(new Rect(Screen.width * .31f, Screen.height * .4f, Screen.width * .38f, Screen.height * .1f), "Respawn Position (RP)");
                    if (!((PlayerScript)player.GetComponent(typeof(PlayerScript))).Grounded)
                        GUI.enabled = false;
                    if (GUI.Button(new Rect(Screen.width * .31f, Screen.height * .5f, Screen.width * .19f, Screen.height * .1f), "Set RP"))
                        QuitTo = 2;
                    GUI.enabled = true;
                    if (GUI.Button(new Rect(Screen.width * .5f, Screen.height * .5f, Screen.width * .19f, Screen.height * .1f), "Go to RP"))
                        QuitTo = 3;
                    GUI.Label(new Rect(Screen.width * .31f, Screen.height * .65f, Screen.width * .38f, Screen.height * .1f), "Quit to menu");
                    if (GUI.Button(new Rect(Screen.width * .31f, Screen.height * .75f, Screen.width * .19f, Screen.height * .1f), "Quit"))
                        QuitTo = 1;
                    if (GUI.Button(new Rect(Screen.width * .5f, Screen.height * .75f, Screen.width * .19f, Screen.height * .1f), "Resume"))
                    {
                        ((PlayerScript)player.GetComponent(typeof(PlayerScript))).enabled = true;
                        ShowQuit = false;
                        Time.timeScale = 1;
                        Sounds.GamePaused(false);
                    }
                }
                GUI.skin.label.fontSize = (int)(Screen.width * .035f);
                GUI.color = GUIColor;
                // The timer turns red in the last 10 seconds. Mode 2 shows "Free Run Mode"
                // instead, and its TimeLeft never changes from 180.
                if (!(TimeLeft > 10))
                    GUI.color = Color.red;
                string timetext = TimeString;
                if (GameMode == 2)
                    timetext = "Free Run Mode";
                GUI.Label(new Rect(Screen.width * GUIPositions[9].x, Screen.height * GUIPositions[9].y, Screen.width * GUISizes[9].x, Screen.height * GUISizes[9].y), timetext);
                GUI.color = GUIColor;
                // The score label is hidden in S-K-A-T-E mode, where PointsEarned holds the trick
                // count only once the game has ended.
                if (GameMode != 1)
                    GUI.Label(new Rect(Screen.width * GUIPositions[10].x, Screen.height * GUIPositions[10].y, Screen.width * GUISizes[10].x, Screen.height * GUISizes[10].y), PointsEarnedText);
                GUI.color = tmpcol;
            }
        }
    }
}
