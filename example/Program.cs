// The start: does Unity's part and no more. Registers the scene builders, starts the web stand-in,
// loads the first scene and runs the player loop at 60 frames a simulated second, reading one
// command a line from standard input or --script FILE.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Facebook.Unity;
using PlayFab;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Defaults used when no flag overrides them: the home scene, commands from standard input,
        // and a "data" folder under the working directory.
        string scene = "HomeScene";
        string script = null;
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        // As on the device, every launch draws other numbers, unless --seed fixes them.
        int seed = Environment.TickCount;
        // Flags come in name/value pairs, and each match moves i past its value. The bound stops
        // one short of the end, so a flag in last position has no value read and is ignored.
        // Unknown words are passed over one at a time.
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--scene") scene = args[++i];
            else if (args[i] == "--script") script = args[++i];
            else if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--seed") seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
            else if (args[i] == "--lang") SmartLocalization.LanguageManager.DeviceCulture = args[++i];
            else if (args[i] == "--offline" && args[++i] == "true") Application.internetReachability = NetworkReachability.NotReachable;
        }

        // Seeding before anything is built means the same --seed and the same commands draw the
        // same numbers.
        UnityEngine.Random.InitState(seed);
        Directory.CreateDirectory(data);
        Application.persistentDataPath = Path.GetFullPath(data);
        PlayerPrefs.Load();
        PlayFabStandIn.Load();
        WWW.RedirectTo = WebStandIn.Start();
        Scenes.RegisterAll();
        // The local Facebook user's friends who play, with their PlayFab scores; a Facebook login
        // is remembered in the data folder, as on the device.
        FB.StandIn.AddFriend("201", "Anna");
        // Registered before the first scene loads. Anna has 400 on GameLevel1 against Bob's 900,
        // and only Anna has a GameLevel2 score, while only Bob has a GameLevel3 score.
        PlayFabStandIn.AddPlayer("201", "Anna", new Dictionary<string, int> { { "GameLevel1", 400 }, { "GameLevel2", 250 } });
        FB.StandIn.AddFriend("202", "Bob");
        PlayFabStandIn.AddPlayer("202", "Bob", new Dictionary<string, int> { { "GameLevel1", 900 }, { "GameLevel3", 300 } });
        string session = Path.Combine(data, "facebook-session");
        // Only the file's existence is read; its content is not.
        FB.StandIn.LoggedIn = File.Exists(session);
        Host.LoadScene(scene);
        // One 1/60 s frame right after loading, before the first command is read.
        Host.Step(1f / 60f);

        var commands = new Commands();
        TextReader input = script != null ? new StreamReader(script) : Console.In;
        string line;
        // Stops as soon as a quit is requested, leaving any later lines unread, or when the input
        // runs out.
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
        {
            commands.Run(line);
        }
        if (!Host.QuitRequested)
        {
            // Input ended without a quit command, so the game is quit here.
            Application.Quit();
        }
        if (FB.StandIn.LoggedIn)
        {
            // The user id is written to the file, but the next start checks only whether the file
            // exists.
            File.WriteAllText(session, FB.StandIn.UserId);
        }
        else
        {
            // File.Delete does not throw when the file is already absent.
            File.Delete(session);
        }
        WebStandIn.Stop();
        return 0;
    }
}

/// <summary>The typed commands of the start, one a line.</summary>
public class Commands
{
    /// <summary>
    /// Position of the finger held down by consecutive touch commands, or null when no finger is on
    /// the screen.
    /// </summary>
    private Vector2? _finger;
    /// <summary>
    /// Set by "background"; the next command first brings the app back from pause.
    /// </summary>
    private bool _background;

    public void Run(string line)
    {
        // Splits into at most two parts so the argument keeps its inner spaces: "touch 10 20"
        // gives "touch" and "10 20".
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # return before the finger or background state is
        // touched.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // Any command other than touch first lifts a held finger, sending an Ended touch and one
        // frame, so a drag ends before the next action.
        if (words[0] != "touch")
        {
            ReleaseFinger();
        }
        // The resume comes before the command itself, so "background" followed by "wait 2" runs
        // with the app already resumed.
        if (_background)
        {
            _background = false;
            Host.SendApplicationPause(false);
        }
        switch (words[0])
        {
            case "wait":
                Host.Run(Number(arg));
                break;
            case "tap":
                Tap(arg);
                break;
            case "tilt":
                // Only the x axis is set and y and z are zero; one frame follows so the game can
                // read it.
                Input.acceleration = new Vector3(Number(arg), 0f, 0f);
                Host.Step(1f / 60f);
                break;
            case "touch":
                Touch(arg);
                break;
            case "key":
                // Names match KeyCode members ignoring case, so "key escape" does the same as
                // "back".
                PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                break;
            case "back":
                PressKey(KeyCode.Escape);
                break;
            case "gui":
                GUI.Press(arg);
                Host.Step(1f / 60f);
                break;
            case "background":
                Host.SendApplicationPause(true);
                _background = true;
                break;
            case "richmedia":
                RichMedia(arg);
                break;
            case "push":
                PushService.StandInReceive(arg);
                Host.Step(1f / 60f);
                break;
            case "answer":
                Answer(arg);
                break;
            case "screen":
                Screen();
                break;
            case "prefs":
                foreach (var pair in PlayerPrefs.All)
                {
                    Console.WriteLine("  " + pair.Key + " = " + pair.Value);
                }
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// With the invariant culture the decimal separator is a dot on every machine, so "0.5" parses
    /// everywhere.
    /// </summary>
    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static void Tap(string name)
    {
        // Only active objects whose name equals the argument exactly count. Several may match, and
        // the first one not covered is tapped.
        var items = UnityEngine.Object.FindObjectsOfType<tk2dUIItem>()
            .Where(i => i.gameObject.name == name && i.gameObject.activeInHierarchy).ToList();
        if (items.Count == 0)
        {
            Console.WriteLine("nothing to tap: " + name);
            return;
        }
        var item = items.FirstOrDefault(i => !Covered(i));
        if (item == null)
        {
            Console.WriteLine("covered: " + name);
            return;
        }
        // A tap on the device is also a touch of the screen.
        var center = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        // The tap spans two frames: a Began touch at the screen centre and a frame, then the
        // item's Tap, then an Ended touch and a frame.
        Input.SetTouches(new Touch(0, center, Vector2.zero, TouchPhase.Began));
        Host.Step(1f / 60f);
        try
        {
            item.Tap();
        }
        catch (Exception e)
        {
            // As in Unity, a script's exception in an input handler is logged and the game goes on.
            Debug.LogException(e);
        }
        Input.SetTouches(new Touch(0, center, Vector2.zero, TouchPhase.Ended));
        Host.Step(1f / 60f);
    }

    /// <summary>As tk2d's raycast from the UI camera (looking along +z): a collider wholly in front of the item takes the touch.</summary>
    private static bool Covered(tk2dUIItem item)
    {
        Vector3 at = item.transform.position;
        // The ray runs from 1000 units before the item up to its position. It excludes the item
        // and its children, since IsChildOf also accepts the transform itself. For an item at z 0,
        // a collider whose bounds end at z -1 covers it, but one ending at z 0 does not.
        return Physics.RaycastAll(at - Vector3.forward * 1000f, Vector3.forward, 1000f, Physics.DefaultRaycastLayers)
            .Any(h => h.collider.bounds.max.z < at.z && !h.collider.transform.IsChildOf(item.transform));
    }

    private void Touch(string arg)
    {
        // Expects two numbers separated by spaces; any further words are ignored.
        string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var position = new Vector2(Number(xy[0]), Number(xy[1]));
        // The first touch of a drag begins with zero delta, and later ones move by the change from
        // the last position. For example, "touch 10 20" then "touch 15 20" sends a move of (5, 0).
        var touch = _finger.HasValue
            ? new Touch(0, position, position - _finger.Value, TouchPhase.Moved)
            : new Touch(0, position, Vector2.zero, TouchPhase.Began);
        _finger = position;
        Input.SetTouches(touch);
        Host.Step(1f / 60f);
    }

    private void ReleaseFinger()
    {
        if (_finger.HasValue)
        {
            // The finger is lifted where the last touch command left it.
            Input.SetTouches(new Touch(0, _finger.Value, Vector2.zero, TouchPhase.Ended));
            _finger = null;
            Host.Step(1f / 60f);
        }
    }

    private static void PressKey(KeyCode key)
    {
        // Two frames follow the press, where the other input commands step one.
        Input.PressKey(key);
        Host.Step(1f / 60f);
        Host.Step(1f / 60f);
    }

    /// <summary>The user closes ("close") or taps ("tap") the rich-media banner on screen.</summary>
    private static void RichMedia(string arg)
    {
        if (!RichMediaService.StandInIsShowing)
        {
            Console.WriteLine("no banner is showing");
            return;
        }
        // "tap" reports the banner as clicked; any other argument, including none, closes it.
        RichMediaService.StandInClose(arg == "tap" ? "clicked" : "closed");
        Host.Step(1f / 60f);
    }

    private static void Answer(string arg)
    {
        if (AndroidNativePopup.Current == null)
        {
            Console.WriteLine("no dialog is open");
            return;
        }
        // The argument must be an integer, and it is passed to the open popup's Answer.
        AndroidNativePopup.Current.Answer(int.Parse(arg));
        Host.Step(1f / 60f);
    }

    /// <summary>Prints the active objects that show something: texts, sprites, tappable items.</summary>
    private static void Screen()
    {
        Console.WriteLine("scene " + Application.loadedLevelName + ", time scale " + Time.timeScale);
        foreach (var line in ScreenLines())
        {
            Console.WriteLine("  " + line);
        }
        foreach (var button in GUI.Buttons)
        {
            Console.WriteLine("  gui button: " + button);
        }
        foreach (var dialog in AndroidNativePopup.OpenPopups)
        {
            Console.WriteLine("  dialog: " + dialog.Title + ": " + dialog.Message + " [" + string.Join(", ", dialog.Buttons) + "]");
        }
    }

    public static IEnumerable<string> ScreenLines()
    {
        // GetComponentsInChildren skips inactive objects by default, so only what is active under
        // each root is listed.
        foreach (var go in Host.RootObjects().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject))
        {
            var parts = new List<string>();
            var text = go.GetComponent<tk2dTextMesh>();
            // Fully transparent texts and sprites count as not shown and are left out.
            if (text != null && text.color.a > 0f) parts.Add("text \"" + text.text + "\"");
            var sprite = go.GetComponent<tk2dSprite>();
            if (sprite != null && sprite.color.a > 0f) parts.Add("sprite " + sprite.CurrentSprite);
            var spriteRenderer = go.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null && spriteRenderer.sprite != null && spriteRenderer.color.a > 0f) parts.Add("sprite " + spriteRenderer.sprite.name);
            if (go.GetComponent<tk2dUIItem>() != null) parts.Add("[tap]");
            // The run scenes tag the ball's mesh Player, so its position and scale appear here.
            if (go.CompareTag("Player")) parts.Add("at " + go.transform.position + ", scale " + go.transform.localScale);
            if (parts.Count > 0)
            {
                yield return Path(go.transform) + ": " + string.Join(", ", parts);
            }
        }
    }

    private static string Path(Transform t)
    {
        // Joins names from the root down, such as "HUD/ContinueView/Cost".
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
