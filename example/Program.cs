// The host's part, played on the Unity stand-in of stubs/: builds the scenes "mainmenu" and "gameplay"
// with the objects and inspector values of the game, takes saved PlayerPrefs as KEY=VALUE arguments,
// loads "mainmenu" and reads the player's taps as typed commands (click, drive, wait, show) from
// standard input. Every result comes from the scripts in src/.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs Begin once, then treats every line of standard input as one command until input ends,
    /// printing only the replies that are not null.
    /// </summary>
    public static void Main(string[] args)
    {
        Begin(args);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var said = Do(line);
            if (said != null) Console.WriteLine(said);
        }
    }

    /// <summary>
    /// Scene builders go in build order, so index 0 is "mainmenu" and index 1 is "gameplay". Saved
    /// prefs are cleared so that each call starts fresh. Each argument is split on '=', so "SM=4"
    /// becomes SetInt("SM", 4). A value that is not an integer, or an argument with no '=', ends in
    /// an exception.
    /// </summary>
    public static void Begin(params string[] prefs)
    {
        Engine.Scenes = new (string, Action)[] { ("mainmenu", MainMenu), ("gameplay", GamePlay) };
        PlayerPrefs.Saved.Clear();
        foreach (var pref in prefs.Select(p => p.Split('=')))
            PlayerPrefs.SetInt(pref[0], int.Parse(pref[1]));
        // The menu scene is built straight away, before any command is read.
        Engine.Load("mainmenu");
    }

    // Carries out one typed command; returns the line it has to say, if any.
    public static string Do(string line)
    {
        // The split is limited to two parts, so "wait 0.5" gives ["wait", "0.5"] and everything
        // after the first space stays one word.
        var word = line.Trim().Split(' ', 2);
        // A bare "show" reports the scene, the time scale, the volume and every pref. Prefs print
        // sorted by key, for example "level mainmenu timeScale 1 volume 1 PlayerCoin=3500".
        if (word[0] == "show" && word.Length == 1)
            return FormattableString.Invariant($"level {Engine.Scenes[Application.loadedLevel].name} timeScale {Time.timeScale} volume {AudioListener.volume} ")
                + string.Join(" ", PlayerPrefs.Saved.Select(p => p.Key + "=" + p.Value));
        // The invariant culture makes "0.5" parse the same on every locale. A "wait" whose number
        // does not parse falls through and is reported as unknown, because "wait" is not in the
        // list below.
        if (word[0] == "wait" && word.Length == 2 && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
        {
            Engine.Run(seconds);
            return null;
        }
        // "show" with a name gets past this check and is handled once the object is found.
        if (word.Length < 2 || !new[] { "click", "drive", "show" }.Contains(word[0])) return "unknown command: " + line;
        var thing = Named(word[1]);
        if (thing == null) return "no object named " + word[1];
        if (word[0] == "show") return Show(thing);
        if (word[0] == "drive")
        {
            // Drive moves the bus straight onto the object's position. Triggers are only tested
            // during a frame, so a stop notices the bus on the next "wait".
            var bus = GameObject.FindGameObjectWithTag("Player");
            if (bus == null) return "no bus in this scene";
            bus.transform.position = thing.transform.position;
            return null;
        }
        // Clicking an object that is found but inactive, or whose Button is disabled, returns null
        // and does nothing, because Press ignores it.
        var button = thing.GetComponent<Button>();
        if (button == null) return word[1] + " is not a button";
        // The press runs inside one 1/60 s frame, after Start and before Update. Any scene load it
        // asks for happens at the end of that frame.
        Engine.Frame(1 / 60f, button.Press);
        return null;
    }

    // The scene's object of that name, an active one first.
    public static GameObject Named(string name) => Engine.Objects.OrderBy(o => !o.activeInHierarchy).FirstOrDefault(o => o.name == name);

    /// <summary>
    /// Builds a line such as "P1 active pos (0.0, 1.0, 100.0) rot (0.0, 0.0, 0.0) parent Seats anim
    /// SitDown,SitIdle". Under "anim", only the bools that are true are listed, in the order they
    /// were first set.
    /// </summary>
    static string Show(GameObject o)
    {
        var line = $"{o.name} {(o.activeInHierarchy ? "active" : "inactive")} pos {o.transform.position} rot {o.transform.rotation} parent {o.transform.parent?.name ?? "-"}";
        if (o.GetComponent<Text>() is Text text) line += $" text{(text.enabled ? "" : "(disabled)")} \"{text.text}\"";
        if (o.GetComponent<Image>() is Image image) line += FormattableString.Invariant($" alpha {image.color.a:0.##}");
        if (o.GetComponent<Button>() is Button button && !button.enabled) line += " button(disabled)";
        if (o.GetComponent<Animator>() is Animator anim) line += " anim " + string.Join(",", anim.bools.Where(b => b.Value).Select(b => b.Key));
        return line;
    }

    /// <summary>
    /// The parent is set before the position, so `at` is a world position. Deactivation comes last.
    /// Any OnDisable this triggers is dropped, because scene building suppresses every message
    /// until the scene is done.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true, bool ui = false, Vector3 at = default)
    {
        var o = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.transform.position = at;
        o.SetActive(active);
        return o;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent, ui: true).AddComponent<Text>();

    /// <summary>
    /// Assigning onClick replaces any handler already on the button.
    /// </summary>
    static GameObject Tap(string name, GameObject parent, Action onClick, bool active = true)
    {
        var o = Make(name, parent, active, true);
        o.AddComponent<Button>().onClick = onClick;
        return o;
    }

    /// <summary>
    /// The menu opens with an opaque black screen and VehiclePanel as the only active panel.
    /// MainPanel, LevelPanel and Loading start hidden.
    /// </summary>
    static void MainMenu()
    {
        var black = Make("BlackScreen", null, ui: true);
        black.AddComponent<Image>().color = new Color(0, 0, 0, 1);
        Make("Platform", null).AddComponent<rotatearound>();
        var main = Make("MainPanel", null, false, true);
        var vehicles = Make("VehiclePanel", null, true, true);
        var levels = Make("LevelPanel", null, false, true);
        var loading = Make("Loading", null, false, true);

        var vs = vehicles.AddComponent<VehicalSelection>();
        vs.current = vehicles; vs.Next = levels; vs.Back = main; vs.BlackScreen = black;
        vs.Vehicels = Enumerable.Range(0, 7).Select(i => Make("Vehicle" + i, vehicles)).ToArray();
        // Prices are indexed like Vehicels: vehicle 2 costs 3000 and vehicle 6 costs 15000.
        vs.VP = new[] { 0, 1000, 3000, 5000, 8000, 12000, 15000 };
        Tap("Left", vehicles, vs.OnClickLeft);
        Tap("Right", vehicles, vs.OnClickRight);
        vs.BuyBtn = Tap("Buy", vehicles, vs.OnClickUnLock, false);
        vs.PlayBtn = Tap("Play", vehicles, vs.OnClickPlay);
        Tap("Back", vehicles, vs.OnClickBack);
        vs.PLayerCoins = Label("Coins", vehicles);
        vs.PriceText = Label("Price", vehicles);
        vs.PriceText.enabled = false;
        vs.Lock = Make("Lock", vehicles, false, true);
        vs.Unlocked = Make("Unlocked", vehicles, false, true);
        vs.BuyImage = Make("BuyImage", vehicles, false, true);
        vs.INSUFFIECIENT = Make("Insufficient", vehicles, false, true);
        Tap("Close", vs.INSUFFIECIENT, vs.OnClickInClose);

        var ls = levels.AddComponent<LevelSelection>();
        ls.current = levels; ls.Next = loading; ls.Back = vehicles; ls.BlackScreen = black;
        ls.PlayerScore = Label("Score", levels);
        // Level1 has no lock. Lock2 through Lock30 fill indexes 0 to 28.
        ls.Locks = new GameObject[29];
        // s is declared inside the loop, so each closure keeps its own number. Level1 to Level10
        // pass that number. Level11 to Level13 pass "10" to three other handlers. Level14 to
        // Level30 get no handler at all, so pressing them does nothing.
        for (int n = 1; n <= 30; n++)
        {
            string s = n.ToString();
            Action choose = n <= 10 ? () => ls.OnClickLevel(s) : n == 11 ? () => ls.OnClickLevel1("10")
                : n == 12 ? () => ls.OnClickLevel2("10") : n == 13 ? () => ls.OnClickLevel3("10") : null;
            var level = Tap("Level" + n, levels, choose);
            // For example, n = 5 stores Lock5 at index 3.
            if (n > 1) ls.Locks[n - 2] = Make("Lock" + n, level, false, true);
        }
        Tap("LevelPlay", levels, ls.OnClickPlay);
        Tap("LevelBack", levels, ls.OnClickBack);
    }

    /// <summary>
    /// The bus sits at the origin with a body radius of 2. Its Seats child is a trigger of radius
    /// 1.5, and the four seats lie at (0, 1, 0), (0, 1, -1), (0, 1, -2) and (0, 1, -3). Positions
    /// are kept relative to the parent, so the seats follow the bus when it is driven.
    /// </summary>
    static void GamePlay()
    {
        var bus = Make("Bus", null);
        bus.tag = "Player";
        bus.AddComponent<Collider>().radius = 2;
        var seats = Make("Seats", bus);
        seats.tag = "PassangerHolder";
        var holder = seats.AddComponent<Collider>();
        holder.isTrigger = true;
        holder.radius = 1.5f;
        for (int i = 0; i < 4; i++) Make("Seat" + i, seats, at: new Vector3(0, 1, -i));

        var gp = Make("GamePlay", null, ui: true).AddComponent<GamePlayController>();
        var canvas = gp.gameObject;
        gp.CurrentBus = bus;
        gp.gameplay = Make("HUD", canvas, ui: true);
        gp.TimeTxt = Label("Time", gp.gameplay);
        Tap("PauseBtn", gp.gameplay, gp.OnclickPause);
        gp.Pause = Make("PausePanel", canvas, false, true);
        Tap("Resume", gp.Pause, gp.OnClickResume);
        // Restart and MainMenu hang directly off the canvas rather than off HUD or a panel. They
        // therefore stay reachable while the pause, failed or complete panels are shown.
        Tap("Restart", canvas, gp.OnClickRestart);
        Tap("MainMenu", canvas, gp.OnClickMainMenu);
        gp.LevelFailed = Make("FailedPanel", canvas, false, true);
        gp.Levelcomplete = Make("CompletePanel", canvas, false, true);
        gp.Earning = Label("Earning", gp.Levelcomplete);
        gp.timecost = Label("TimeLeft", gp.Levelcomplete);
        gp.next = Tap("NextBtn", gp.Levelcomplete, gp.OnClickNext);
        // Eleven missions, Mission0 to Mission10, all start inactive.
        gp.Missions = Enumerable.Range(0, 11).Select(m => Mission(m, seats.transform)).ToArray();
    }

    // Stops "1" (where the bus starts), "2" and "3" (the last), and passengers a few metres from the bus.
    // Stops "2" and "3" lie apart from the other missions' ones.
    static GameObject Mission(int number, Transform seats)
    {
        // The mission root starts inactive, and with it every stop and passenger below it.
        var mission = Make("Mission" + number, null, false);
        for (int s = 1; s <= 3; s++)
        {
            // Stop "1" is always at the origin, on top of the bus, so it is within reach from the
            // first frame (distance 0 ≤ 3 + 2). For mission 3, stop "2" is at (30, 0, 100) and
            // stop "3" at (30, 0, 200).
            var stop = Make(s.ToString(), mission, at: new Vector3(s == 1 ? 0 : 10 * number, 0, 100 * (s - 1)));
            var area = stop.AddComponent<Collider>();
            area.isTrigger = true;
            area.radius = 3;
            stop.AddComponent<BusStop>().LastStop = s == 3;
        }
        // Mission 1 holds a single rider with a Rigidbody, 4 m from the start, and returns early.
        // Every other mission gets P1, who gets off at "2", and P2, who gets off at "3", 4 m and 6
        // m away.
        if (number == 1)
        {
            var rider = Make("Rider", mission, at: new Vector3(4, 0, 0));
            var c = rider.AddComponent<passangerC>();
            c.movePassanger = true;
            c.pos = seats;
            c.Anim = rider.AddComponent<Animator>();
            c.agent = rider.AddComponent<NavMeshAgent>();
            rider.AddComponent<Rigidbody>();
            rider.AddComponent<CapsuleCollider>();
            return mission;
        }
        foreach (var (name, drop, x) in new[] { ("P1", "2", 4f), ("P2", "3", 6f) })
        {
            var body = Make(name, mission, at: new Vector3(x, 0, 0));
            var p = body.AddComponent<Passanger>();
            p.PassangerDropStop = drop;
            p.pos = seats;
            body.AddComponent<Animator>();
            body.AddComponent<NavMeshAgent>();
            body.AddComponent<CapsuleCollider>();
        }
        return mission;
    }
}
