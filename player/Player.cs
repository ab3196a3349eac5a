// The player: does the engine's part for the game. It creates the objects of the scene GameScene
// and the assets that the game loads, runs the frames at 60 a second with the input that its
// commands give, and shows the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AppodealAds.Unity.Api;
using Assets.Code.statesystem;
using UnityEngine;

public static class Player {

    public const float FRAME_TIME = 1f / 60;
    /// <summary>
    /// Cell sizes are in world units, and a cell is twice as tall as it is wide. For example, an
    /// orthographicSize of 5 on the 480 by 800 screen gives half_width 5 * 480 / 800 + 0.5 = 3.5,
    /// which makes 28 columns and 20 rows.
    /// </summary>
    private const float CELL_WIDTH = 0.25f;
    private const float CELL_HEIGHT = 0.5f;

    /// <summary>
    /// Maps each held key to the frames it still has to stay down. For "hold LeftArrow 3" the count
    /// goes 3, 2, 1, 0 over the three frames, and the key is in Input.keys_held for each of them.
    /// The next frames call finds 0, so it removes the key before its first frame runs.
    /// </summary>
    private static Dictionary<KeyCode, int> held_keys = new Dictionary<KeyCode, int>();
    /// <summary>
    /// Counts the entries of AudioSource.played that an earlier screen call already printed, so
    /// each screen lists only sounds played since the last one.
    /// </summary>
    private static int sounds_shown;

    /// <summary>
    /// Sets up the screen, the saved values' file, the assets and the scene GameScene.
    /// </summary>
    public static void build(string prefs_file) {
        // The screen is fixed before anything reads it; touch also uses Screen.height to flip y.
        Screen.width = 480;
        Screen.height = 800;
        // The file is opened before the scene is built, so any component that reads saved values
        // while the scene is set up gets the file's values.
        PlayerPrefs.open(prefs_file);
        // Assets are registered before the scene exists, so Resources.Load finds them instead of
        // making blank placeholders.
        registerAssets();
        Application.loadedLevelName = "GameScene";
        // LoadLevel calls this after destroying the root objects not kept on load. The name is
        // ignored, so any level loaded rebuilds these same objects.
        Application.scene_builder = scene => createScene();
        // The first scene is built directly rather than through LoadLevel, so no OnLevelWasLoaded
        // is sent for it.
        createScene();
    }

    private static void registerAssets() {
        // Booster prefabs are half-size triggers; at draws any object whose name starts with "b_"
        // as a letter.
        foreach (string key in new string[] { "b_force", "b_gravity", "b_bounce", "b_time", "b_scale", "b_pencil_1", "b_pencil_2", "b_pencil_3" }) {
            GameObject booster = new GameObject(key);
            booster.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            booster.AddComponent<SpriteRenderer>();
            booster.AddComponent<CircleCollider2D>().isTrigger = true;
            Resources.register("Prefabs/" + key, booster);
        }
        List<string> sprites = new List<string> { "bubble", "p_d_grass", "p_d_flower", "p_d_rock" };
        // This adds bg_d_cloud_1 to bg_d_cloud_6.
        for (int n = 1; n <= 6; n++) {
            sprites.Add("bg_d_cloud_" + n);
        }
        foreach (string key in sprites) {
            GameObject sprite = new GameObject(key);
            sprite.AddComponent<SpriteRenderer>();
            Resources.register("Prefabs/" + key, sprite);
        }
        // Each of the 41 custom styles is named by its index, so the "style N" in screen output
        // gives the index that the game used.
        GUISkin skin = new GUISkin { name = "MenuGUI", box = new GUIStyle { name = "box", fontSize = 20 }, customStyles = new GUIStyle[41] };
        for (int n = 0; n < skin.customStyles.Length; n++) {
            skin.customStyles[n] = new GUIStyle { name = n.ToString(), fontSize = 20 };
        }
        Resources.register("GUI/MenuGUI", skin);
    }

    /// <summary>
    /// The camera comes first, since the state manager's Awake reads the view through it.
    /// </summary>
    private static void createScene() {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);

        GameObject ball = new GameObject("ball");
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>();
        ball.AddComponent<CircleCollider2D>().isTrigger = true;
        ball.AddComponent<SpriteRenderer>();
        ball.AddComponent<Score>();
        ball.AddComponent<BoosterPicker>();
        ball.AddComponent<ParticleSystem>();
        GameObject tail = new GameObject("tail");
        tail.AddComponent<LineRenderer>();
        tail.transform.parent = ball.transform;

        new GameObject("sounds").AddComponent<AudioSource>();
        new GameObject("sparks").AddComponent<ParticleSystem>();

        // GameEngine is added last, after the camera, ball, sounds and sparks already exist.
        GameObject engine = new GameObject("GameEngine");
        engine.AddComponent<StateManager>();
        engine.AddComponent<GameCurrencyHelper>();
        engine.AddComponent<GamesPlayedHelper>();
    }

    /// <summary>
    /// Runs n frames with the held keys; false once the game has quit.
    /// </summary>
    public static bool frames(int n) {
        // The loop stops early if a frame sets Application.quitting.
        for (int i = 0; i < n && !Application.quitting; i++) {
            // Iterates over a copy, because the loop body removes entries from held_keys.
            foreach (KeyCode key in new List<KeyCode>(held_keys.Keys)) {
                // The post-decrement tests the count before lowering it, so a count of n keeps the
                // key down for n frames.
                if (held_keys[key]-- > 0) {
                    Input.keys_held.Add(key);
                } else {
                    Input.keys_held.Remove(key);
                    held_keys.Remove(key);
                }
            }
            Engine.frame(FRAME_TIME);
            // After its first frame a touch turns from Began to Stationary, so only one frame ever
            // sees Began.
            if (Input.touches.Count > 0) {
                Touch touch = Input.touches[0];
                touch.phase = TouchPhase.Stationary;
                Input.touches[0] = touch;
            }
        }
        return !Application.quitting;
    }

    /// <summary>
    /// Carries out one command line; false once the game has quit or on quit.
    /// </summary>
    public static bool execute(string line) {
        // Empty entries are dropped, so extra spaces are harmless; a blank line runs nothing and
        // keeps the player going.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return true;
        }
        try {
            switch (words[0]) {
                case "frames":
                    return frames(int.Parse(words[1]));
                case "tap":
                    // A tap is a one-frame touch that also sets a GUI click.
                    return touch(float.Parse(words[1]), float.Parse(words[2]), 1, true);
                case "touch":
                    return touch(float.Parse(words[1]), float.Parse(words[2]), int.Parse(words[3]), false);
                case "key":
                    // Input.keys_down is cleared after the frame, so the press lasts exactly this
                    // one frame.
                    Input.keys_down.Add(Enum.Parse<KeyCode>(words[1]));
                    return frames(1);
                case "hold":
                    // The count and the frames run are the same number, so the key is down for
                    // every frame of this command.
                    held_keys[Enum.Parse<KeyCode>(words[1])] = int.Parse(words[2]);
                    return frames(int.Parse(words[2]));
                case "tilt":
                    // Only x is set, and the tilt stays until the next tilt command.
                    Input.acceleration = new Vector3(float.Parse(words[1]), 0, 0);
                    return true;
                case "ad":
                    // Any word other than click closes the ad.
                    if (words[1] == "click") {
                        Appodeal.click();
                    } else {
                        Appodeal.close();
                    }
                    return true;
                case "screen":
                    Console.Write(screen());
                    return true;
                case "quit":
                    // False ends Program's read loop.
                    return false;
            }
            Console.WriteLine("unknown command: " + words[0]);
        } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
            Console.WriteLine("bad command: " + line);
        }
        return true;
    }

    /// <summary>
    /// A touch at GUI point x,y held for n frames; a tap also clicks there.
    /// </summary>
    private static bool touch(float x, float y, int n, bool click) {
        if (click) {
            // The click is set before the frames, so the first frame's GUI pass can take it.
            GUI.click = new Vector2(x, y);
        }
        // GUI points start at the top left and touch positions at the bottom left. For example,
        // "tap 100 700" touches at (100, 100) on the 800-pixel screen.
        Input.touches.Add(new Touch { position = new Vector2(x, Screen.height - y), phase = TouchPhase.Began });
        bool running = frames(n);
        // The touches are cleared rather than given an Ended phase.
        Input.touches.Clear();
        return running;
    }

    /// <summary>
    /// What the last frame drew with GUI, then a text picture of the camera's view: | walls,
    /// = planks, O the ball, boosters by letter (F force, G gravity, B bounce, T time, S scale,
    /// 1 to 3 pencils).
    /// </summary>
    public static string screen() {
        StringBuilder text = new StringBuilder();
        foreach (GUICall call in GUI.calls) {
            // Each line shows the kind padded to 6, the rect cut to whole numbers, and the content
            // in quotes with newlines turned to spaces (or "-" when it has none).
            text.AppendFormat("{0,-6} [{1} {2} {3} {4}] {5} style {6}\n", call.kind, (int)call.rect.x, (int)call.rect.y,
                (int)call.rect.width, (int)call.rect.height, call.content == null ? "-" : "\"" + call.content.Replace("\n", " ") + "\"", call.style.name);
        }
        Vector3 view = Camera.main.transform.position;
        float half_height = Camera.main.orthographicSize;
        // The extra 0.5 world units widen the picture past the visible edges.
        float half_width = half_height * Screen.width / Screen.height + 0.5f;
        int columns = (int)(2 * half_width / CELL_WIDTH);
        int rows = (int)(2 * half_height / CELL_HEIGHT);
        char[,] cells = new char[rows, columns];
        for (int row = 0; row < rows; row++) {
            for (int column = 0; column < columns; column++) {
                // Each cell is sampled at its centre, with row 0 at the top of the view.
                float x = view.x - half_width + (column + 0.5f) * CELL_WIDTH;
                float y = view.y + half_height - (row + 0.5f) * CELL_HEIGHT;
                cells[row, column] = at(x, y);
            }
        }
        text.AppendFormat("view y {0:F1}\n", view.y);
        for (int row = 0; row < rows; row++) {
            for (int column = 0; column < columns; column++) {
                text.Append(cells[row, column]);
            }
            text.Append('\n');
        }
        List<string> music = new List<string>();
        foreach (AudioSource source in Camera.main.gameObject.GetComponents<AudioSource>()) {
            if (source.enabled && source.isPlaying) {
                music.Add(source.clip.name);
            }
        }
        text.Append("music: " + (music.Count > 0 ? string.Join(", ", music) : "off") + "\n");
        // Only sounds played since the previous screen call are listed, then the mark moves to the
        // end.
        text.Append("sounds: " + string.Join(", ", AudioSource.played.GetRange(sounds_shown, AudioSource.played.Count - sounds_shown)) + "\n");
        sounds_shown = AudioSource.played.Count;
        if (Appodeal.banner_visible) {
            text.Append("[banner ad]\n");
        }
        return text.ToString();
    }

    /// <summary>
    /// Scans every active scene object. The ball returns at once; a booster letter replaces
    /// whatever was found so far; a box fills the cell only while it is still blank, so walls never
    /// cover boosters. The ball test is a square of side 2 × radius × scale.x on both axes.
    /// </summary>
    private static char at(float x, float y) {
        char cell = ' ';
        foreach (GameObject go in GameObject.scene) {
            if (!go.activeInHierarchy) {
                continue;
            }
            BoxCollider2D box = go.GetComponent<BoxCollider2D>();
            CircleCollider2D circle = go.GetComponent<CircleCollider2D>();
            Vector3 p = go.transform.position;
            if (go.name == "ball") {
                if (Math.Abs(x - p.x) <= circle.radius * go.transform.localScale.x && Math.Abs(y - p.y) <= circle.radius * go.transform.localScale.x) {
                    return 'O';
                }
            } else if (go.name.StartsWith("b_") && Math.Abs(x - p.x) < CELL_WIDTH / 2 && Math.Abs(y - p.y) < CELL_HEIGHT / 2) {
                // For b_pencil_N, index 9 is the digit; otherwise index 2 is the first letter
                // after "b_", so b_force gives F.
                cell = char.ToUpper(go.name.StartsWith("b_pencil_") ? go.name[9] : go.name[2]);
            } else if (box != null && box.enabled && cell == ' ' && Math.Abs(x - p.x) <= box.size.x / 2 && Math.Abs(y - p.y) < (box.size.y + CELL_HEIGHT) / 2) {
                cell = go.name.EndsWith("border") ? '|' : '=';
            }
        }
        return cell;
    }
}
