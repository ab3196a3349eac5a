// The game as the player starts it, once per test process: the tests share its scene and singletons
// and run one at a time, in the order of their names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCaseOrderer("ByName", "Tests")]

public class ByName : ITestCaseOrderer {
    public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> test_cases) where TTestCase : ITestCase {
        return test_cases.OrderBy(test_case => test_case.TestMethod.Method.Name, StringComparer.Ordinal);
    }
}

public static class Game {
    public static readonly string prefs_file = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".json");
    /// <summary>
    /// What the first frame drew.
    /// </summary>
    public static readonly List<GUICall> first_screen;
    public static readonly float first_ball_height;

    static Game() {
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete(prefs_file);
        Player.build(prefs_file);
        Player.frames(1);
        first_screen = new List<GUICall>(GUI.calls);
        first_ball_height = ball.transform.position.y;
        Player.frames(1);
    }

    public static GameObject ball {
        get { return GameObject.scene.First(go => go.name == "ball"); }
    }

    public static Score score {
        get { return ball.GetComponent<Score>(); }
    }

    public static GameCurrencyHelper wallet {
        get { return GameObject.Find("GameEngine").GetComponent<GameCurrencyHelper>(); }
    }

    public static GamesPlayedHelper games {
        get { return GameObject.Find("GameEngine").GetComponent<GamesPlayedHelper>(); }
    }

    /// <summary>
    /// A saved value as the next start reads it.
    /// </summary>
    public static int saved(string key) {
        PlayerPrefs.open(prefs_file);
        return PlayerPrefs.GetInt(key, -1);
    }

    /// <summary>
    /// What the game printed while it ran the action.
    /// </summary>
    public static string output(Action action) {
        TextWriter console = Console.Out;
        StringWriter text = new StringWriter();
        Console.SetOut(text);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return text.ToString();
    }

    /// <summary>
    /// Runs frames until the run is lost, the ball then frozen.
    /// </summary>
    public static void waitForLoss() {
        for (int n = 0; n < 1800 && !ball.GetComponent<Rigidbody2D>().isKinematic; n++) {
            Player.frames(1);
        }
    }

    /// <summary>
    /// Clicks the middle of the current menu's rect.
    /// </summary>
    public static void tap(int rect_id) {
        Rect rect = GUIMaster.getInstance().getRect(rect_id);
        Player.execute("tap " + (int)rect.center.x + " " + (int)rect.center.y);
        Player.frames(1);
    }

    public static bool drawn(string content) {
        return GUI.calls.Any(call => call.content == content);
    }

    public static bool drawn(string content, string style) {
        return GUI.calls.Any(call => call.content == content && call.style.name == style);
    }

    public static bool inRun {
        get { return GUI.calls.Any(call => call.kind == "button" && call.style.name == "36"); }
    }

    /// <summary>
    /// Brings the game back to its main menu from any screen, a run ending as a loss.
    /// </summary>
    public static void toMenu() {
        Player.frames(1);
        if (drawn("back")) {
            tap(2);
        }
        if (inRun) {
            tap(3);
        }
        if (drawn("main menu")) {
            tap(8);
        }
        Player.frames(90);
    }

    public static void startRun() {
        toMenu();
        tap(17);
    }

    /// <summary>
    /// Puts the ball over the widest gap of the next row below it and lets it fall through.
    /// </summary>
    public static void fallThroughRow() {
        float y = ball.transform.position.y;
        List<GameObject> planks = GameObject.scene.Where(go => go.name == "plank" && go.activeInHierarchy && go.transform.position.y < y - 0.5f).ToList();
        float row = planks.Max(go => go.transform.position.y);
        List<float> edges = new List<float> { -5 };
        foreach (GameObject plank in planks.Where(go => Math.Abs(go.transform.position.y - row) < 0.01f).OrderBy(go => go.transform.position.x)) {
            float half = plank.GetComponent<BoxCollider2D>().size.x / 2;
            edges.Add(plank.transform.position.x - half);
            edges.Add(plank.transform.position.x + half);
        }
        edges.Add(5);
        float gap = 0, centre = 0;
        for (int n = 0; n + 1 < edges.Count; n += 2) {
            if (edges[n + 1] - edges[n] > gap) {
                gap = edges[n + 1] - edges[n];
                centre = (edges[n] + edges[n + 1]) / 2;
            }
        }
        ball.transform.position = new Vector3(centre, y, 0);
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        for (int n = 0; n < 120 && ball.transform.position.y > row - 1; n++) {
            Player.frames(1);
        }
    }
}
