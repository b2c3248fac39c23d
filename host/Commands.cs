// The host's typed commands: wait, key, click, drag, show, quit. Each runs engine frames; the
// game's results come from its own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using RProject;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The commands a script line can give. Each one except show and quit moves the game on by calling
/// Engine.Frame, so any state read afterwards is whatever the game's own scripts produced in those
/// frames.
/// </summary>
public static class Commands
{
    /// <summary>Runs one command line; false once the program should end.</summary>
    public static bool Run(string line)
    {
        // The line is split on spaces with empty entries dropped, so extra spaces do nothing:
        // "click  A  B" still gives the three words click, A and B.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # run no frames. Returning true keeps the input loop
        // reading.
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        switch (words[0])
        {
            case "wait":
                // The argument is in seconds, not frames. Without an argument, words[1] throws and
                // the exception leaves Run.
                Wait(Number(words[1]));
                break;
            case "key":
                // The key name is matched against KeyCode ignoring case, so "space" and "Space"
                // give the same key, and an unknown name throws. One frame follows so the game's
                // scripts run with the key pressed.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Engine.Frame();
                break;
            case "click":
                Click(words[1], words[2]);
                break;
            case "drag":
                // The numbers after "drag" are taken in x y pairs, and an odd number left over is
                // dropped. For example, "drag 100 200 300 400" is 5 words, so (5-1)/2 = 2 points,
                // (100,200) and (300,400).
                Drag(Enumerable.Range(0, (words.Length - 1) / 2).Select(i => new Vector2(Number(words[1 + 2 * i]), Number(words[2 + 2 * i]))).ToArray());
                break;
            case "show":
                // Show only builds text from the current state and runs no frame.
                Console.Write(Show());
                break;
            case "quit":
                // quit stops before any further frame.
                return false;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
        // The game may have asked to quit during the frames this command ran. In that case Run
        // returns false and the input loop stops, even after a known command.
        return !Engine.quitRequested;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    public static void Wait(float seconds)
    {
        // Seconds become whole frames at the engine's step, and Math.Round rounds halves to even.
        // With a step of 0.02, 1 s gives 50 frames, 0.03 s gives 1.5, which rounds to 2, and 0.01
        // s gives 0.5, which rounds to 0.
        int frames = (int)Math.Round(seconds / Engine.step);
        // The loop stops early once the game asks to quit, so a long wait never runs past the end.
        for (int i = 0; i < frames && !Engine.quitRequested; i++) Engine.Frame();
    }

    /// <summary>As a button does: the named active object becomes the selected one and the method
    /// runs on the first component of it or its parents that has it.</summary>
    public static void Click(string objectName, string method)
    {
        // Only an active object can be found. An inactive screen or button therefore gets the "No
        // active object" message.
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            Console.WriteLine("No active object named " + objectName);
            return;
        }
        // The search climbs from the object through each parent. On each object the components are
        // tried in order, and the first one that has the method is used.
        for (Transform t = target.transform; t != null; t = t.parent)
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                // Public and non-public instance methods both qualify, but only those with no
                // parameters, because Type.EmptyTypes rules out overloads that take arguments.
                MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m == null) continue;
                // The tap is the frame's input, taken first in the frame's Update.
                Engine.Frame(() =>
                {
                    // selectedObject is set before the call, so a handler that reads
                    // UICamera.selectedObject sees the object that was tapped.
                    UICamera.selectedObject = target;
                    // If the handler throws, reflection wraps the exception in a
                    // TargetInvocationException.
                    m.Invoke(c, null);
                });
                // The next frame starts what the tap opened.
                Engine.Frame();
                // Returning after the first match makes the method run once, even if several
                // components on the chain have it.
                return;
            }
        // This is reached only when no component on the object or any parent has the method.
        Console.WriteLine("No method " + method + " on " + objectName + " or its parents");
    }

    /// <summary>A finger down, then a drag through each point in turn, one step a frame, raising
    /// the finger events and OnDrag on the hovered UI object.</summary>
    public static void Drag(Vector2[] points, int steps = 8)
    {
        // The hovered object is the first active UI-layer object with an enabled collider, in
        // Engine.Objects order, and the points play no part in choosing it. If there is none, it
        // stays null and only the FingerGestures events are raised.
        UICamera.hoveredObject = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.layer == LayerMask.NameToLayer("UI")
            && g.GetComponents<Collider>().Any(c => c.enabled));
        // Finger down and drag begin both happen at the first point, with no movement yet, and
        // then one frame runs.
        FingerGestures.RaiseFingerDown(points[0]);
        FingerGestures.RaiseDragBegin(points[0], points[0]);
        Engine.Frame();
        Vector2 last = points[0];
        // Each segment between two points takes steps frames. A drag through 3 points with 8 steps
        // runs 1 + 2×8 + 1 = 18 frames in all. With a single point no moves are made.
        for (int point = 1; point < points.Length; point++)
            for (int i = 1; i <= steps; i++)
            {
                // This is linear interpolation along the segment. From (0,0) to (80,0) in 8 steps,
                // step i lands at (10i, 0).
                Vector2 pos = points[point - 1] + (points[point] - points[point - 1]) * ((float)i / steps);
                // The delta is measured from the last position reported. Because last carries over
                // between segments, the first step of a segment is measured from the end of the
                // previous one.
                FingerGestures.RaiseDragMove(pos, pos - last);
                // The hovered object gets OnDrag with the same delta that the finger event
                // carried.
                if (UICamera.hoveredObject != null) UICamera.hoveredObject.SendMessage("OnDrag", pos - last);
                last = pos;
                Engine.Frame();
            }
        // The drag ends at the final position. Clearing hoveredObject means a later command does
        // not see a stale hover.
        FingerGestures.RaiseDragEnd(last);
        UICamera.hoveredObject = null;
        Engine.Frame();
    }

    /// <summary>The test scene: the player's lane and move, and how far the stadium has turned.</summary>
    static string ShowTestScene()
    {
        PlayerMain player = UnityEngine.Object.FindObjectOfType<PlayerMain>();
        // The floor's rotation is read from the object named EVR_Stadium_Floor, which BuildTest
        // creates.
        Quaternion floor = GameObject.Find("EVR_Stadium_Floor").transform.rotation;
        // Quaternion.Angle against identity gives the total turn in degrees, whatever the axis.
        return $"Player: lane {player.currentLane}, {player.currentStatus}, x {player.transform.position.x:F2}\n"
            + $"Stadium turned {Quaternion.Angle(Quaternion.identity, floor):F1} degrees\n";
    }

    static string Screen(Vector3 world)
    {
        // z is the depth in front of the camera. When it is zero or less the point is behind the
        // camera and its x and y mean nothing, so no screen point is given.
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return p.z > 0 ? $"screen {p.x:F0} {p.y:F0}" : "behind the camera";
    }

    /// <summary>
    /// The lane is x divided by the lane width, rounded, with x = 0 as lane 0 and negative lanes to
    /// the left. If the width were 2, x = -2.4 would give lane -1.
    /// </summary>
    static int Lane(float x) => (int)Math.Round(x / RDefine.LANE_WIDTH);

    /// <summary>False under an object scaled to zero, which a screen does not draw.</summary>
    static bool Drawn(Component c)
    {
        // Any transform with zero scale on the way up to the root hides the component. This is how
        // the boost shop's closed info panels keep their buttons out of Show.
        for (Transform t = c.transform; t != null; t = t.parent)
            if (t.localScale == Vector3.zero) return false;
        return true;
    }

    /// <summary>How many pieces, and from where to where along the road, from the player.</summary>
    static string Span(string name, List<GameObject> pieces, float z) => pieces.Count == 0 ? name + ": none"
        : $"{name}: {pieces.Count} pieces, {pieces.Min(g => g.transform.position.z) - z:F1} to {pieces.Max(g => g.transform.position.z) - z:F1} ahead";

    /// <summary>The screen in text: screens, texts, notice, status, player, what lies ahead, warning
    /// markers, ball, goal, keeper, road, fence and stadium.</summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        GameManager game = GameManager.instance;
        // With no GameManager the scene is taken to be the test scene, and its shorter report is
        // returned instead.
        if (game == null) return ShowTestScene();
        GuiManager gui = GuiManager.instance;
        // Only direct children of GuiManager that are themselves active and have a RectTransform
        // count as screens. MainUI and UICamera have no RectTransform, so they are left out.
        // "(Clone)" is removed from instance names.
        List<string> screens = gui.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.GetComponent<RectTransform>() != null)
            .Select(t => t.name.Replace("(Clone)", "")).ToList();
        s.AppendLine("== Screens: " + (screens.Count == 0 ? "none" : string.Join(", ", screens)));
        // Texts from both the GUI and the notice view are listed, but only when their text is
        // non-empty and nothing above them is scaled to zero.
        foreach (Text text in gui.GetComponentsInChildren<Text>().Concat(NoticeViewController.instance.GetComponentsInChildren<Text>()))
            if (!string.IsNullOrEmpty(text.text) && Drawn(text)) s.AppendLine($"  {text.name}: {text.text}");
        // Every UILabel counts as a button, because Make.Button gives each button a UILabel
        // holding its name.
        List<string> buttons = gui.GetComponentsInChildren<UILabel>().Concat(NoticeViewController.instance.GetComponentsInChildren<UILabel>())
            .Where(Drawn).Select(b => b.text).ToList();
        s.AppendLine("  Buttons: " + string.Join(", ", buttons));
        // An image that is not full shows its fill as a whole percentage, so 0.25 shows as 25. A
        // full image shows only its sprite name.
        foreach (Image image in gui.GetComponentsInChildren<Image>().Where(i => i.sprite != null))
            s.AppendLine($"  {image.name}: [{image.sprite.name}]" + (image.fillAmount < 1 ? $" filled {image.fillAmount:P0}" : ""));
        foreach (Toggle toggle in gui.GetComponentsInChildren<Toggle>()) s.AppendLine($"  {toggle.name}: {(toggle.isOn ? "on" : "off")}");
        // The notice's own panel flag is checked, not the activity of its parents.
        if (NoticeViewController.instance.guiAll.activeSelf) s.AppendLine("  (notice open)");
        s.AppendLine($"Status: {game.currentStatus}  Score: {gui.mainUIController.GetPlayerScore()}  Time left: {gui.mainUIController.timePlayGame:F0}s");
        PlayerController player = game.mainCharacterController.playerController;
        Vector3 p = player.transform.position;
        // The screen point is taken one unit above the player's feet.
        s.AppendLine($"Player: lane {player.currentLane}, {player.currentStatus}, distance {p.z:F1}, {Screen(p + Vector3.up)}");
        // Only active Team B characters are listed. Distances are along z from the player, so a
        // negative value means behind.
        foreach (CharacterController c in game.teamBController.teamBSpawned.Where(c => c.gameObject.activeInHierarchy))
            s.AppendLine($"  {c.name.Replace("(Clone)", "")}: lane {Lane(c.transform.position.x)}, {c.transform.position.z - p.z:F1} ahead, {Screen(c.transform.position + Vector3.up)}");
        foreach (ObstructionObjectController o in game.obstructionController.obstructionObjectSpawned.Where(o => o.gameObject.activeInHierarchy))
            s.AppendLine($"  {o.name.Replace("(Clone)", "")}: lane {Lane(o.transform.position.x)}, {o.transform.position.z - p.z:F1} ahead, {Screen(o.transform.position)}");
        foreach (ItemObjectController item in game.itemController.itemObjectController.Where(i => i.gameObject.activeInHierarchy))
            s.AppendLine($"  {item.name}: x {item.transform.position.x:F1}, {item.transform.position.z - p.z:F1} ahead, {Screen(item.transform.position)}");
        // Warning markers are projected through the UI camera, not Camera.main.
        foreach (WarningObjectController w in gui.mainUIController.warningController.warningObjectSpawned.Where(w => w.gameObject.activeInHierarchy))
        {
            Vector3 marker = gui.uICamera.WorldToScreenPoint(w.transform.position);
            s.AppendLine($"  Warning marker: screen {marker.x:F0} {marker.y:F0}");
        }
        BallController ball = player.ballController;
        // The ball is located by its collider's transform, the skin child, rather than by the
        // BallController object, which sits at the Player's origin.
        Vector3 b = ball.myCollider.transform.position;
        // Trails are listed only while enabled. Make.Particles builds them disabled, so a trail
        // shows up only after the game turns it on.
        string trails = string.Join(", ", ball.GetComponentsInChildren<TrailRenderer>().Where(t => t.enabled).Select(t => t.name));
        s.AppendLine($"Ball: {ball.currentStatus}, lane {Lane(b.x)}, x {b.x:F1}, height {b.y:F1}, {b.z - p.z:F1} ahead"
            + (trails == "" ? "" : ", trail " + trails));
        GoalController goal = game.teamBController.goalController;
        // The offset (0, 1.2, -1) points at the middle of the KickDetect box that BuildGoal places
        // 1 unit in front of the goal, with its centre 1.22 up.
        s.AppendLine($"Goal: {goal.transform.position.z - p.z:F1} ahead, mouth centre {Screen(goal.transform.position + new Vector3(0, 1.2f, -1))}");
        GoalkeeperController keeper = goal.goalKeeperController;
        s.AppendLine($"Keeper: {keeper.currentStatus}, x {keeper.transform.position.x:F1}");
        MapController map = game.mapController;
        // Road and fence report how far their spawned pieces reach. Span gives "none" for an empty
        // list, where Min and Max would otherwise throw.
        s.AppendLine(Span("Road", map.roadSpawned, p.z));
        s.AppendLine(Span("Fence", map.fenceSpawned, p.z));
        s.AppendLine($"Stadium: {map.staticStadium.transform.position.z - p.z:F1} ahead");
        return s.ToString();
    }
}
