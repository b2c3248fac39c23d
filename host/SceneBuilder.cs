// The scenes the engine would load: every object the scripts' fields point at, with working
// values, and the GUI prefabs that GuiManager loads from Resources. Art, clips and sounds are
// blank placeholders with their names.
using System.Collections.Generic;
using RProject;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using static Make;

public static class SceneBuilder
{
    /// <summary>
    /// One value sets both the goal's z and Team B's distanceSpawn, so the two always match.
    /// </summary>
    public const float GoalZ = 75f;

    /// <summary>Builds the main scene on a fresh engine and starts it (Awake runs).</summary>
    public static void BuildMain()
    {
        // The engine is reset and the GUI prefabs are registered first, so the Resources paths
        // exist before any script can load them.
        Engine.Reset();
        BuildGuiPrefabs();

        SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
        // Each clip is a blank placeholder that carries only its name, and audioClips holds them
        // in the order of this list.
        string[] clipNames = { "Crowd", "Ambience", "Step", "Whistle", "ChangeLane", "Dribble", "Kick", "Fall", "RefereeBump",
            "RefereeCard", "Win", "FrameHit", "Lose", "Bump", "TimeOut", "GoalCheer", "ButtonClick", "ButtonTap", "Combo" };
        sound.audioClips = new AudioClip[clipNames.Length];
        for (int i = 0; i < clipNames.Length; i++) sound.audioClips[i] = new AudioClip(clipNames[i]);
        sound.effectSource = sound.gameObject.AddComponent<AudioSource>();
        // The effect and music sources are two AudioSources on the same object. Only the music
        // source gets a clip here.
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource.clip = new AudioClip("Music");

        GameObject system = Obj("RSystem");
        RSystem rSystem = system.AddComponent<RSystem>();
        rSystem.gPRSManager = system.AddComponent<GPGSManager>();
        rSystem.admobManager = system.AddComponent<AdmobManager>();

        Obj("TutorialManager").AddComponent<TutorialManager>();
        // The ground box is centred at y -1 with height 2, so its top is at y 0. It spans x -30 to
        // 30 and z -200 to 1200.
        Box(Obj("Ground", null, 0, 0, 0, "Ground"), new Vector3(0, -1, 500), new Vector3(60, 2, 1400), false);

        GameManager game = Obj("GameManager").AddComponent<GameManager>();
        // These are working values set before Awake: times in seconds, plus seven flag sprites.
        game.levelMissionType = new List<int> { 2, 5 };
        game.spritesFlag = Sprites("Flag_VN", "Flag_US", "Flag_US_CA", "Flag_BR", "Flag_GB", "Flag_DE", "Flag_JP");
        game.timePlay = 90;
        game.timeStartup = 3;
        game.timeFinish = 2;
        game.timeTimeOut = 2;
        game.timeDoubleScore = 10;
        game.soundProsess = Obj("SoundProgress").AddComponent<SoundProgress>();
        game.rRoute = Obj("RRoute").AddComponent<RRoute>();

        // After GameManager, so the saved country is loaded before it looks for one.
        Obj("AutoDetectCountry").AddComponent<AutoDetectCountry>();
        BuildGui();
        // The ball comes back through the out parameter so that BuildEffects can attach the ball
        // effects to it.
        game.mainCharacterController = BuildMainCharacter(out BallController ball);
        game.effectProgress = BuildEffects(ball);
        game.teamBController = BuildTeamB();
        game.obstructionController = BuildObstructions();
        game.itemController = BuildItems();
        game.mapController = BuildMap();

        // StartScene comes last, so every field set above is already in place when the scripts'
        // Awake runs.
        Engine.StartScene();
    }

    static void BuildGui()
    {
        GameObject guiRoot = Obj("GuiManager", null, 0, 0, 0, "UI");
        GuiManager gui = guiRoot.AddComponent<GuiManager>();
        GameObject uiCamera = Obj("UICamera", guiRoot.transform, 0, 0, -10, "UI");
        gui.uICamera = uiCamera.AddComponent<Camera>();
        gui.uICamera.orthographic = true;
        // An orthographic size of 720 makes the UI camera 1440 units tall, the same height as the
        // tutorial drag box.
        gui.uICamera.orthographicSize = 720;
        uiCamera.AddComponent<UICamera>();

        GameObject main = Obj("MainUI", guiRoot.transform, 0, 0, 0, "UI");
        MainUIController ui = main.AddComponent<MainUIController>();
        // lblTypeScore gets colour, scale and position tweens, all in group 0. It starts hidden.
        ui.rectTrailRenderer = Obj("TrailRenderer", main.transform, 0, 0, 0, "UI").AddComponent<RectTransform>();
        ui.lblTypeScore = Label("TypeScore", main.transform);
        Tween<TweenColor>(ui.lblTypeScore.gameObject, 0, 0.5f);
        Tween<TweenScale>(ui.lblTypeScore.gameObject, 0, 0.5f);
        Tween<TweenPosition>(ui.lblTypeScore.gameObject, 0, 0.5f);
        ui.lblTypeScore.gameObject.SetActive(false);
        ui.lblTypeGoalScore = Label("TypeGoalScore", main.transform);
        Tween<TweenScale>(ui.lblTypeGoalScore.gameObject, 0, 0.5f);
        ui.lblTypeGoalScore.gameObject.SetActive(false);
        ui.lblTimeStartup = Label("TimeStartup", main.transform);
        Tween<TweenScale>(ui.lblTimeStartup.gameObject, 0, 0.5f);
        // The time-out banner holds a scaling "Time out" label and is hidden until the game shows
        // it.
        ui.goTimeTimeOut = Obj("TimeOutBanner", main.transform, 0, 0, 0, "UI");
        Tween<TweenScale>(Label("TimeOutText", ui.goTimeTimeOut.transform, "Time out").gameObject, 0, 0.5f);
        ui.goTimeTimeOut.SetActive(false);
        ui.tapToContinue = Label("TapToContinue", main.transform, "Tap to continue");
        ui.ball = Obj("BallIcon", main.transform, 0, 0, 0, "UI").AddComponent<SpriteRenderer>();
        ui.ball.sprite = new Sprite("BallIcon");
        // Revive, ResetScore and Exit are buttons only by their label. Click finds a handler on
        // them or on MainUI above them.
        Button("Revive", main.transform);
        Button("ResetScore", main.transform);
        Button("Exit", main.transform);

        GameObject warnings = Obj("Warnings", main.transform, 0, 0, 0, "UI");
        WarningController warningController = warnings.AddComponent<WarningController>();
        warningController.spawnPool = warnings.AddComponent<SpawnPool>();
        warningController.spawnPool.poolName = "Warning";
        // The marker is built without a parent and turned into a prefab before it joins the
        // warning pool's items.
        GameObject marker = Obj("WarningMarker", null, 0, 0, 0, "UI");
        WarningObjectController markerController = marker.AddComponent<WarningObjectController>();
        markerController.A2 = Obj("A2", marker.transform, 0, 0, 0, "UI").AddComponent<SpriteRenderer>();
        markerController.A2.sprite = new Sprite("Exclamation");
        Engine.MakePrefab(marker);
        warningController.poolItems.Add(markerController);
        ui.warningController = warningController;
        gui.mainUIController = ui;

        GameObject noticeRoot = Obj("Notice", null, 0, 0, 0, "UI");
        NoticeViewController notice = noticeRoot.AddComponent<NoticeViewController>();
        // guiAll is the panel that Show checks for "(notice open)". Its title, subtitle and
        // caption labels are set by the notice code.
        notice.guiAll = Obj("NoticePanel", noticeRoot.transform, 0, 0, 0, "UI");
        notice.txtTitle1 = Label("NoticeTitle", notice.guiAll.transform);
        notice.txtTitle2 = Label("NoticeSubtitle", notice.guiAll.transform);
        notice.txtCaption = Label("NoticeCaption", notice.guiAll.transform);
        GameObject okGroup = Obj("OkGroup", notice.guiAll.transform, 0, 0, 0, "UI");
        Button("Ok", okGroup.transform);
        GameObject questionGroup = Obj("QuestionGroup", notice.guiAll.transform, 0, 0, 0, "UI");
        Button("Yes", questionGroup.transform);
        Button("No", questionGroup.transform);
        Button("NoticeBack", notice.guiAll.transform);
        // The groups are listed with the Ok group first and the Yes/No group second. The whole
        // panel starts hidden.
        notice.arrGroup = new[] { okGroup, questionGroup };
        notice.guiAll.SetActive(false);
    }

    static MainCharacterController BuildMainCharacter(out BallController ball)
    {
        GameObject root = Obj("MainCharacter", null, 0, 0, 0, "Player");
        MainCharacterController main = root.AddComponent<MainCharacterController>();

        GameObject playerObject = Obj("Player", root.transform, 0, 0, 0, "Player");
        PlayerController player = playerObject.AddComponent<PlayerController>();
        player.speed = 10;
        player.speedChangeLane = 10;
        // The player's trigger box is centred 1 unit up and is 1.2 wide, 2 tall and 1 deep.
        player.myCollider = Box(playerObject, new Vector3(0, 1, 0), new Vector3(1.2f, 2, 1), true);
        List<AnimationClip> clips = new List<AnimationClip>
        {
            Clip("Player01_Idle_01", 1, true),
            Clip("Player01_Chay_01", 0.8f, true),
            ClipEnd("Player01_QuaTrai_01", 0.3f, "FinishAnimation", Status(PlayerStatus.MovingLeft)),
            ClipEnd("Player01_QuaPhai_01", 0.3f, "FinishAnimation", Status(PlayerStatus.MovingRight)),
            ClipEnd("Player01_Bidonnga_01_Phai", 1.2f, "FinishAnimation", Status(PlayerStatus.Fall)),
            ClipEnd("Player01_Truotte_01", 1.2f, "FinishAnimation", Status(PlayerStatus.Slide)),
            ClipEnd("Player01_Dungtrongtai_01", 1f, "FinishAnimation", Status(PlayerStatus.Amercement)),
            ClipEnd("Player01_DunglainhinTT_01", 1f, "FinishAnimation", Status(PlayerStatus.Revet)),
            Clip("Player01_Thatvong_01", 1.5f, false),
            Clip("Player01_Saukhisut_01", 1, true),
            Clip("Player01_Thua_01", 1.5f, false),
            Clip("Player01_ChienThang_01", 1.5f, false),
            Clip("Player01_ChienThang_02", 1.5f, false),
        };
        // Five kick clips, Sut_01 to Sut_05, each last 1.2 s. BeginKick fires at 0.3 s, KickDone
        // at 0.6 s, and FinishAnimation with the Kick status at the end.
        for (int i = 1; i <= 5; i++)
            clips.Add(Clip("Player01_Sut_0" + i, 1.2f, false, new AnimationEvent("BeginKick", 0.3f),
                new AnimationEvent("KickDone", 0.6f), new AnimationEvent("FinishAnimation", 1.2f, Status(PlayerStatus.Kick))));
        player.anim = Anim(playerObject, clips.ToArray());

        GameObject forward = Obj("PlayerForward", playerObject.transform, 0, 0, 0, "Player");
        // The forward probe is centred 1.5 ahead, so it covers z 1 to 2 in front of the player.
        Box(forward, new Vector3(0, 1, 1.5f), new Vector3(1, 2, 1), true);
        // The probe's trigger gets a kinematic Rigidbody because Unity physics reports trigger
        // contacts only when a Rigidbody is involved.
        Body(forward, true);
        forward.AddComponent<PlayerForwardEvent>().playerController = player;

        // The ball is a child of Player, so it moves with the player unless the game detaches it.
        GameObject ballObject = Obj("Ball", playerObject.transform, 0, 0, 0, "Ball");
        ball = ballObject.AddComponent<BallController>();
        ball.maxSpeed = 30;
        ball.minSpeed = 15;
        ball.distance = 20;
        ball.obj = Obj("BallMesh", ballObject.transform, 0, 0.25f, 0, "Ball");
        List<AnimationClip> ballClips = new List<AnimationClip>();
        foreach (string name in new[] { "Chay_01", "Thatvong_01", "QuaTrai_01", "QuaPhai_01", "Bidonnga_01_Phai", "Truotte_01",
            "Dungtrongtai_01", "DunglainhinTT_01", "Sut_01", "Sut_02", "Sut_03", "Sut_04", "Sut_05" })
            ballClips.Add(Clip("Player01@Player01_" + name, 0.8f, name == "Chay_01"));
        ball.anim = Anim(ballObject, ballClips.ToArray());
        GameObject skin = Obj("Player@Player_skin", ballObject.transform, 0, 0, 0, "Ball");
        // The ball's solid collider sits on the skin child: a 0.4 cube, 0.25 up. The skin also
        // carries a kinematic body with mass 3.
        ball.myCollider = Box(skin, new Vector3(0, 0.25f, 0), new Vector3(0.4f, 0.4f, 0.4f), false);
        Body(skin, true).mass = 3;
        ball.ballForwardEvent = skin.AddComponent<BallForwardEvent>();
        ball.ballForwardEvent.ballController = ball;
        // These links run both ways: player to ball, player to main character, and main character
        // back to player.
        player.ballController = ball;
        player.mainCharacterController = main;
        main.playerController = player;

        GameObject rig = Obj("CameraRig", root.transform);
        CameraController cameraController = rig.AddComponent<CameraController>();
        cameraController.timeChangeLane = 0.3f;
        cameraController.percentLaneWidth = 0.5f;
        cameraController.speedRotate = 3;
        // The camera sits 3.5 up and 6 behind the rig, pitched down 12 degrees.
        GameObject cameraObject = Obj("MainCamera", rig.transform, 0, 3.5f, -6);
        // The MainCamera tag is what Camera.main looks for, and Commands.Screen relies on it.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.localRotation = Quaternion.Euler(12, 0, 0);
        cameraController._camera = cameraObject.AddComponent<Camera>();
        main.cameraController = cameraController;
        return main;
    }

    static EffectProgress BuildEffects(BallController ball)
    {
        EffectProgress effects = Obj("EffectProgress").AddComponent<EffectProgress>();
        effects.Ef_StarFlash = Particles("Ef_StarFlash", effects.transform, false);
        // The two fire effects hang on the ball and each has a disabled trail.
        effects.EF_BallFire_01 = Particles("EF_BallFire_01", ball.transform, true);
        effects.EF_BallFire_02 = Particles("EF_BallFire_02", ball.transform, true);
        // The shield sits on Player, the ball's parent, and starts hidden.
        effects.EF_Shield = Particles("EF_Shield", ball.transform.parent, false);
        effects.EF_Shield.gameObject.SetActive(false);
        GameObject items = Obj("EF_ItemsEffect", ball.transform.parent);
        EffectControlItem itemEffect = items.AddComponent<EffectControlItem>();
        itemEffect.particles = new[] { Particles("EF_ItemSparks", items.transform, false) };
        // The item effect object holds one spark system and starts inactive.
        items.SetActive(false);
        effects.EF_ItemsEffect = items;
        return effects;
    }

    static TeamBController BuildTeamB()
    {
        GameObject root = Obj("TeamB");
        TeamBController teamB = root.AddComponent<TeamBController>();
        teamB.spawnPool = root.AddComponent<SpawnPool>();
        teamB.spawnPool.poolName = "TeamB";
        // Team B's spawn distance is the goal's z. behidLenght is passed on under the name the
        // script uses.
        teamB.distanceSpawn = GoalZ;
        teamB.behidLenght = 8;

        // The defender is built without a parent and then made a prefab. Its body is on the root
        // and its trigger box on a child.
        GameObject enemyObject = Obj("Defender", null, 0, 0, 0, "Enemy");
        EnemyController enemy = enemyObject.AddComponent<EnemyController>();
        enemy.rangeGood = 5;
        enemy.rangePerfect = 2.8f;
        enemy.angle = 70;
        enemy.anim = Anim(enemyObject, Clip("Enemy01_Idle_01", 1, true), Clip("Enemy01_Run_01", 0.8f, true),
            Clip("Enemy01_Slide_01", 0.8f, false), Clip("Enemy01_Fall_01", 1, false));
        Body(enemyObject, true);
        Box(Obj("DefenderBody", enemyObject.transform, 0, 0, 0, "Enemy"), new Vector3(0, 1, 0), new Vector3(1, 2, 0.8f), true);
        Engine.MakePrefab(enemyObject);

        GameObject refereeObject = Obj("Referee", null, 0, 0, 0, "Referee");
        RefereeController referee = refereeObject.AddComponent<RefereeController>();
        referee.rangeGood = 5;
        referee.rangePerfect = 2.8f;
        referee.angle = 70;
        referee.anim = Anim(refereeObject, Clip("Referee01_Idle_01", 1, true), Clip("Referee01_Idle_02", 1, true),
            Clip("Referee01_Idle_03", 1, true), ClipEnd("Referee01_Te_01", 1, "FinishAnim", (int)RefereeStatus.Fall),
            new AnimationClip("Referee01_Phatthedo_01", 1.5f, false, new AnimationEvent("Toot", 1.5f)));
        Box(refereeObject, new Vector3(0, 1, 0), new Vector3(1, 2, 0.8f), true);
        Engine.MakePrefab(refereeObject);
        // The pool lists the defender first and the referee second.
        teamB.poolItems = new List<CharacterController> { enemy, referee };

        teamB.goalController = BuildGoal();
        return teamB;
    }

    static GoalController BuildGoal()
    {
        // The goal line is at z 75, and all the goal's parts below are local to it.
        GameObject goalObject = Obj("Goal", null, 0, 0, GoalZ);
        GoalController goal = goalObject.AddComponent<GoalController>();
        goal.anim = Anim(goalObject, Clip("khung thanh_trai_01", 1, false), Clip("khung thanh_phai_01", 1, false),
            Clip("khung thanh_giua_01", 1, false));

        // The keeper stands 0.5 in front of the line and is turned 180 degrees to face the
        // incoming player.
        GameObject keeperObject = Obj("GoalKeeper", goalObject.transform, 0, 0, -0.5f, "GoalKeeper");
        keeperObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
        GoalkeeperController keeper = keeperObject.AddComponent<GoalkeeperController>();
        keeper.goalController = goal;
        keeper.distanceJump = 1.5f;
        keeper.speedJump = 3;
        keeper.alphaMove = 2;
        keeper.rangePerfect = 1.5f;
        keeper.speedChangeLane = 1.5f;
        List<AnimationClip> keeperClips = new List<AnimationClip> { Clip("GoalKeeper01_Nhungtaicho_01", 1, true) };
        foreach (string step in new[] { "Buoctrai_01", "Buoctrai_02", "Buocphai_01", "Buocphai_02" })
            keeperClips.Add(Clip("GoalKeeper01_" + step, 0.6f, true));
        foreach (string dive in new[] { "Chupgoctrentrai_01", "Chupgiuatren_01", "Chupgoctrenphai_01", "Chupngangbung_01",
            "Chupgocduoitrai_01", "Chupsatdat_01", "Chupgocduoiphai_01", "Thang_01", "Thang_02", "Thua_01", "Thua_02" })
            keeperClips.Add(Clip("GoalKeeper01_" + dive, 1, false));
        keeper.anim = Anim(keeperObject, keeperClips.ToArray());
        Box(Obj("KeeperBody", keeperObject.transform, 0, 0, 0, "GoalKeeper"), new Vector3(0, 0.9f, 0), new Vector3(1.2f, 1.8f, 0.6f), false);
        goal.goalKeeperController = keeper;

        // DetectBall stands 4 units out, at world z 71: a thin trigger 12 wide and 3 tall.
        GameObject detect = Obj("DetectBall", goalObject.transform, 0, 0, -4);
        detect.tag = "DetectBall";
        Box(detect, new Vector3(0, 1.5f, 0), new Vector3(12, 3, 0.5f), true);
        keeper.detectBallController = detect.AddComponent<DetectBallController>();

        // KickDetect, 1 unit out, is 7.3 by 2.44, the size of the mouth. It is on the Ignore
        // Raycast layer.
        GameObject kickDetect = Obj("KickDetect", goalObject.transform, 0, 0, -1, "Ignore Raycast");
        goal.kickDetectCollider = Box(kickDetect, new Vector3(0, 1.22f, 0), new Vector3(7.3f, 2.44f, 0.1f), true);

        // InsideGoal covers local z 1 to 3, behind the mouth and just as wide and tall.
        Box(Obj("InsideGoal", goalObject.transform), new Vector3(0, 1.22f, 2), new Vector3(7.3f, 2.44f, 2), true)
            .gameObject.AddComponent<InsideGoalController>().goalController = goal;
        // The nets cover local z 3 to 5 in three sections with no gaps between them. Left runs
        // from x -3.7 to -1.2, centre from -1.2 to 1.2, and right from 1.2 to 3.7.
        Part(goalObject, "NetLeft", "Left", new Vector3(-2.45f, 1.22f, 4), new Vector3(2.5f, 2.44f, 2));
        Part(goalObject, "NetCenter", "Center", new Vector3(0, 1.22f, 4), new Vector3(2.4f, 2.44f, 2));
        Part(goalObject, "NetRight", "Right", new Vector3(2.45f, 1.22f, 4), new Vector3(2.5f, 2.44f, 2));
        // The posts at x ±3.75 are 0.2 thick, so their inner faces are at ±3.65, right at the edge
        // of the 7.3-wide mouth.
        Part(goalObject, "FrameLeft", "FrameSide", new Vector3(-3.75f, 1.27f, 0), new Vector3(0.2f, 2.54f, 0.2f));
        Part(goalObject, "FrameRight", "FrameSide", new Vector3(3.75f, 1.27f, 0), new Vector3(0.2f, 2.54f, 0.2f));
        // The crossbar is centred at 2.54 and is 0.2 thick, so its underside is at 2.44, the
        // mouth's height.
        Part(goalObject, "Crossbar", "FrameBar", new Vector3(0, 2.54f, 0), new Vector3(7.7f, 0.2f, 0.2f));
        // The Enroll boxes surround the goal. Left runs from x -12 to -4, right from 4 to 12, back
        // covers z 6 to 8, and top covers y 4 to 6.
        Box(Obj("EnrollLeft", goalObject.transform, 0, 0, 0, "Enroll"), new Vector3(-8, 2, 2), new Vector3(8, 4, 8), false);
        Box(Obj("EnrollRight", goalObject.transform, 0, 0, 0, "Enroll"), new Vector3(8, 2, 2), new Vector3(8, 4, 8), false);
        Box(Obj("EnrollBack", goalObject.transform, 0, 0, 0, "Enroll"), new Vector3(0, 2, 7), new Vector3(24, 4, 2), false);
        Box(Obj("EnrollTop", goalObject.transform, 0, 0, 0, "Enroll"), new Vector3(0, 5, 2), new Vector3(24, 2, 8), false);
        // The Kickline trigger is 15 in front of the goal, at world z 60.
        Box(Obj("Kickline", goalObject.transform, 0, 0, -15, "Kickline"), new Vector3(0, 1, 0), new Vector3(12, 2, 1), true);
        return goal;
    }

    static void Part(GameObject goal, string name, string tag, Vector3 center, Vector3 size)
    {
        // Each part goes on the OutsideGoal layer with the given tag and a solid box.
        GameObject part = Obj(name, goal.transform, 0, 0, 0, "OutsideGoal");
        part.tag = tag;
        Box(part, center, size, false);
    }

    static ObstructionController BuildObstructions()
    {
        GameObject root = Obj("Obstructions");
        ObstructionController obstructions = root.AddComponent<ObstructionController>();
        obstructions.spawnPool = root.AddComponent<SpawnPool>();
        obstructions.spawnPool.poolName = "Obstruction";
        GameObject water = Obj("Water", null, 0, 0, 0, "Water");
        ObstructionObjectController waterController = water.AddComponent<ObstructionObjectController>();
        waterController.rangeGood = 4;
        waterController.rangePerfect = 1.2f;
        waterController.angle = 60;
        // The water is a thin 2 × 2 trigger lying on the ground. It is made a prefab and is the
        // only obstruction in the pool.
        Box(water, new Vector3(0, 0.1f, 0), new Vector3(2, 0.2f, 2), true);
        Engine.MakePrefab(water);
        obstructions.poolItems.Add(waterController);
        return obstructions;
    }

    static ItemController BuildItems()
    {
        // The item holder starts at z 18, and each item sits at its origin.
        GameObject root = Obj("Items", null, 0, 0, 18);
        ItemController items = root.AddComponent<ItemController>();
        items.percent = 50;
        // The three percents add up to 100 and follow the order of the item types below:
        // ExtraScore, FireBall, Shield.
        items.percents = new List<float> { 50, 30, 20 };
        items.maxItems = 3;
        foreach (ItemType type in new[] { ItemType.ExtraScore, ItemType.FireBall, ItemType.Shield })
        {
            GameObject itemObject = Obj("Item" + type, root.transform);
            ItemObjectController item = itemObject.AddComponent<ItemObjectController>();
            item.itemType = type;
            item.number = 1;
            item.speed = 2;
            // Each item's localAlphaX is one lane width.
            item.localAlphaX = RDefine.LANE_WIDTH;
            Box(itemObject, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 1), true);
            // Items start inactive, so Show lists none until the game turns one on.
            itemObject.SetActive(false);
            items.itemObjectController.Add(item);
        }
        return items;
    }

    static MapController BuildMap()
    {
        GameObject root = Obj("Map");
        MapController map = root.AddComponent<MapController>();
        map.forwardLenght = 100;
        map.behidLenght = 20;
        // Both pooled pieces are given a length of 10.
        map.Lenght = new List<float> { 10, 10 };
        map.spawnPool = root.AddComponent<SpawnPool>();
        map.spawnPool.poolName = "Map";
        GameObject road = Obj("Road");
        GameObject fence = Obj("Fence");
        Engine.MakePrefab(road);
        Engine.MakePrefab(fence);
        // The road and fence prefabs are empty objects, listed road first. Show reports their
        // spawned copies.
        map.poolItems = new List<GameObject> { road, fence };
        // The stadium is placed at z 150, twice the goal's distance.
        map.staticStadium = Obj("Stadium", null, 0, 0, 150);
        return map;
    }

    static void BuildGuiPrefabs()
    {
        GameObject menuObject = Screen("Menu");
        MenuController menu = menuObject.AddComponent<MenuController>();
        menu.lbBest = Label("BestScore", menuObject.transform);
        menu.spIconCup = Picture("BestCup", menuObject.transform);
        menu.ListSpriteBestScore = Sprites("TrophyFirst", "TrophySteel", "TrophyBronze", "TrophySilver", "TrophyGold");
        foreach (string button in new[] { "Play", "Setting", "Achievement", "Leaderboard" }) Button(button, menuObject.transform);
        // Each screen is registered under the Resources path that GuiManager loads it from.
        Resources.Register("Prefabs/Gui/Menu", menuObject);

        GameObject shopObject = Screen("BoostShop");
        BoostViewController shop = shopObject.AddComponent<BoostViewController>();
        shop.arrItemView = new BoostItemViewController[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject rowObject = Obj("BoostRow" + i, shopObject.transform, 0, 0, 0, "UI");
            BoostItemViewController row = rowObject.AddComponent<BoostItemViewController>();
            // Row i takes ItemType i, so rows 0, 1 and 2 use the first three types in order.
            row.mytype = (ItemType)i;
            row.lbName = Label("Name" + i, rowObject.transform);
            row.lbDes = Label("Description" + i, rowObject.transform);
            row.lbAmount = Label("Amount" + i, rowObject.transform);
            row.btnUse = Button("Use" + i, rowObject.transform);
            row.btnUsed = Button("Used" + i, rowObject.transform);
            row.btnBuy = Button("Buy" + i, rowObject.transform);
            Button("Info" + i, rowObject.transform);
            row.anim = Anim(rowObject, Clip("AnimBtnInfoShow", 0.3f, false), Clip("AnimBtnInfoHide", 0.3f, false));
            GameObject info = Obj("InfoPanel" + i, rowObject.transform, 0, 0, 0, "UI");
            // The info panel starts scaled to zero, which keeps its buttons out of Show. Tween
            // group 1 scales it up to one, and group 2 scales it back to zero.
            info.transform.localScale = Vector3.zero;
            TweenScale open = Tween<TweenScale>(info, 1, 0.3f);
            open.from = Vector3.zero;
            open.to = Vector3.one;
            TweenScale close = Tween<TweenScale>(info, 2, 0.3f);
            close.from = Vector3.one;
            close.to = Vector3.zero;
            Button("InfoOpen" + i, info.transform);
            Button("InfoClose" + i, info.transform);
            shop.arrItemView[i] = row;
        }
        Button("Back", shopObject.transform);
        Button("Play", shopObject.transform);
        Resources.Register("Prefabs/Gui/BoostViewController", shopObject);

        GameObject settingObject = Screen("Setting");
        SettingController setting = settingObject.AddComponent<SettingController>();
        setting.music = Obj("Music", settingObject.transform, 0, 0, 0, "UI").AddComponent<Toggle>();
        setting.sound = Obj("Sound", settingObject.transform, 0, 0, 0, "UI").AddComponent<Toggle>();
        Button("SettingExit", settingObject.transform);
        Resources.Register("Prefabs/Gui/Setting", settingObject);

        GameObject pauseObject = Screen("Pause");
        pauseObject.AddComponent<PauseController>();
        foreach (string button in new[] { "Resume", "PauseSetting", "PauseExit" }) Button(button, pauseObject.transform);
        Resources.Register("Prefabs/Gui/Pause", pauseObject);

        BuildScoreTable();
        BuildResult();
    }

    static void Flag(string name, Transform parent, bool home, Image flag, Text nameflag)
    {
        FlagViewController view = Obj(name, parent, 0, 0, 0, "UI").AddComponent<FlagViewController>();
        view.isHome = home;
        view.flag = flag;
        view.nameflag = nameflag;
    }

    static void BuildScoreTable()
    {
        GameObject tableObject = Screen("ScoreTable");
        ScoreTableController table = tableObject.AddComponent<ScoreTableController>();
        table.Name1 = Label("HomeName", tableObject.transform);
        table.Name2 = Label("GuestName", tableObject.transform);
        table.Score = Label("Score", tableObject.transform);
        table.Time = Label("Time", tableObject.transform);
        // TimeAlert is passed on as an object, holding a fixed "Hurry up!" text.
        table.obTimeOut = Label("TimeAlert", tableObject.transform, "Hurry up!").gameObject;
        // Each flag view points at its own image and at the same name label the table uses.
        Flag("HomeFlag", tableObject.transform, true, Picture("HomeFlagImage", tableObject.transform), table.Name1);
        Flag("GuestFlag", tableObject.transform, false, Picture("GuestFlagImage", tableObject.transform), table.Name2);
        Button("PauseButton", tableObject.transform);

        BoostIngameViewController boosts = Obj("BoostIngame", tableObject.transform, 0, 0, 0, "UI").AddComponent<BoostIngameViewController>();
        boosts.BoostActive = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            // Boost image i is named after (ItemType)i for i from 0 to 3. Each gets its own tween
            // group i, scaling from 1.5.
            boosts.BoostActive[i] = Picture("BoostActive" + (ItemType)i, boosts.transform);
            Tween<TweenScale>(boosts.BoostActive[i].gameObject, i, 0.3f).from = Vector3.one * 1.5f;
        }
        boosts.slider = Obj("TimeBar", boosts.transform, 0, 0, 0, "UI").AddComponent<Slider>();

        GameObject tutorialObject = Obj("Tutorial", tableObject.transform, 0, 0, 0, "UI");
        TutorialViewController tutorial = tutorialObject.AddComponent<TutorialViewController>();
        tutorial.arrGoTutorial = new[]
        {
            Label("TutorialSwipeLeft", tutorialObject.transform, "Swipe left to dodge").gameObject,
            Label("TutorialSwipeRight", tutorialObject.transform, "Swipe right to dodge").gameObject,
            Label("TutorialKick", tutorialObject.transform, "Draw from the player to the goal to kick").gameObject,
        };
        // There are three delays, as many as the tutorial labels.
        tutorial.arrDelay = new[] { 8.5f, 1.5f, 0.5f };
        // The drag box is 810 × 1440, matching the UI camera's full height.
        tutorial.boxDetectDrag = Box(tutorialObject, Vector3.zero, new Vector3(810, 1440, 1), true);
        Resources.Register("Prefabs/Gui/ScoreTable", tableObject);
    }

    static void BuildResult()
    {
        GameObject resultObject = Screen("Result");
        ResultViewController result = resultObject.AddComponent<ResultViewController>();
        Transform t = resultObject.transform;
        // goUI is the screen root itself, not a child.
        result.goUI = resultObject;
        result.lbDate = Label("Date", t);
        result.lbScore = Label("ResultScore", t);
        result.spFlagTeam1 = Picture("HomeFlagImage", t);
        result.lbNameTeam1 = Label("HomeName", t);
        result.spFlagTeam2 = Picture("GuestFlagImage", t);
        result.lbNameTeam2 = Label("GuestName", t);
        // The result's flag views reuse the images and name labels just created.
        Flag("HomeFlag", t, true, result.spFlagTeam1, result.lbNameTeam1);
        Flag("GuestFlag", t, false, result.spFlagTeam2, result.lbNameTeam2);
        result.lbGoal = Label("Goals", t);
        result.lbGoalPoint = Label("GoalPoints", t);
        result.lbGood = Label("Passes", t);
        result.lbGoodPoint = Label("PassPoints", t);
        result.lbPerfect = Label("NearMisses", t);
        result.lbPerfectPoint = Label("NearMissPoints", t);
        result.lbFinalScore = Label("FinalScore", t);
        result.lbBestScore = Label("BestScore", t);
        result.lbBestScoreNew = Label("NewBestScore", t);
        // The new-best label's tween is in group 1 and scales from double size.
        Tween<TweenScale>(result.lbBestScoreNew.gameObject, 1, 0.5f).from = Vector3.one * 2;
        result.goX2 = Label("X2", t, "x2").gameObject;
        result.spIconCup = Picture("Cup", t);
        result.spIconCupNew = Picture("NextCup", t);
        result.spritesCup = Sprites("TrophyFirst", "TrophySteel", "TrophyBronze", "TrophySilver", "TrophyGold");
        foreach (string button in new[] { "New", "ResultMenu", "ResultLeaderboard", "ResultAchievement", "Rate" }) Button(button, t);
        Resources.Register("Prefabs/Gui/Result", resultObject);
    }

    /// <summary>The test scene that ProcessPlay drives: the stadium, the enemy manager and a
    /// PlayerMain changing lanes by the arrow keys.</summary>
    public static void BuildTest()
    {
        Engine.Reset();
        // EVR_Stadium_Floor is the object whose rotation ShowTestScene reports.
        Obj("EVR_Stadium_Floor");
        Obj("EVR_Stadium_Baner");
        StadiumManager stadium = Obj("Stadium").AddComponent<StadiumManager>();
        stadium.laneSpace = 3.592294f;
        GameObject playerObject = Obj("PlayerMain");
        PlayerMain player = playerObject.AddComponent<PlayerMain>();
        player.stadium = stadium;
        // The 0.4 s lane move is as long as the 0.4 s QuaTrai and QuaPhai clips below.
        player.moveLeftRightTime = 0.4f;
        player.targetLane = 1;
        Anim(playerObject, Clip("Player_Chay_01", 0.8f, true), Clip("Player_QuaTrai_01", 0.4f, false), Clip("Player_QuaPhai_01", 0.4f, false));
        ProcessPlay process = Obj("ProcessPlay").AddComponent<ProcessPlay>();
        process.stadiumManager = stadium;
        process.enemyManager = Obj("EnemyManager").AddComponent<TeamBController>();
        process.player = player;
        // As in BuildMain, the scene starts only after ProcessPlay has its stadium, enemy manager
        // and player.
        Engine.StartScene();
    }
}
