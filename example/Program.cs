// The host's part: the three scenes in build order (objects made in code, wired as an editor
// would), the start, and typed commands turned into player input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Adds one T beside the Transform every GameObject gets; the GameObject constructor puts the
    /// object in Engine.objects, so it lands in whichever scene is being built.
    /// </summary>
    static T Make<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, z);
        return o.AddComponent<T>();
    }

    static void StartMenuScene() => Make<StartMenu>("startmenu").startButton = Make<Button>("Start");

    static void HoleScene()
    {
        var manager = Make<GameplayManager>("gameplaymanager");
        manager.hole = 1;
        manager.par = 2;
        manager.scoreText = Make<Text>("scoretext");
        manager.finishScoreText = Make<Text>("finishtext");
        manager.UpdateScore(0);

        var ball = Make<GolfBall>("ball");
        ball.gameObject.AddComponent<Rigidbody>();
        ball.maxScore = 5;
        ball.scoreImage = Make<Image>("scoreimage");
        ball.finishImage = Make<Image>("finishimage");
        ball.scoreText = manager.scoreText;
        ball.aimarrow = Make<Renderer>("aimarrow").transform;
        ball.club = Make<Renderer>("club").transform;
        // The camera starts 3 back and 1 up from the origin; its Rigidbody lets the physics step
        // move it by its own velocity.
        ball.maincam = Make<Camera>("camera", 0, 1, -3);
        ball.maincam.gameObject.AddComponent<Rigidbody>();

        var menu = Make<Menu>("menu");
        menu.menu = Make<Canvas>("menucanvas");
        menu.restartButton = Make<Button>("Restart");
        menu.golfBall = ball.transform;

        // The cup is a default 1-unit trigger box 6 ahead on z; the out-of-bounds box below spans
        // x 5 to 7, y -1 to 1 and z -50 to 50.
        Make<Collider>("cup", 0, 0, 6);
        Make<Collider>("outofbounds", 6, 0, 0).size = new Vector3(2, 2, 100);
        Make<RotateBlade>("blade", -4, 0, 4);
        Make<RotateCube>("cube", -4, 0, 8);
    }

    static void EndMenuScene() => Make<EndMenu>("endmenu").playAgainButton = Make<Button>("PlayAgain");

    public static void Start()
    {
        // The list order is the build order, so index 0 is StartMenu; LoadScene only marks it
        // pending, and the Frame call builds it and sends Awake, so Print has objects to show.
        Engine.scenes = new() { ("StartMenu", StartMenuScene), ("Scene-001", HoleScene), ("EndMenu", EndMenuScene) };
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    static void Frames(float seconds)
    {
        // Rounds seconds to whole 0.02 s frames: 1.1 s gives 55, Time.deltaTime gives one, and
        // less than half a frame or a negative time gives none.
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Engine.Frame();
    }

    static bool Number(string s, out float n) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out n);

    // Runs one command; false when it is not one.
    public static bool Command(string line)
    {
        // List patterns need the exact word count, and a failing when clause falls to default, so
        // wait abc, or click on a name with no Button, returns false.
        switch (line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            case ["click", var name] when Engine.objects.FirstOrDefault(o => o.name == name)?.GetComponent<Button>() is Button button:
                button.onClick.Invoke();
                // Listeners run at once; the extra frame lets a scene load they ask for take
                // effect, since Engine.Frame applies a pending load only at its start.
                Frames(Time.deltaTime);
                break;
            case ["wait", var s] when Number(s, out var n):
                Frames(n);
                break;
            case ["hold", var s] when Number(s, out var n):
                Input.mouse = true;
                Frames(n);
                Input.mouse = false;
                // One frame with the button up, so scripts see the release through
                // GetMouseButtonUp.
                Frames(Time.deltaTime);
                break;
            case ["aim", var s] when Number(s, out var n):
                // Only the sign of n reaches the mouse; its size becomes the frame count, as |n|
                // times 0.02 s rounds back to |n| frames, so aim 10 moves the mouse right for ten
                // frames.
                Input.mouseX = Math.Sign(n);
                Frames(Math.Abs(n) * Time.deltaTime);
                Input.mouseX = 0;
                break;
            case ["key", var key, var s] when Number(s, out var n):
                // The key is stored as typed; GetKeyDown compares against the lowercased KeyCode
                // name, so escape must be typed in lower case.
                Input.keys.Add(key);
                Frames(n);
                Input.keys.Remove(key);
                Frames(Time.deltaTime);
                break;
            default:
                return false;
        }
        return true;
    }

    static string Show(Vector3 v) => FormattableString.Invariant($"({v.x:0.##}, {v.y:0.##}, {v.z:0.##})");

    static void Print()
    {
        Console.WriteLine(FormattableString.Invariant($"{Engine.scenes[SceneManager.GetActiveScene().buildIndex].name} t={Time.time:0.00}"));
        foreach (var o in Engine.objects)
        {
            // An object is marked hidden when any of its Behaviours is disabled.
            var hidden = o.components.OfType<Behaviour>().Any(b => !b.enabled) ? " hidden" : "";
            var text = o.GetComponent<Text>()?.text.Replace("\n", " ");
            Console.WriteLine($"  {o.name}{hidden} {Show(o.transform.position)} {Show(o.transform.eulerAngles)} {text}".TrimEnd());
        }
    }

    public static void Main()
    {
        Start();
        Print();
        for (string line; (line = Console.ReadLine()) != null;)
            if (Command(line)) Print();
            else Console.WriteLine("commands: click NAME, wait S, hold S, aim N, key K S");
    }
}
