// One short test a job of ../shared/JOBS.md, through the game as the player runs it.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AppodealAds.Unity.Api;
using Assets.Code.game.core;
using Assets.Code.util;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class JobTests {

    private static Rigidbody2D body {
        get { return Game.ball.GetComponent<Rigidbody2D>(); }
    }

    private static List<GameObject> boosters {
        get { return GameObject.scene.Where(go => go.name.StartsWith("b_") && go.activeInHierarchy).ToList(); }
    }

    private static int reports(string achievement) {
        return PlayGamesPlatform.Instance.reports.Count(report => report.Key == achievement);
    }

    [Fact]
    public void j01_start_builds_the_world_and_draws_the_welcome_menu() {
        Assert.Contains(Game.first_screen, call => call.content == "Welcome");
        Assert.Contains(Game.first_screen, call => call.content == "high 0");
        Assert.Contains(Game.first_screen, call => call.kind == "image" && call.content == "ball_1_4");
        Assert.Contains(Game.first_screen, call => call.kind == "button" && call.style.name == "21");
        Assert.True(GameObject.scene.Count(go => go.name == "plank" && go.activeInHierarchy) >= 6);
        Assert.NotNull(GameObject.Find("left_border"));
        Assert.NotNull(GameObject.Find("background_2"));
        Assert.True(PlayGamesPlatform.Instance.signed_in);
        Assert.True(Appodeal.banner_visible);
        Assert.Contains(Camera.main.gameObject.GetComponents<AudioSource>(), source => source.clip.name == "muz1" && source.isPlaying);
        Assert.True(Game.first_ball_height > 7);
        Assert.Equal(Screen.width, MetaData.PIXELS_PER_UNIT * 2 * MetaData.SCREEN_BORDERS.x, 2);
        GameObject blocker = GameObject.scene.First(go => go.name == "plank" && go.transform.position.y == GameMetaData.STEP);
        Assert.Equal((GameMetaData.PLANK_WIDTH - 2 * GameMetaData.PART_SIZE) / (8 * GameMetaData.PART_SIZE),
            blocker.GetComponent<MeshRenderer>().material.mainTextureScale.x, 3);
    }

    [Fact]
    public void j02_play_a_run_scores_the_rows_passed_and_scrolls_the_view() {
        Game.startRun();
        Assert.True(Game.inRun);
        Assert.DoesNotContain(GameObject.scene, go => go.name == "plank" && go.activeInHierarchy && go.transform.position.y == GameMetaData.STEP);
        int emitted = Game.ball.GetComponent<ParticleSystem>().emitted;
        Game.fallThroughRow();
        Assert.Equal(1, Game.score.TotalScore);
        Assert.Equal(2, Game.score.BonusMultiplier);
        Assert.Equal(1, Game.score.Stage);
        Assert.True(Game.ball.GetComponent<ParticleSystem>().emitted > emitted);

        float view = Camera.main.transform.position.y;
        float background = GameObject.Find("background_1").transform.position.y;
        Player.frames(20);
        float scrolled = view - Camera.main.transform.position.y;
        Assert.True(scrolled > 0);
        Assert.Equal(scrolled / 4, background - GameObject.Find("background_1").transform.position.y, 3);
        Vector3 tail_end = GameObject.Find("tail").GetComponent<LineRenderer>().positions.Last();
        Assert.True(((Vector2)(tail_end - Game.ball.transform.position)).magnitude < 0.5f);

        for (int n = 0; n < 8; n++) {
            Game.fallThroughRow();
        }
        Assert.True(Game.score.TotalScore > 5);
        Assert.DoesNotContain(GameObject.scene, go => go.name == "plank" && go.activeInHierarchy && go.transform.position.y == 0);
        Assert.Contains(GameObject.scene, go => go.name == "plank" && go.activeInHierarchy && go.transform.position.y < Camera.main.transform.position.y - 10);
        Game.toMenu();
    }

    [Fact]
    public void j03_steer_with_the_arrows_a_touch_and_a_tilt() {
        Game.toMenu();
        Assert.True(push("hold RightArrow 5") > 0);
        Assert.True(push("hold LeftArrow 5") < 0);
        float full = push("tilt 0.275");
        Assert.Equal(full / 2, push("tilt 0.1375"), 3);
        Assert.Equal(full, push("tilt 0.55"), 3);
        Assert.Equal(-full, push("tilt -0.3"), 3);

        ControlsHelper.getInstance().setControlType(CONTROL_TYPE.TOUCH);
        Game.startRun();
        Assert.True(push("touch 400 500 5") > 0);
        Assert.True(push("touch 100 500 5") < 0);
        Assert.Equal(0, push("touch 400 20 5"));
        ControlsHelper.getInstance().setControlType(CONTROL_TYPE.ACCELEROMETER);
        Game.toMenu();
    }

    /// <summary>
    /// The sideways speed that the command gives the ball over five frames from standing.
    /// </summary>
    private static float push(string command) {
        // The force of a frame moves the ball in the next one.
        Player.execute("tilt 0");
        Player.frames(1);
        body.velocity = new Vector2(0, body.velocity.y);
        Game.ball.transform.position = new Vector3(0, Game.ball.transform.position.y, 0);
        Player.execute(command);
        if (command.StartsWith("tilt")) {
            Player.frames(5);
        }
        return body.velocity.x;
    }

    [Fact]
    public void j04_switch_controls_on_the_menu_and_keep_the_choice() {
        Game.toMenu();
        Assert.Equal(CONTROL_TYPE.ACCELEROMETER, ControlsHelper.getInstance().Type);
        Game.tap(9);
        Assert.Equal(CONTROL_TYPE.TOUCH, ControlsHelper.getInstance().Type);
        Assert.Equal(1, Game.saved("control_type"));
        Game.tap(8);
        Assert.Equal(CONTROL_TYPE.ACCELEROMETER, ControlsHelper.getInstance().Type);
        Assert.Equal(0, Game.saved("control_type"));
    }

    [Fact]
    public void j05_boosters_apply_for_five_seconds_and_pencils_add_up() {
        Game.toMenu();
        Player.frames(120);
        Ball ball = BallsFactory.Build(BALLS.BEACH);
        int world = boosters.Count;
        int pencils = Game.score.GameCurrency;
        int sparks = GameObject.Find("sparks").GetComponent<ParticleSystem>().emitted;
        foreach (BOOSTER_TYPE type in new[] { BOOSTER_TYPE.FORCE, BOOSTER_TYPE.GRAVITY, BOOSTER_TYPE.BOUNCE, BOOSTER_TYPE.TIME, BOOSTER_TYPE.SCALE,
                BOOSTER_TYPE.PENCIL_1, BOOSTER_TYPE.PENCIL_2, BOOSTER_TYPE.PENCIL_3 }) {
            BoosterManager.getInstance().createBoosterAt(type, Game.ball.transform.position);
            Player.frames(1);
        }
        Assert.Equal(ball.BASE_FORCE * 0.2f, BoosterManager.getInstance().getTotalBooster(BOOSTER_TYPE.FORCE), 3);
        Assert.Equal(ball.DEFAULT_GRAVITY * 1.2f, body.gravityScale, 3);
        Assert.Equal(ball.DEFAULT_BOUNCINESS * 0.8f, ball.PhysicsMaterial2d.bounciness, 3);
        Assert.Equal(-0.2f, BoosterManager.getInstance().getTotalBooster(BOOSTER_TYPE.TIME), 3);
        Assert.Equal(ball.DEFAULT_SCALE * 0.8f, Game.ball.transform.localScale.x, 3);
        Assert.Equal(pencils + 6, Game.score.GameCurrency);

        Player.frames(60);
        Assert.Equal(world, boosters.Count);
        Assert.DoesNotContain(GameObject.scene, go => go.name == "bubble" && go.activeInHierarchy && go.transform.position.y > 2);
        Assert.Equal(sparks + 8 * 15, GameObject.Find("sparks").GetComponent<ParticleSystem>().emitted);

        Player.frames(250);
        Assert.Equal(0, BoosterManager.getInstance().getTotalBooster(BOOSTER_TYPE.FORCE));
        Assert.Equal(ball.DEFAULT_GRAVITY, body.gravityScale, 3);
        Assert.Equal(ball.DEFAULT_BOUNCINESS, ball.PhysicsMaterial2d.bounciness, 3);
        Assert.Equal(ball.DEFAULT_SCALE, Game.ball.transform.localScale.x, 3);

        BoosterManager.getInstance().createBoosterAt(BOOSTER_TYPE.TIME, new Vector2(0, Camera.main.transform.position.y + 13));
        Player.frames(1);
        Assert.Equal(world, boosters.Count);
    }

    [Fact]
    public void j06_lose_a_run_when_the_ball_leaves_the_top() {
        Game.startRun();
        Game.fallThroughRow();
        BoosterManager.getInstance().createBoosterAt(BOOSTER_TYPE.PENCIL_2, Game.ball.transform.position);
        Player.frames(2);
        int wallet = Game.wallet.getGameCurrency();
        int session = Game.games.getSessionGames();
        int total = Game.games.getTotalGames();
        int played = AudioSource.played.Count;
        Appodeal.close();

        Game.waitForLoss();
        // A fixed seed for the rows and clouds of the rebuilt world.
        typeof(UsefulUtils).GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(1));
        Assert.True(body.isKinematic);
        int score = Game.score.TotalScore;
        int pencils = Game.score.GameCurrency;
        Assert.True(pencils >= 2);
        Assert.Equal(wallet + pencils, Game.saved(GameKeys.GAME_CURRENCY_KEY));
        Assert.Equal(session + 1, Game.games.getSessionGames());
        Assert.Equal(total + (Game.score.Stage > 1 ? 1 : 0), Game.games.getTotalGames());
        Assert.Contains("game_over", AudioSource.played.Skip(played));
        Player.frames(30);
        Assert.True(Game.ball.transform.localScale.x < 0.5f);

        Player.frames(60);
        Assert.True(Game.drawn("Game Over"));
        Assert.True(Game.drawn("" + score));
        Assert.True(Game.drawn("+" + pencils));
        Assert.True(Game.drawn("high " + TopScore.getInstance().getTop()[0].Value));
        Assert.True(TopScore.getInstance().getTop()[0].Value >= score);
        Assert.Equal(0, Camera.main.transform.position.y);
        Assert.Contains(GameObject.scene, go => go.name == "plank" && go.activeInHierarchy && go.transform.position.y == GameMetaData.STEP);
        Assert.Contains(GameObject.scene, go => go.name.StartsWith("bg_d_cloud") && go.activeInHierarchy);
        Assert.NotEmpty(boosters);
        Assert.All(boosters, booster => Assert.Contains(GameObject.scene,
            go => go.name == "bubble" && go.activeInHierarchy && ((Vector2)go.transform.position).Equals((Vector2)booster.transform.position)));
        Assert.Equal((session + 1) % 2 == 0, Appodeal.showing != 0);
        Appodeal.close();
    }

    [Fact]
    public void j07_pause_freezes_the_ball_and_resume_gives_its_motion_back() {
        Game.startRun();
        Player.frames(10);
        Game.tap(3);
        Assert.True(Game.drawn("...resume") && Game.drawn("main menu"));
        Assert.True(Game.drawn("" + Game.score.TotalScore, "32") && Game.drawn("" + Game.score.GameCurrency, "34"));
        Vector3 held = Game.ball.transform.position;
        Player.frames(30);
        Assert.Equal(held, Game.ball.transform.position);

        Player.execute("key Escape");
        Player.frames(5);
        Assert.False(body.isKinematic);
        Assert.NotEqual(held, Game.ball.transform.position);

        Game.tap(3);
        Game.tap(8);
        Player.frames(90);
        Assert.True(Game.drawn("Game Over"));
    }

    [Fact]
    public void j08_music_and_sound_switches_are_marked_and_kept() {
        Game.toMenu();
        Game.tap(5);
        Assert.False(AudioHelper.getInstance().Music);
        Assert.DoesNotContain(Camera.main.gameObject.GetComponents<AudioSource>(), source => source.enabled);
        Assert.Equal(0, Game.saved("s_mus"));
        Game.tap(6);
        Assert.Equal(0, Game.saved("s_fx"));
        Assert.Equal(2, GUI.calls.Count(call => call.style.name == "11"));
        int played = AudioSource.played.Count;
        Game.tap(12);
        Game.tap(10);
        Assert.Equal(played, AudioSource.played.Count);
        Game.tap(6);
        Game.tap(5);
        Assert.True(AudioHelper.getInstance().Music && AudioHelper.getInstance().FX);
        Assert.Equal(1, Game.saved("s_mus"));

        Game.startRun();
        Game.tap(1);
        Assert.False(AudioHelper.getInstance().Music);
        Game.tap(3);
        Game.tap(2);
        Assert.True(AudioHelper.getInstance().Music);
        Game.tap(3);
        Assert.False(AudioHelper.getInstance().FX);
        Game.tap(3);
        Assert.True(AudioHelper.getInstance().FX);
        Game.toMenu();
    }

    [Fact]
    public void j09_the_shop_sells_a_ball_that_the_wallet_covers() {
        Game.toMenu();
        Game.wallet.changeGameCurrency(-Game.wallet.getGameCurrency());
        int picked = Game.saved(GameKeys.PICKED_BALL);
        Game.tap(12);
        Assert.True(Game.drawn("50", "29"));
        Game.tap(11);
        Assert.Equal(-1, Game.saved("ball_1"));
        Assert.Equal(picked, Game.saved(GameKeys.PICKED_BALL));
        Assert.Equal(1.5f, body.mass);

        Game.wallet.changeGameCurrency(60);
        Player.frames(1);
        Assert.True(Game.drawn("50", "30"));
        body.velocity = new Vector2(0, 8);
        Game.tap(11);
        Assert.True(body.velocity.y <= 0);
        Assert.Equal(10, Game.wallet.getGameCurrency());
        Assert.Equal(1, Game.saved("ball_1"));
        Assert.Equal(1, Game.saved(GameKeys.PICKED_BALL));
        Assert.Contains(GUI.calls, call => call.kind == "image" && call.content == "ball_4_4");
        Assert.Equal(1.25f, body.mass);
        Assert.Equal(2.25f, body.gravityScale);
        Assert.Equal(0.45f, Game.ball.GetComponent<CircleCollider2D>().sharedMaterial.bounciness);
        Game.tap(12);
        Assert.True(Game.drawn("150"));
        Game.tap(10);
        Game.tap(10);
        Game.tap(11);
        Assert.Equal(0, Game.saved(GameKeys.PICKED_BALL));
        Assert.Equal(1.5f, body.mass);
    }

    [Fact]
    public void j10_help_shows_the_boosters_and_back_returns() {
        Game.toMenu();
        Game.tap(27);
        foreach (string picture in new[] { "b_speed", "b_gravity2", "b_size", "b_bounce4", "b_time2", "b_pencil_1", "b_pencil_2", "b_pencil_3" }) {
            Assert.Contains(GUI.calls, call => call.kind == "image" && call.content == picture);
        }
        Assert.True(Game.drawn("reduces speed of the game") && Game.drawn("pencils +3"));
        Game.tap(2);
        Player.frames(1);
        Assert.True(Game.drawn("...share"));
    }

    [Fact]
    public void j11_share_reports_the_high_score_once_there_is_one() {
        Game.toMenu();
        if (TopScore.getInstance().getTop().Count == 0) {
            Game.tap(3);
            Assert.Empty(PlayGamesPlatform.Instance.scores);
            Game.startRun();
            Game.fallThroughRow();
            Game.toMenu();
        }
        int high = TopScore.getInstance().getTop()[0].Value;
        string printed = Game.output(() => Game.tap(3));
        Assert.Contains(high, PlayGamesPlatform.Instance.scores[GameKeys.LEADERBOARD_ID]);
        Assert.Equal(1, reports(ACHIEVEMENTS.SHARE));
        Assert.Contains("leaderboard " + GameKeys.LEADERBOARD_ID + ": 1. local player " + high, printed);
    }

    [Fact]
    public void j12_top_opens_the_leaderboard_and_review_the_store_page() {
        Game.toMenu();
        Assert.Contains("[play games] leaderboard " + GameKeys.LEADERBOARD_ID, Game.output(() => Game.tap(16)));
        Assert.Contains("[open url] market://details?id=", Game.output(() => Game.tap(15)));
    }

    [Fact]
    public void j13_ads_banner_video_and_interstitial() {
        Game.toMenu();
        Assert.True(Appodeal.banner_visible);
        Game.startRun();
        Assert.False(Appodeal.banner_visible);
        Game.tap(3);
        Assert.True(Appodeal.banner_visible);
        Game.toMenu();

        Application.internetReachability = NetworkReachability.NotReachable;
        Player.frames(200);
        Assert.False(Game.drawn("...free 10\npencils here"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Player.frames(200);
        int wallet = Game.wallet.getGameCurrency();
        Game.tap(14);
        Player.execute("ad close");
        Assert.Equal(wallet + 10, Game.wallet.getGameCurrency());

        GameObject.Find("GameEngine").GetComponent<AppodealHelper>().showInterstitial();
        Player.execute("ad click");
        Player.execute("ad click");
        Assert.Equal(wallet + 15, Game.wallet.getGameCurrency());
        Player.execute("ad close");
    }

    [Fact]
    public void j14_achievements_are_reported_once_when_reached() {
        for (int run = 0; run < 2; run++) {
            Game.startRun();
            Game.score.total_score = 800;
            Game.score.game_currency = 20;
            Game.toMenu();
            Assert.Equal(1, reports(ACHIEVEMENTS.SCORE));
            Assert.Equal(1, reports(ACHIEVEMENTS.PENCILS));
            Assert.Equal(1, Game.saved(ACHIEVEMENTS.SCORE));
        }

        while (Game.games.getTotalGames() < 99) {
            Game.games.addGame(true);
        }
        Game.startRun();
        Game.score.stage = 2;
        Game.toMenu();
        Assert.Equal(1, reports(ACHIEVEMENTS.GAMES));

        Game.wallet.changeGameCurrency(10000);
        for (int n = 0; n < 9; n++) {
            Game.tap(12);
            Game.tap(11);
            int unlocked = new BallsSelector().totalBallsUnlocked();
            Assert.Equal(unlocked >= 5 ? 1 : 0, reports(ACHIEVEMENTS.BALLS_5));
            Assert.Equal(unlocked >= 7 ? 1 : 0, reports(ACHIEVEMENTS.BALLS_7));
        }
        Assert.Equal(1, reports(ACHIEVEMENTS.BALLS_5));
        Assert.Equal(1, reports(ACHIEVEMENTS.BALLS_7));
        Assert.Equal(1, reports(ACHIEVEMENTS.BALLS_9));
    }

    [Fact]
    public void j15_escape_on_the_menu_quits() {
        Game.toMenu();
        string printed = Game.output(() => Player.execute("key Escape"));
        Assert.True(Application.quitting);
        Assert.Contains("QUIT.", printed);
        Application.quitting = false;
    }
}
