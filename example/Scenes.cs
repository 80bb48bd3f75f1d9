// The host's scenes and prefabs, built in code as the engine's scene files would hold them.
// Art is blank placeholders named after their field; inspector values are plain values chosen to
// fit the scripts.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds in code every prefab and scene the game runs. Register has to run before any scene loads:
/// it makes the points label, ragdoll, camera and player prefabs, then the ad, menu-to-map carrier,
/// ramp and box prefabs, and stores them in static fields that the scene builders at build indices
/// 0, 1, 2 and 7 read later. The menu puts MenuScript and a disabled custom-map editor on its
/// camera. Both maps share an arena, a spawn point and four S-K-A-T-E spots and differ only in
/// where the ramp stands, and the custom map adds a disabled builder. Player and RiderAnimator give
/// the rider the hierarchy, values and transitions that PlayerScript and Host read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The player's ground mask comes from GroundLayer, the rider and ragdoll go on RiderLayer, and
    /// the coping goes on CopingLayer.
    /// </summary>
    public const int GroundLayer = 0, RiderLayer = 8, CopingLayer = 12;

    /// <summary>
    /// Rows follow CategoryNames by index. The menu and Wearables both create one child for each
    /// name here, so adding an item adds it to both models.
    /// </summary>
    public static readonly string[][] Items =
    {
        new[] { "Hat1", "Hat2", "Hat3" },
        new[] { "Shirt1", "ChestNewJacket1", "ChestNewJacket2", "ChestNewJacket3" },
        new[] { "Pants1", "Pants2" },
    };
    static readonly string[] CategoryNames = { "Hat", "Shirt", "Pants" };
    /// <summary>
    /// Player looks up the first three of these by name for PlayerScript, so at least three are
    /// needed.
    /// </summary>
    static readonly string[] UnHooded = { "ChestNewShirt1", "ChestNewShirt2", "ChestNewShirt3" };

    // By the slots that PlayerScript reads: 1-8 air tricks, 9-12 slides, 13-16 the air tricks that
    // Trick 9-12 start.
    public static readonly string[] TrickStateNames = { "Indy", "Melon", "Nosegrab", "Tailgrab", "Method", "Japan", "Stalefish", "Mute", "Slide1", "Slide2", "Slide3", "Slide4", "NosePress", "TailPress", "Airwalk", "Rocket" };
    /// <summary>
    /// Runs parallel to TrickStateNames, as does TrickPoints, with sixteen entries each; the four
    /// slides share one display name.
    /// </summary>
    public static readonly string[] TrickNames = { "Indy", "Melon", "Nosegrab", "Tailgrab", "Method", "Japan", "Stalefish", "Mute", "Slide", "Slide", "Slide", "Slide", "Nose Press", "Tail Press", "Airwalk", "Rocket Air" };
    static readonly int[] TrickPoints = { 100, 100, 120, 120, 150, 150, 200, 200, 120, 120, 120, 120, 150, 150, 250, 250 };

    // Bone paths under rig/root, the same in the model and the ragdoll.
    static readonly string[] Bones =
    {
        "ORG-hips", "ORG-hips/ORG-spine", "ORG-hips/ORG-spine/ORG-chest", "ORG-hips/ORG-spine/ORG-chest/ORG-neck",
        "ORG-hips/ORG-spine/ORG-chest/ORG-neck/Eyes", "ORG-hips/ORG-spine/ORG-chest/ORG-shoulder_L",
        "ORG-hips/ORG-spine/ORG-chest/ORG-shoulder_L/ORG-upper_arm_L", "ORG-hips/ORG-spine/ORG-chest/ORG-shoulder_R",
        "ORG-hips/ORG-spine/ORG-chest/ORG-shoulder_R/ORG-upper_arm_R", "ORG-hips/ORG-thigh_L", "ORG-hips/ORG-thigh_L/ORG-shin_L",
        "ORG-hips/ORG-thigh_L/ORG-shin_L/ORG-foot_L", "ORG-hips/ORG-thigh_R", "MCH-hips_rh_ns_ch", "MCH-hips_rh_ns_ch_001",
        "MCH-shoulder_rh_ns_ch_L", "MCH-shoulder_rh_ns_ch_R", "DEF-hips",
    };

    /// <summary>
    /// Filled by Register: Player reads ptsPfb and ragDollPfb, and the map builders read rampPfb
    /// and boxPfb.
    /// </summary>
    static GameObject menuToMapPfb, adPfb, playerPfb, camPfb, ragDollPfb, ptsPfb, rampPfb, boxPfb;

    // Registers the scenes by build index and builds the prefabs they use.
    public static void Register(bool onPC)
    {
        // Built in order of use: Player stores the label and ragdoll prefabs, and the carrier
        // below stores the player and camera prefabs, so these come first.
        ptsPfb = Prefab(PointsLabel());
        ragDollPfb = Prefab(RagDoll());
        camPfb = Prefab(MainCamera());
        playerPfb = Prefab(Player(onPC));
        adPfb = Obj("AdPfb");
        adPfb.AddComponent<AdScript>();
        Prefab(adPfb);
        menuToMapPfb = Obj("MenuToMapPfb");
        MenuToMap carrier = menuToMapPfb.AddComponent<MenuToMap>();
        carrier.PlayerPfb = playerPfb;
        carrier.MainCamPfb = camPfb;
        carrier.greytext = Tex("greytext");
        carrier.yeltext = Tex("yeltext");
        carrier.blacktext = Tex("blacktext");
        carrier.TrickListText = Tex("TrickListText");
        carrier.PauseText = Tex("PauseText");
        Prefab(menuToMapPfb);
        rampPfb = Prefab(Ramp("Ramp", Vector3.zero));
        boxPfb = Obj("Box");
        // A 4 by 4 block 0.5 high whose collider is raised by half its height, so it rests on the
        // ground at its pivot.
        Solid(boxPfb, new Vector3(4, 0.5f, 4), new Vector3(0, 0.25f, 0));
        Prefab(boxPfb);
        // As the project's layer settings: the rider's body and its ragdoll don't collide.
        Physics.IgnoreLayerCollision(RiderLayer, RiderLayer);
        Engine.Register(0, Menu);
        // The two maps differ only in the ramp: at (0,0,25) facing forward, or at (20,0,10) turned
        // 90 degrees.
        Engine.Register(1, () => Map(new Vector3(0, 0, 25), 0));
        Engine.Register(2, () => Map(new Vector3(20, 0, 10), 90));
        Engine.Register(7, CustomMap);
    }

    static GameObject Prefab(GameObject g) => Engine.MakePrefab(g);

    /// <summary>
    /// Position and rotation are set after parenting, so they are relative to the parent, or world
    /// values when there is none.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, Vector3 pos = default, Vector3 euler = default)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = pos;
        g.transform.localEulerAngles = euler;
        return g;
    }

    static Texture2D Tex(string name) => new Texture2D(1, 1) { name = name };
    static Material Mat(string name) => new Material { name = name };

    static Texture2D[] Texs(string name, int count)
    {
        Texture2D[] list = new Texture2D[count];
        // Names count from 1: Texs("Map", 2) gives Map1 and Map2.
        for (int i = 0; i < count; i++) list[i] = Tex(name + (i + 1));
        return list;
    }

    static BoxCollider Solid(GameObject g, Vector3 size, Vector3 center = default, bool trigger = false)
    {
        BoxCollider b = g.AddComponent<BoxCollider>();
        b.size = size;
        b.center = center;
        b.isTrigger = trigger;
        return b;
    }

    // Hue across, brightness up: the colour picker's picture.
    static Texture2D ColorPicker()
    {
        Texture2D t = new Texture2D(64, 64) { name = "colorPicker" };
        for (int x = 0; x < 64; x++)
            for (int y = 0; y < 64; y++)
            {
                // h runs from 0 to just under 6 across the width and f is its fraction; v runs
                // from 1/64 to 1 up the height, so the bottom row is dark but never black. At x
                // 16, h is 1.5, so sextant 1 gives (0.5, 1, 0) before scaling by v.
                float h = x / 64f * 6, v = (y + 1) / 64f, f = h - (int)h;
                // The six sextants blend red to yellow, to green, to cyan, to blue, to magenta and
                // back toward red.
                float[] c = (int)h switch { 0 => new[] { 1, f, 0 }, 1 => new[] { 1 - f, 1, 0 }, 2 => new[] { 0, 1, f }, 3 => new[] { 0, 1 - f, 1 }, 4 => new[] { f, 0, 1 }, _ => new[] { 1, 0, 1 - f } };
                t.SetPixel(x, y, new Color(c[0] * v, c[1] * v, c[2] * v, 1));
            }
        return t;
    }

    static void Menu()
    {
        // The follow script and the editor start disabled, and the circle starts inactive;
        // MenuScript is left to drive them.
        GameObject cam = Obj("MenuCamera", null, new Vector3(0, 1.3f, -7.5f));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        cam.AddComponent<SmoothFollow>().enabled = false;
        CreateCostumMapScript editor = cam.AddComponent<CreateCostumMapScript>();
        editor.enabled = false;
        editor.Pieces = new[] { rampPfb, boxPfb };
        GameObject circle = Obj("CamCircle", null, new Vector3(0, 0.01f, 0));
        circle.SetActive(false);

        // Turned 180 degrees to face the camera. It has no parent, so the editor's Back button
        // finds it as the root of the first hat and moves it back up by 50.
        GameObject model = Obj("MenuRider", null, Vector3.zero, new Vector3(0, 180, 0));
        Obj("CamPos", model.transform, new Vector3(0, 0.588f, 0));
        MenuScript menu = cam.AddComponent<MenuScript>();
        // One entry for each category, holding that category's item transforms in Items order.
        menu.AllCustomizations = new tmpfornow[Items.Length];
        for (int i = 0; i < Items.Length; i++)
        {
            menu.AllCustomizations[i] = new tmpfornow { name = CategoryNames[i], Custom = new Transform[Items[i].Length] };
            for (int j = 0; j < Items[i].Length; j++)
                menu.AllCustomizations[i].Custom[j] = Obj(Items[i][j], model.transform).transform;
        }
        menu.greytext = Tex("greytext");
        menu.yellowtext = Tex("yellowtext");
        menu.bluetext = Tex("bluetext");
        menu.FiveStars = Tex("FiveStars");
        menu.CheckBoxYes = Tex("CheckBoxYes");
        menu.BackArrow = Tex("BackArrow");
        menu.SkillNames = new[] { "Jump", "Vert Air", "Spin", "Balance", "Speed", "Flip" };
        menu.MenuToMapPfb = menuToMapPfb;
        menu.AdPfb = adPfb;
        menu.AllTips = new[]
        {
            "Hold Space longer to jump higher.", "Release every trick key before you land.",
            "Land with the board along your line, forwards or fakie.", "Five different tricks in a row give a Variety bonus.",
            "Ride up the ramp into the coping for a vert air.", "Spend skill points in More.. to ride better.",
        };
        menu.CustomMats = new[] { Mat("HatMat"), Mat("ShirtMat"), Mat("PantsMat"), Mat("ShoeMat"), Mat("ShirtMat2"), Mat("PantsMat2"), Mat("GloveMat") };
        menu.DesignMat = Mat("DesignMat");
        menu.DesignTextures = Texs("Design", 10);
        menu.MapTextures = Texs("Map", 2);
        menu.colorPicker = ColorPicker();
        menu.colorSelecter = Tex("colorSelecter");
        menu.BlackText = Tex("BlackText");
        menu.OtherGameTexts = Texs("OtherGame", 5);
        menu.ThisGameText = Tex("ThisGameText");
        menu.BoardMat = Mat("BoardMat");
        menu.BindingButtomMat = Mat("BindingButtomMat");
        menu.BindingBackMat = Mat("BindingBackMat");
        menu.BindingStrapsMat = Mat("BindingStrapsMat");
        menu.SkinMats = new[] { Mat("SkinMat1"), Mat("SkinMat2") };
        // Five skin colours, matching the five Skin textures by index.
        menu.SkinColors = new[] { new Color(1, 0.87f, 0.77f), new Color(0.94f, 0.76f, 0.6f), new Color(0.8f, 0.6f, 0.45f), new Color(0.55f, 0.38f, 0.26f), new Color(0.33f, 0.22f, 0.15f) };
        menu.SkinTexts = Texs("Skin", 5);
        menu.CircleTrans = circle.transform;
        menu.GameModeTitles = new[] { "Timed Run", "S-K-A-T-E", "Free Run" };
        // Lines up by index with GameModeTitles: timed run, S-K-A-T-E, free run.
        menu.GameModeText = new[]
        {
            "Three minutes to score as many points as you can. Land lines to bank their points and beat the challenges.",
            "Land the trick shown at each spot. Every fall costs a letter; five letters and the game is over.",
            "Ride the map as long as you like, with no clock and no score kept.",
        };
        menu.TrickListText = Tex("TrickListText");
        menu.PlayGUITextures = new[] { Tex("JumpCircle"), Tex("Special"), Tex("FlipForward"), Tex("FlipBack"), Tex("Forward"), Tex("Back"), Tex("Left"), Tex("Right"), Tex("Pause") };
        menu.ForGUITextures = new[] { Tex("GroundPreview"), Tex("AirPreview") };
        menu.GUIColors = new[] { Color.white, new Color(0, 0, 0), Color.red, Color.green, new Color(0, 0, 1), new Color(1, 1, 0), new Color(0, 1, 1), new Color(1, 0, 1), new Color(0.5f, 0.5f, 0.5f), new Color(1, 0.5f, 0) };
    }

    static GameObject Ground(string name, Vector3 size, Vector3 pos)
    {
        // Ground and walls go on GroundLayer, the only layer in PlayerScript's ground mask.
        GameObject g = Obj(name, null, pos);
        g.layer = GroundLayer;
        Solid(g, size);
        return g;
    }

    // A 30 degree ramp up to a deck, its top edge carrying the coping: forward into the ramp, its
    // pivot at one end as the scripts measure rails and copings from it, and 0.9 below the height
    // that the rider slides at, which puts the board on the lip.
    static GameObject Ramp(string name, Vector3 pos, float heading = 0)
    {
        GameObject ramp = Obj(name, null, pos, new Vector3(0, heading, 0));
        const float angle = 30, length = 6, width = 8;
        // With 30 degrees and length 6, rise is 3 and run is about 5.196.
        float rise = length * (float)Math.Sin(angle * Mathf.Deg2Rad), run = length * (float)Math.Cos(angle * Mathf.Deg2Rad);
        // Centred halfway up and tilted by -30 degrees about x, so it rises toward +z; the
        // collider's -0.1 centre puts its top face on the slope line.
        GameObject slope = Obj("Slope", ramp.transform, new Vector3(0, rise / 2, run / 2), new Vector3(-angle, 0, 0));
        Solid(slope, new Vector3(width, 0.2f, length), new Vector3(0, -0.1f, 0));
        // Centred at z run + 2, about 7.196, with height rise, so the deck's top is at y 3 and it
        // reaches from z 5.196 to 9.196, flush with the slope's top.
        GameObject deck = Obj("Deck", ramp.transform, new Vector3(0, rise / 2, run + 2));
        Solid(deck, new Vector3(width, rise, 4));
        // Pivot at x 4, one end of the edge, turned 180 degrees; the trigger's local centre (4,
        // 0.54, 0) therefore lands at x 0 over the ramp's middle and at y 2.66 + 0.54 = 3.2, 0.2
        // above the deck.
        GameObject coping = Obj("Coping", ramp.transform, new Vector3(width / 2, rise - 0.34f, run), new Vector3(0, 180, 0));
        coping.layer = CopingLayer;
        Solid(coping, new Vector3(width, 0.4f, 0.4f), new Vector3(width / 2, 0.54f, 0), true);
        coping.AddComponent<CopingScript>();
        return ramp;
    }

    static GameObject SpawnPos(Vector3 pos)
    {
        return Obj("SpawnPos", null, pos);
    }

    static void Arena()
    {
        // Ground 200 square with its top at y 0; four walls 6 high close in a 120 square at ±60.
        Ground("Ground", new Vector3(200, 1, 200), new Vector3(0, -0.5f, 0));
        Ground("WallNorth", new Vector3(120, 6, 1), new Vector3(0, 3, 60));
        Ground("WallSouth", new Vector3(120, 6, 1), new Vector3(0, 3, -60));
        Ground("WallEast", new Vector3(1, 6, 120), new Vector3(60, 3, 0));
        Ground("WallWest", new Vector3(1, 6, 120), new Vector3(-60, 3, 0));
    }

    static void Map(Vector3 rampPos, float rampHeading)
    {
        Arena();
        Ramp("Ramp", rampPos, rampHeading);
        // Height 0.64 puts the bottom of the player's collider, 0.64 below its pivot, on the
        // ground's top at y 0.
        SpawnPos(new Vector3(0, 0.64f, 0));
        GameObject parent = Obj("SKATE-Parent");
        SkateParentScript spots = parent.AddComponent<SkateParentScript>();
        spots.SkateSpots = new Transform[4];
        // Eight tricks, each a name and two empty parts.
        string[][] tricks =
        {
            new[] { "Indy", "", "" }, new[] { "Melon", "", "" }, new[] { "Nosegrab", "", "" }, new[] { "Tailgrab", "", "" },
            new[] { "Method", "", "" }, new[] { "Japan", "", "" }, new[] { "180 Indy", "", "" }, new[] { "Stalefish", "", "" },
        };
        for (int i = 0; i < 4; i++)
        {
            // Four spots 20 apart along z -30, from x -30 to x 30, each turned a further 90
            // degrees.
            GameObject spot = Obj("Spot" + (i + 1), parent.transform, new Vector3(-30 + 20 * i, 0.64f, -30), new Vector3(0, 90 * i, 0));
            SKATEScript skate = spot.AddComponent<SKATEScript>();
            skate.AllTricks = new string[5][];
            // Five tricks taken round the list from the spot's own index: spot 1 gets Indy to
            // Method, spot 2 Melon to Japan, spot 4 Tailgrab to Stalefish. Spots share the row
            // arrays rather than copies.
            for (int j = 0; j < 5; j++) skate.AllTricks[j] = tricks[(i + j) % tricks.Length];
            spots.SkateSpots[i] = spot.transform;
        }
    }

    static void CustomMap()
    {
        Arena();
        SpawnPos(new Vector3(0, 0.64f, 0));
        // A 4 by 4 grid of 12-unit cells from here puts pieces at x -18 to 18 and z 10 to 46,
        // inside the walls.
        GameObject map = Obj("CustomMap", null, new Vector3(-18, 0, 10));
        CreateCostumMapScript builder = map.AddComponent<CreateCostumMapScript>();
        builder.Pieces = new[] { rampPfb, boxPfb };
        // Disabled so its editor OnGUI doesn't draw in this scene.
        builder.enabled = false;
    }

    static GameObject PointsLabel()
    {
        GameObject g = Obj("PtsLabel");
        g.AddComponent<GUIText>();
        g.AddComponent<GuiTextScript>();
        return g;
    }

    static GameObject MainCamera()
    {
        GameObject cam = Obj("MainCam");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<SmoothFollow>();
        // The meter starts at the first BalanceMeterPos entry; its BalanceFront child is the
        // needle Host finds by name.
        GameObject meter = Obj("BalanceMeter", cam.transform, new Vector3(0, -0.3f, 1));
        Obj("BalanceFront", meter.transform);
        return cam;
    }

    // The rig that the ragdoll copies bone by bone: the same paths in the model and the ragdoll.
    static void Rig(Transform parent, bool ragdoll)
    {
        GameObject rig = Obj("rig", parent);
        GameObject root = Obj("root", rig.transform);
        foreach (string path in Bones)
        {
            // Each bone is parented to the path without its last segment, so Bones has to list
            // each parent before its children.
            int cut = path.LastIndexOf('/');
            Transform at = cut < 0 ? root.transform : root.transform.Find(path.Substring(0, cut));
            // Local height is 0.1 times the path depth: ORG-spine, at depth 2, sits 0.2 above
            // ORG-hips.
            float y = 0.1f * path.Split('/').Length;
            GameObject bone = Obj(path.Substring(cut + 1), at, new Vector3(0, y, 0));
            // Only the ragdoll's hips get a body and a collider; the other bones are plain
            // transforms.
            if (ragdoll && path == "ORG-hips")
            {
                bone.layer = RiderLayer;
                // The whole ragdoll's mass on its one body.
                bone.AddComponent<Rigidbody>().mass = 20;
                Solid(bone, new Vector3(0.4f, 0.3f, 0.3f));
            }
        }
        Obj("Board", rig.transform, new Vector3(0, 0.05f, 0));
    }

    // The children of the rider model that the items and the ragdoll look up by name.
    static void Wearables(Transform model)
    {
        // Head and Eye are found by name: the ragdoll hides both, and Player gives Eye to
        // PlayerScript.
        Obj("Head", model, new Vector3(0, 1.55f, 0));
        Obj("Eye", model, new Vector3(0, 1.6f, 0.12f));
        foreach (string[] category in Items)
            foreach (string item in category)
            {
                GameObject g = Obj(item, model);
                // Hats are tagged HatTag, and every item starts inactive.
                if (item.StartsWith("Hat")) g.tag = "HatTag";
                g.SetActive(false);
            }
        foreach (string shirt in UnHooded) Obj(shirt, model).SetActive(false);
    }

    static GameObject RagDoll()
    {
        GameObject rag = Obj("RagDollPfb");
        rag.layer = RiderLayer;
        Wearables(rag.transform);
        rag.transform.Find("Head").gameObject.SetActive(false);
        rag.transform.Find("Eye").gameObject.SetActive(false);
        Rig(rag.transform, true);
        return rag;
    }

    static GameObject Player(bool onPC)
    {
        GameObject player = Obj("PlayerPfb");
        player.layer = RiderLayer;
        player.AddComponent<Rigidbody>();
        // The box is 1 high and centred 0.14 down, so it reaches 0.64 below the pivot, the model's
        // own depth, and 0.36 above it.
        Solid(player, new Vector3(0.5f, 1, 1.2f), new Vector3(0, -0.14f, 0));
        // SaltoObj, TurnObj, then NewSkateboard3: Host's path lookups depend on this nesting, and
        // TurnObj becomes PlayerScript.Model.
        GameObject salto = Obj("SaltoObj", player.transform);
        GameObject turn = Obj("TurnObj", salto.transform);
        GameObject model = Obj("NewSkateboard3", turn.transform, new Vector3(0, -0.64f, 0));
        Animator anim = model.AddComponent<Animator>();
        Wearables(model.transform);
        Rig(model.transform, false);
        RiderAnimator(anim);

        GameObject sounds = Obj("Sounds", player.transform);
        SoundScript sound = sounds.AddComponent<SoundScript>();
        sound.Clips = new[] { new AudioClip { name = "jump" }, new AudioClip { name = "land" }, new AudioClip { name = "unused" }, new AudioClip { name = "challenge" } };
        sound.OneShotSource = Obj("OneShot", sounds.transform).AddComponent<AudioSource>();
        sound.DriveSource = Obj("Drive", sounds.transform).AddComponent<AudioSource>();
        sound.SlideSource = Obj("Slide", sounds.transform).AddComponent<AudioSource>();
        Solid(Obj("BikeRail", player.transform), new Vector3(0.3f, 0.3f, 1), new Vector3(0, 0, 0.2f), true);
        GameObject trail = Obj("Trail", player.transform, new Vector3(0, -0.6f, -0.5f));
        trail.AddComponent<TrailRenderer>();

        PlayerScript ps = player.AddComponent<PlayerScript>();
        ps.OnPC = onPC;
        // Only the GroundLayer bit is set; with GroundLayer 0 the value is 1.
        ps.GroundMask = new LayerMask { value = 1 << GroundLayer };
        ps.Model = turn.transform;
        ps.SlopeObj = Obj("SlopeObj", player.transform, new Vector3(0, 0.5f, 0)).transform;
        // Clones give PlayerScript its own arrays, so changes there don't reach the static ones
        // that RiderAnimator reads.
        ps.TrickStateNames = (string[])TrickStateNames.Clone();
        ps.TrickNames = (string[])TrickNames.Clone();
        ps.TrickPoints = (int[])TrickPoints.Clone();
        ps.IsGrab = new bool[16];
        // All sixteen slots, slides included, are flagged as grabs.
        for (int i = 0; i < 16; i++) ps.IsGrab[i] = true;
        ps.TrickTextures = Texs("Trick", 8);
        ps.SelectText = Tex("SelectText");
        ps.JumpCircle1Text = Tex("JumpCircle1Text");
        ps.JumpCircle2Text = Tex("JumpCircle2Text");
        ps.JumpCircle3Text = Tex("JumpCircle3Text");
        ps.JumpCircle4Text = Tex("JumpCircle4Text");
        ps.CircleHighLight = Texs("CircleHighLight", 6);
        ps.FlipForwTexture = Tex("FlipForwTexture");
        ps.FlipBackTexture = Tex("FlipBackTexture");
        ps.JumpTexture = Tex("JumpTexture");
        ps.SpecialTexture = Tex("SpecialTexture");
        ps.SpecialSelect = Tex("SpecialSelect");
        ps.ForwText = Tex("ForwText");
        ps.BackText = Tex("BackText");
        ps.LeftText = Tex("LeftText");
        ps.RightText = Tex("RightText");
        ps.DropDownText = Tex("DropDownText");
        ps.ptsPrefab = ptsPfb;
        // Two meter placements, one below and one above the camera's centre line, with matching
        // rotations below.
        ps.BalanceMeterPos = new[] { new Vector3(0, -0.3f, 1), new Vector3(0, 0.3f, 1) };
        ps.BalanceMeterEul = new[] { Vector3.zero, Vector3.zero };
        ps.TrailRend = trail.transform;
        ps.RagDollPfb = ragDollPfb;
        ps.EyeTransform = model.transform.Find("Eye");
        ps.UnHoodedShirts = new GameObject[3];
        for (int i = 0; i < 3; i++) ps.UnHoodedShirts[i] = model.transform.Find(UnHooded[i]).gameObject;
        return player;
    }

    // The transitions the rider's animator asset holds: Trick n goes from the air to the air trick
    // of slot n (1-8) or n + 4 (9-12), Trick 0 back to Fly; Slide n goes from Fly or a slide to
    // slide n, and 0 back to Fly; Fly true goes from the ground states to Fly, Fly false from Fly
    // or a drop-in to SitIdle.
    static void RiderAnimator(Animator anim)
    {
        HashSet<string> tricks = new HashSet<string>();
        for (int n = 1; n <= 12; n++)
        {
            // Slots 1-8 use states 0-7, and slots 9-12 skip ahead to 12-15: n 9 reads
            // TrickStateNames[12], NosePress.
            string state = TrickStateNames[n <= 8 ? n - 1 : n + 3];
            // A copy for each pass, because the lambda would otherwise capture the shared loop
            // variable and see 13.
            int trick = n;
            // The lambdas read tricks when they are evaluated, so each transition accepts every
            // trick state added by the end of the loop.
            tricks.Add(state);
            anim.Tags[state] = "Trick";
            anim.Transitions.Add((s => s == "Fly" || tricks.Contains(s), state, a => a.GetInteger("Trick") == trick));
        }
        for (int n = 1; n <= 4; n++)
        {
            int slide = n;
            // StartsWith("Slide") matches Slide1 to Slide4, so any slide can switch straight to
            // another.
            anim.Transitions.Add((s => s == "Fly" || s.StartsWith("Slide"), "Slide" + n, a => a.GetInteger("Slide") == slide));
        }
        // Back to Fly once the Slide parameter returns to 0, and once Trick does on the next line.
        anim.Transitions.Add((s => s.StartsWith("Slide"), "Fly", a => a.GetInteger("Slide") == 0));
        anim.Transitions.Add((s => tricks.Contains(s), "Fly", a => a.GetInteger("Trick") == 0));
        // The Sketchy prefix covers every Sketchy state, and the DropDown prefix below works the
        // same way.
        anim.Transitions.Add((s => s == "SitIdle" || s == "Regular" || s == "Jump" || s.StartsWith("Sketchy"), "Fly", a => a.GetBool("Fly")));
        anim.Transitions.Add((s => s == "Fly" || s.StartsWith("DropDown"), "SitIdle", a => !a.GetBool("Fly")));
    }
}
