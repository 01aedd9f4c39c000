/*
 * Builds each scene in code when Host loads it by name, because Host.Start and every scene load
 * call Build. Obj and Add make GameObjects that register themselves in Host.objects, Asset makes
 * bare named objects, and the scene builders wire the scripts' fields to them. Main Scene links
 * one camera, HUD and train rig to ten levels, each with its own chain of tracks, passengers and a
 * yacht. Objects created inactive stay out of Find, Awake and Start until something activates
 * them.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using ZenFulcrum.Track;

/// <summary>
/// What the game's scene files hold: each scene's objects, with every field that its scripts read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Order counts: Host.Start loads Names[0], Application.LoadLevel indexes this array, and
    /// loadedLevel reports a scene's position in it.
    /// </summary>
    public static readonly string[] Names = { "Main Menu", "LevelSelection", "Loading", "Main Scene" };

    public static void Build(string scene)
    {
        // A name not listed here builds nothing, which leaves the scene empty.
        switch (scene)
        {
            case "Main Menu":
                MainMenu();
                break;
            case "LevelSelection":
                // Ten buttons, Level1 to Level10, are made as children of the manager.
                // LevelManger's Start enables the first UnlockedLevels of them, and SelectLevel
                // takes a 1-based number.
                var levels = Add<LevelManger>("LevelManger");
                levels.levelButtons = new Button[10];
                for (int i = 0; i < 10; i++)
                    levels.levelButtons[i] = Add<Button>("Level" + (i + 1), levels.transform);
                break;
            case "Loading":
                Add<Loading>("Loading");
                break;
            case "Main Scene":
                MainScene();
                break;
        }
    }

    /// <summary>
    /// An inactive object, and every child below it, is missed by GameObject.Find and by the frame
    /// loop until SetActive(true) is called on it.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// A bare named asset of which only the name is read; for example, the sound stub prints the
    /// clip's name when it is played.
    /// </summary>
    static T Asset<T>(string name) where T : Object, new() => new T { name = name };

    static Transform Point(string name, Transform parent, float x, float z)
    {
        var point = Obj(name, parent).transform;
        point.position = new Vector3(x, 0, z);
        return point;
    }

    /// <summary>
    /// A null next makes an end of line: the cart stub stops at the track's length there instead of
    /// passing on.
    /// </summary>
    static Track MakeTrack(string name, Transform level, Track next, float length)
    {
        var track = Add<Track>(name, level);
        track._nextTrack = next;
        track.length = length;
        return track;
    }

    static void MainMenu()
    {
        var menu = Add<GameStart>("GameStart");
        var canvas = Add<Canvas>("Canvas").transform;
        menu.RateWind = Add<Image>("RateWindow", canvas, false).gameObject;
        menu.ExitWind = Add<Image>("ExitWindow", canvas).gameObject;
        menu.NativePnl = Add<Image>("NativePanel", canvas).gameObject;
        Add<Button>("Play", canvas);
        menu.vol = Add<Button>("Volume", canvas);
        menu.VolumeButton = menu.vol.gameObject;
        menu.VolumeOnB = Asset<Sprite>("VolumeOn");
        menu.VolumeOff = Asset<Sprite>("VolumeOff");
        // The volume button carries its own Image, which shows the VolumeOn sprite at start.
        menu.VolumeButton.AddComponent<Image>().sprite = menu.VolumeOnB;
        menu.rate = Add<Button>("Rate", canvas);
        menu.mor = Add<Button>("More", canvas);
        menu.exit = Add<Button>("Exit", canvas);
        menu.Sound_Touch = Asset<AudioClip>("touch");
        menu.cam = Add<Camera>("Camera");
    }

    static void MainScene()
    {
        var game = Add<GameController>("GameController");
        game.gameObject.AddComponent<AudioSource>();
        game.trainHorn = Asset<AudioClip>("horn");
        var gui = Add<GuiControl>("GuiControl");
        gui.btn_Sound = Asset<AudioClip>("button");

        var player = Add<TrainController>("Train");
        game._PlayerTrain = player.gameObject;
        // Cart, body and controller share the train object, and the cart stub stops moving while
        // the body's constraints are FreezeAll.
        player.gameObject.AddComponent<TrackCart>();
        player.gameObject.AddComponent<Rigidbody>();
        player.gameObject.AddComponent<AudioSource>();
        Add<Animator>("LeftDoor", player.transform);
        Add<Animator>("RightDoor", player.transform);
        player.m_TrainSound = Add<AudioSource>("EngineSound", player.transform).transform;
        player.Explosion = Obj("Explosion", player.transform, false);
        player.fire = Obj("Fire", player.transform, false);
        player.warning_music = Asset<AudioClip>("warning");
        player.AccelerationSpeed = 30;
        player.BrakeSpeed = 30;

        player.mainCam = Add<Camera>("MainCamera");
        var follow = player.mainCam.gameObject.AddComponent<SmoothFollw>();
        follow.target = player.transform;
        // Both damping fields are non-public on SmoothFollw, so they are set through reflection. A
        // renamed field makes GetField return null, and this line then throws.
        foreach (var damping in new[] { "rotationDamping", "heightDamping" })
            typeof(SmoothFollw).GetField(damping, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(follow, 2f);
        player.frontCam = Add<Camera>("FrontCamera", player.transform);
        player.subwaycam = Add<Camera>("SubwayCamera", null, false);
        game.cams = new[] { player.mainCam, player.frontCam };

        var hud = Add<Canvas>("HUD").transform;
        game.staionTextBar = Add<Text>("StationName", hud);
        game.timeText = Add<Text>("Time", hud);
        game.scoreMenu = Add<Text>("TotalScore", hud);
        game.pause_Btn = Add<Button>("Pause", hud);
        game.cm1 = Add<Button>("MainView", hud);
        // Only MainView starts visible; FrontView and the dashboard start hidden.
        game.cm2 = Add<Button>("FrontView", hud, false);
        game.Dashbord = Obj("Dashboard", hud, false);
        // These texts sit under the hidden dashboard, so they count as inactive and show omits
        // them until the dashboard is activated.
        player.speed2 = Add<Text>("Speed2", game.Dashbord.transform);
        player.speedLmt2 = Add<Text>("SpeedLimit2", game.Dashbord.transform);
        game.trainControlls = Obj("Controls", hud);
        var controls = game.trainControlls.transform;
        player.acceleration_slider = Add<Slider>("Acceleration", controls);
        player.brake_slider = Add<Slider>("Brake", controls);
        player.acc_img = Add<Image>("AccelerationFill", controls);
        player.acc_baseImg = Add<Image>("AccelerationBase", controls);
        player.speed = Add<Text>("Speed", controls);
        player.speedLmt_txt = Add<Text>("SpeedLimit", controls);
        player.speed_Warning = Add<Image>("SpeedWarning", hud);
        player.p_barBas = Add<Image>("ParkingBar", hud).gameObject;
        player.p_bar = Add<Image>("ParkingFill", player.p_barBas.transform);
        // Image fill defaults to 1, so the parking bar is emptied here.
        player.p_bar.fillAmount = 0;
        player.turn = Add<Button>("TurnButton", hud, false);
        gui.hintWindow = Add<Image>("HintWindow", hud).gameObject;
        gui.TimeHint = Add<Image>("TimeHint", hud).gameObject;
        gui.nativePnl = Add<Image>("NativePanel", hud).gameObject;
        game.pauseCanvas = Add<Canvas>("PauseCanvas");
        gui.pausWindow = Add<Image>("PauseWindow", game.pauseCanvas.transform, false).gameObject;
        game.LevelUpCanvas = Add<Canvas>("LevelUpCanvas");
        game.lavelUpScore = Add<Text>("LevelUpScore", game.LevelUpCanvas.transform);
        game.LevelFailCanvas = Add<Canvas>("LevelFailCanvas");
        game.levelFailScore = Add<Text>("LevelFailScore", game.LevelFailCanvas.transform);

        var other = Add<train>("OtherTrain");
        other.speed = 10;
        other.target = Point("OtherTrainTarget", null, 0, 200);
        // A one-item array; the drop passenger starts inactive, and its Animator is added
        // afterwards.
        player.dropP = new[] { Add<DropPassanger>("DropPassenger", null, false).gameObject };
        player.dropP[0].AddComponent<Animator>();
        // Each trigger is a root object whose name equals its tag, so the trigger commands find it
        // by name and scripts by tag. All of them sit at the origin except InTarget1.
        foreach (var trigger in new[] { "Station", "eStation", "Fall", "Warning", "stop", "sign", "OutTarget1", "InTarget1", "OutTarget2", "OuterPoint1", "dropPoint" })
            Obj(trigger).tag = trigger;
        GameObject.Find("InTarget1").transform.position = new Vector3(0, 0, 4);
        player._subwayPoint = MakeTrack("Subway", null, null, 100);

        game._levels = new GameObject[10];
        game._trainPos = new GameObject[10];
        game.startingTracks = new Track[10];
        game.mytime = new int[10];
        game.stationText = new string[10];
        player.speedLimits = new int[10];
        // Both fields share one array, so an entry written through either field is seen through
        // the other.
        player._CruntTrack = player._yachtCheckTrack = new Track[10];
        player._checkTracks = new Track[10];
        player._NextTracks = new Track[10];
        player._stopTracks = new Track[10];
        // Per level i, counted from 0: time is 120 + 10i and the speed limit is 60 + 5i. So level
        // 3 (i = 2) gets 140 and 70, the text Station 3, and a train start at x = 200.
        for (int i = 0; i < 10; i++)
        {
            var level = Obj("Level" + (i + 1)).transform;
            game._levels[i] = level.gameObject;
            game._trainPos[i] = Point("TrainPosition", level, i * 100, 0).gameObject;
            game.mytime[i] = 120 + 10 * i;
            game.stationText[i] = "Station " + (i + 1);
            player.speedLimits[i] = 60 + 5 * i;
            // Tracks are made last-first so that each next track already exists: Start → Turn →
            // Junction → DeadEnd, and separately Branch → Stop. Nothing built here links into
            // Branch.
            player._stopTracks[i] = MakeTrack("Stop", level, null, 50);
            player._NextTracks[i] = MakeTrack("Branch", level, player._stopTracks[i], 100);
            player._checkTracks[i] = MakeTrack("Junction", level, MakeTrack("DeadEnd", level, null, 100), 100);
            player._CruntTrack[i] = MakeTrack("Turn", level, player._checkTracks[i], 100);
            game.startingTracks[i] = MakeTrack("Start", level, player._CruntTrack[i], 100);
            for (int p = 0; p < 2; p++)
                Add<Passengers>("Passenger", level).gameObject.AddComponent<Animator>();
            Add<LastPassenger>("LastPassenger", level);
            // The yacht starts at the origin, tagged yacht, with two waypoints at x = 50 and z =
            // 20 and 40.
            var yacht = Add<followWayPoint>("yacht", level);
            yacht.gameObject.tag = "yacht";
            yacht.speed = 5;
            yacht.waypoints = new[] { Point("Waypoint1", level, 50, 20), Point("Waypoint2", level, 50, 40) };
        }
        // Only level 2 (index 1) takes a detour: Start → Subway → that level's Turn, which
        // replaces its direct link to Turn.
        game.startingTracks[1]._nextTrack = player._subwayPoint;
        player._subwayPoint._nextTrack = player._CruntTrack[1];
    }
}
