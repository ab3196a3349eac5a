/*
 * Runs one falling-ball game session from start to finish. The constructor wires up the ball,
 * level, tail, ball selector and helper components, and the owner then drives it each frame
 * through update, lateUpdate and gui. Four flags are the shared state: defeat, stop_game, pause
 * and help_menu. restart clears defeat to begin a run, lateUpdate sets it when the ball rises past
 * the camera, onDefeat records the run and raises stop_game, and update keeps moving the level
 * until it reports done, when gameOver resets everything. gui uses the same flags to pick one
 * immediate-mode menu, and those menus call back into restart, onPause, onResume and onDefeat.
 */
using Assets.Code.game.core;
using Assets.Code.statesystem;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameBuilder
{
    const int max_name_length = 16;

    StateManager manager;

    Ball ball;
    LevelManager level;
    /// <summary>
    /// True whenever no run is active: at construction, after a loss, and after leaving through the
    /// pause menu. It selects the defeat menu in gui and turns off checkCondition.
    /// </summary>
    bool defeat;

    GameCurrencyHelper game_currency;
    GamesPlayedHelper games_played;

    BallsSelector balls_selector;

    /// <summary>
    /// Set by onDefeat and cleared when level.move returns true. While set, update keeps moving the
    /// level after a loss, the defeat menu stays hidden and escape is ignored.
    /// </summary>
    bool stop_game;
    /// <summary>
    /// GAME_TIME at the moment of defeat, handed to level.move. GAME_TIME only grows on unpaused
    /// frames, so the gap between the two counts unpaused time only.
    /// </summary>
    float stop_game_time;

    Tail tail;
    AchievementsHelper achievements_helper;
    InternetChecker internet_checker;
    AppodealHelper appodeal_helper;

    /// <summary>
    /// Field initializers run before the constructor body, so the TopScore singleton is reached
    /// before MetaData.awake and the rest of setup. The name is read once and reused for every high
    /// score this object commits.
    /// </summary>
    string input_name = TopScore.getInstance().getLastOwnerName();
    /// <summary>
    /// Stays true until the first start press, which changes the defeat menu title and the start
    /// button style.
    /// </summary>
    bool first_run = true;

    /// <summary>
    /// Both stay -1 until a score qualifies for the top list. noteScore then rewrites the place on
    /// every defeat and sets the timestamp, which commitNewHighScore stores with the entry.
    /// </summary>
    int tmp_top_place = -1;
    long tmp_defeat_timestamp = -1;

    /// <summary>
    /// Order matters here. Both awake calls run before the sizes derived from GAME_BORDERS, and
    /// level and balls_selector exist before initBall reads the selector and hands the ball to
    /// level. Tail is built only once the ball exists. defeat starts true, so the first frames show
    /// the defeat menu as a welcome screen.
    /// </summary>
    public GameBuilder( StateManager manager )
    {
        this.manager = manager;

        MetaData.awake();
        GameMetaData.awake();

        initMenu();

        // Sizes scale with the play area. With GAME_BORDERS of (8, 10), HOLE_SIZE is 8 / 1.6 = 5,
        // PLANK_HEIGHT is 10 / 20 = 0.5 and PART_SIZE is 0.25.
        GameMetaData.HOLE_SIZE = MetaData.GAME_BORDERS.x / 1.6f;
        GameMetaData.PLANK_HEIGHT = MetaData.GAME_BORDERS.y / 20f;
        GameMetaData.PART_SIZE = GameMetaData.PLANK_HEIGHT / 2;

        BubblesHandler.getInstance().init();

        level = new LevelManager();

        defeat = true;

        stop_game = false;
        stop_game_time = 0;
        pause = false;
        help_menu = false;

        MetaData.setCamera();

        balls_selector = new BallsSelector();

        initBall();

        // If no object named GameEngine exists, Find returns null and the next line throws. The
        // first two helpers must already be attached to that object, while the last two are added
        // to it here.
        GameObject game_engine = GameObject.Find( "GameEngine" );
        game_currency = game_engine.GetComponent<GameCurrencyHelper>();
        games_played = game_engine.GetComponent<GamesPlayedHelper>();
        internet_checker = game_engine.AddComponent<InternetChecker>();
        appodeal_helper = game_engine.AddComponent<AppodealHelper>();

        tail = new Tail( ball.gameObject );

        // The achievements helper receives this builder itself. The three public properties below
        // are the only outward view this class gives of its games counter, ball and selector.
        achievements_helper = new AchievementsHelper( this );
    }

    public GamesPlayedHelper GamesPlayed
    {
        get { return games_played; }
    }

    public Ball Ball
    {
        get { return ball; }
    }

    public BallsSelector BallsSelector
    {
        get { return balls_selector; }
    }

    private void resetAllPrefs()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Builds a fresh ball of the type the selector marks active and hands it to level. Called from
    /// the constructor and whenever the defeat menu picks or buys a ball.
    /// </summary>
    private void initBall()
    {
        ball = BallsFactory.Build( balls_selector.getActiveObjectType() );
        level.setBall( ball );
        AudioHelper.getInstance().play( SOUND.PICK );
    }

    /// <summary>
    /// Only signs in to Play Games; all other setup has already happened in the constructor.
    /// </summary>
    public void start()
    {
        loginGooglePlay();
    }

    /// <summary>
    /// Activate makes Play Games the Social.Active platform, so it must run before
    /// Social.localUser.Authenticate and the later Social.ReportScore for those calls to go through
    /// it. The sign-in result is only logged, and play continues either way.
    /// </summary>
    private void loginGooglePlay()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
            .Builder()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) => {
            Debug.Log("GOOGLE PLAY SERVICES LOGIN: " + success);
        });
    }

    private void initMenu()
    {
    }

    /// <summary>
    /// Reached through defeatActions once level.move reports that its post-defeat phase has
    /// finished. Boosters and bubbles are destroyed before the booster manager restarts, and the
    /// tail is switched off around the ball and level reset and on again afterwards.
    /// </summary>
    private void gameOver()
    {
        destroyBoosters();

        BoosterManager.getInstance().restart();

        tail.off();
        ball.restart();
        level.restart();
        tail.on();


        // On the normal path onDefeat has already counted this game. With a frequency of 3, the
        // interstitial shows after the 3rd, 6th and 9th session games. INTERSTITIAL_FREQUENCY must
        // be non-zero, or the modulo throws DivideByZeroException.
        if( games_played.getSessionGames() % GameMetaData.INTERSTITIAL_FREQUENCY == 0 )
            appodeal_helper.showInterstitial();
    }

    /// <summary>
    /// Begins a run from the defeat menu. Clearing defeat lets update move the level and lets
    /// lateUpdate check for a loss again. The score is reset here rather than in onDefeat, so the
    /// defeat menu can still show the finished run's score and earnings.
    /// </summary>
    private void restart()
    {
        if (appodeal_helper.isBannerShown)
            appodeal_helper.hideBanner();

        defeat = false;

        ball.resetScore();
        level.unBlock();

        GUIMaster.getInstance().setState( GUI_STATE.GAME );
    }

    /// <summary>
    /// Does nothing while stop_game is set. With no active run it quits the app; during a run it
    /// toggles pause.
    /// </summary>
    private void onEscape()
    {
        if( !stop_game )
            if( defeat )
            {
                Debug.Log( "Application.Quit()" );
                Application.Quit();
            }
            else if (pause)
            {
                AudioHelper.getInstance().play(SOUND.BUTTON);
                Debug.Log( "onResume()" );
                onResume();
            }
            else if (!pause)
            {
                AudioHelper.getInstance().play(SOUND.BUTTON);
                Debug.Log( "onPause()" );
                onPause();
            }
            else
            {
                AudioHelper.getInstance().play(SOUND.BUTTON);
                Debug.Log( "DONT KNOW WHAT TO DO WITH ESCAPE ACTION" );
            }
    }

    /// <summary>
    /// Escape is checked before the pause test, so it can also resume a paused game. While paused
    /// nothing advances, GAME_TIME included, and the banner is shown.
    /// </summary>
    public void update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            onEscape();

        if ( !pause )
        {
            MetaData.GAME_TIME += Time.deltaTime;

            // The level moves during a run, and after a defeat until level.move returns true with
            // stop_game set. That true ends the stop phase and triggers the reset in gameOver.
            if ( !defeat || stop_game )
                if (level.move(stop_game, stop_game_time))
                {
                    stop_game = false;
                    defeatActions();
                }   

            ball.checkControls();

            checkBoostersUpdates();

            // tail.update receives false throughout the post-defeat stop phase.
            tail.update( !stop_game );

            // The banner shows only on the defeat menu, that is, after a loss once the stop phase
            // has finished. It is hidden during play and during the stop phase.
            if (defeat && !stop_game)
            {
                if( !appodeal_helper.isBannerShown)
                    appodeal_helper.showBanner();
            }
            else
                if( appodeal_helper.isBannerShown )
                    appodeal_helper.hideBanner();
        }
        else
            if( !appodeal_helper.isBannerShown)
                appodeal_helper.showBanner();
    }

    /// <summary>
    /// A loss is checked only during an unpaused run. Once defeat is true, onDefeat cannot fire
    /// again from here until restart clears it.
    /// </summary>
    public void lateUpdate()
    {
        if (!pause && !defeat)
            checkCondition();
    }

    /// <summary>
    /// Switches ball physics back on, undoing the isKinematic set in onDefeat, before gameOver
    /// resets the ball and level.
    /// </summary>
    private void defeatActions()
    {
        ball.rigidbody2D.isKinematic = false;

        gameOver();
    }

    /// <summary>
    /// The result of scoreCanBeInTop is used as a place, and anything at or below 0 means the score
    /// does not qualify. In that case the last run's place is cleared instead of committing a
    /// score.
    /// </summary>
    private void noteScore()
    {
        achievements_helper.checkUnlock( ACHIEVEMENTS.SCORE );

        tmp_top_place = TopScore.getInstance().scoreCanBeInTop( ball.Score.TotalScore );

        if (tmp_top_place > 0)
        {
            // Milliseconds since the Unix epoch in UTC; one and a half seconds past the epoch
            // would give 1500.
            tmp_defeat_timestamp = (long)((DateTime.UtcNow - new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc )).TotalMilliseconds);
            commitNewHighScore();
        }
        else
        {
            TopScore.getInstance().resetLastRunPlace();
        }

    }

    /// <summary>
    /// Freezes the ball, then scores, pays and counts the run. addGame comes before the GAMES
    /// achievement check so the new game is included, and stage &gt; 1 marks whether the run got
    /// past the first stage. stop_game and its time are set near the end, so the next update starts
    /// the stop phase from this moment.
    /// </summary>
    private void onDefeat()
    {
        ball.rigidbody2D.isKinematic = true;

        noteScore();

        addCurrency();

        achievements_helper.checkUnlock( ACHIEVEMENTS.PENCILS );

        games_played.addGame( ball.Score.stage > 1 );

        achievements_helper.checkUnlock( ACHIEVEMENTS.GAMES );

        BoosterManager.getInstance().removeAllBoosters();

        stop_game = true;
        stop_game_time = MetaData.GAME_TIME;

        AudioHelper.getInstance().play( SOUND.GAME_OVER );

        GUIMaster.getInstance().setState( GUI_STATE.MAIN );
    }

    /// <summary>
    /// A loss means the ball sits more than 1.2 times SCREEN_BORDERS.y above the camera. With
    /// camera y 0 and SCREEN_BORDERS.y 5, a ball at y 6.01 loses and a ball at exactly 6 does not.
    /// </summary>
    private void checkCondition()
    {
        defeat = ball.gameObject.transform.position.y >
            Camera.main.transform.position.y + MetaData.SCREEN_BORDERS.y * 1.2f;

        if (defeat)
            onDefeat();

    }

    /// <summary>
    /// Called only from noteScore after tmp_defeat_timestamp is set. It records the total score
    /// under the name read at construction.
    /// </summary>
    private void commitNewHighScore()
    {
        Debug.Log( "Send highscore: " + ball.Score.TotalScore );

        TopScore.getInstance().addInfo( ball.Score.TotalScore, input_name, tmp_defeat_timestamp );
    }

    /// <summary>
    /// Only positive run earnings are added to the stored currency; a run that earned 0 leaves it
    /// untouched.
    /// </summary>
    private void addCurrency()
    {
        int tmp_game_currency = ball.Score.GameCurrency;
        if (tmp_game_currency > 0)
            game_currency.changeGameCurrency(tmp_game_currency);
    }

    /// <summary>
    /// The timeout check runs on every unpaused frame, including during the stop phase. The ball is
    /// only refreshed for the returned boosters when stop_game is clear.
    /// </summary>
    private void checkBoostersUpdates()
    {
        HashSet<BOOSTER_TYPE> tmp_boosters_for_updates = BoosterManager.getInstance().checkTimedBoostersTimeout();
        if (!stop_game && tmp_boosters_for_updates.Count > 0)
        {
            foreach( BOOSTER_TYPE tmp_booster_type in tmp_boosters_for_updates )
                updateInCaseBoosterChanged( tmp_booster_type );
        }
    }

    /// <summary>
    /// Only BOUNCE, GRAVITY and SCALE change ball properties; any other type falls through the
    /// switch with no effect. The method is public, so it can also be called from outside this
    /// class.
    /// </summary>
    public void updateInCaseBoosterChanged(BOOSTER_TYPE type)
    {
        switch (type)
        {
            case BOOSTER_TYPE.BOUNCE:
                ball.updateBounciness();
                break;
            case BOOSTER_TYPE.GRAVITY:
                ball.updateGravity();
                break;
            case BOOSTER_TYPE.SCALE:
                ball.updateScale();
                break;
        }

    }

    /// <summary>
    /// Draws one menu per call, in priority order: help, then defeat, then pause, then the in-game
    /// menu. The last test always passes when reached.
    /// </summary>
    public void gui()
    {
        if (help_menu)
            showHelpMenu();
        else
            if ( defeat )
                showDefeatMenu();
        else
            if (pause)
                showPauseMenu();
        else
            if ( !pause )
                showGameMenu();
    }

    /// <summary>
    /// pause is set only by onPause and cleared only by onResume. help_menu is set by the defeat
    /// menu's help button and cleared by the help menu's back button.
    /// </summary>
    bool pause;
    bool help_menu;

    /// <summary>
    /// Captured at pause and written back on resume, so the ball continues with the motion it had
    /// when paused.
    /// </summary>
    Vector2 savedVelocity;
    float savedAngularVelocity;

    /// <summary>
    /// The velocities are read before isKinematic is switched on, and the GUI state moves to PAUSE.
    /// </summary>
    private void onPause()
    {
        pause = true;
        GUIMaster.getInstance().setState( GUI_STATE.PAUSE );

        savedVelocity = ball.rigidbody2D.velocity;
        savedAngularVelocity = ball.rigidbody2D.angularVelocity;
        ball.rigidbody2D.isKinematic = true;
    }

    /// <summary>
    /// Physics is switched back on before the saved velocities are written back.
    /// </summary>
    private void onResume()
    {
        if (appodeal_helper.isBannerShown)
            appodeal_helper.hideBanner();

        pause = false;
        GUIMaster.getInstance().setState( GUI_STATE.GAME );

        ball.rigidbody2D.isKinematic = false;
        ball.rigidbody2D.velocity = savedVelocity;
        ball.rigidbody2D.angularVelocity = savedAngularVelocity;
    }

    /// <summary>
    /// Score and currency are each drawn twice on the same rect with two styles, the later draw
    /// layered over the first. The box in style 11 over a sound button appears only when that sound
    /// is off.
    /// </summary>
    private void showPauseMenu()
    {
        GUI.Box( GUIMaster.getInstance().getRect(0), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[8] );

        int tmp_score = ball.Score.TotalScore;

        GUI.Box( GUIMaster.getInstance().getRect(1), string.Empty + tmp_score, GUIMaster.getInstance().MenuGUISkin.customStyles[32] );
        GUI.Box( GUIMaster.getInstance().getRect(1), string.Empty + tmp_score, GUIMaster.getInstance().MenuGUISkin.customStyles[33] );

        if( GUI.Button( GUIMaster.getInstance().getRect(2), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[9] ) )
        {
            AudioHelper.getInstance().play( SOUND.BUTTON );
            AudioHelper.getInstance().switchMusic();
        }

        if( GUI.Button( GUIMaster.getInstance().getRect(3), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[10] ) )
        {
            AudioHelper.getInstance().play( SOUND.BUTTON );
            AudioHelper.getInstance().switchFX();
        }

        if (!AudioHelper.getInstance().Music )
            GUI.Box( GUIMaster.getInstance().getRect(2), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[11] );

        if ( !AudioHelper.getInstance().FX )
            GUI.Box( GUIMaster.getInstance().getRect(3), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[11] );

        GUI.Box( GUIMaster.getInstance().getRect(5), string.Empty + ball.Score.GameCurrency, GUIMaster.getInstance().MenuGUISkin.customStyles[34] );
        GUI.Box( GUIMaster.getInstance().getRect(5), string.Empty + ball.Score.GameCurrency, GUIMaster.getInstance().MenuGUISkin.customStyles[35] );

        GUI.Box( GUIMaster.getInstance().getRect(6), MaterialHandler.getInstance().get(MATERIAL.PENCIL_2).texture, GUIMaster.getInstance().MenuGUISkin.customStyles[1] );



        // The else keeps the main menu button from being drawn or tested on an event where resume
        // was pressed. Main menu sets defeat first; onResume then restores physics and clears
        // pause, and onDefeat freezes the ball again, records the run and leaves the GUI in MAIN,
        // as if the ball had been lost.
        if ( GUI.Button( GUIMaster.getInstance().getRect(7), "...resume", GUIMaster.getInstance().MenuGUISkin.customStyles[37] ) )
        {
            AudioHelper.getInstance().play( SOUND.BUTTON );
            onResume();
        }
        else
            if ( GUI.Button( GUIMaster.getInstance().getRect(8), "main menu", GUIMaster.getInstance().MenuGUISkin.customStyles[37] ) )
            {
                AudioHelper.getInstance().play( SOUND.BUTTON );
                defeat = true;
                onResume();
                onDefeat();
            }
    }

    /// <summary>
    /// In-game overlay with the live score, sound toggles, a pause button and the run's currency.
    /// Pause is the only button here that changes game state.
    /// </summary>
    private void showGameMenu()
    {
        int tmp_score = ball.Score.TotalScore;

        GUI.Box( GUIMaster.getInstance().getRect(0), string.Empty + tmp_score, GUIMaster.getInstance().MenuGUISkin.customStyles[32] );
        GUI.Box( GUIMaster.getInstance().getRect(0), string.Empty + tmp_score, GUIMaster.getInstance().MenuGUISkin.customStyles[33] );

        if( GUI.Button( GUIMaster.getInstance().getRect( 1 ), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[9] ) )
        {
            AudioHelper.getInstance().play( SOUND.BUTTON );
            AudioHelper.getInstance().switchMusic();
        }

        if( GUI.Button( GUIMaster.getInstance().getRect( 2 ), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[10] ) )
        {
            AudioHelper.getInstance().play( SOUND.BUTTON );
            AudioHelper.getInstance().switchFX();
        }

        if( !AudioHelper.getInstance().Music )
            GUI.Box( GUIMaster.getInstance().getRect(1), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[11] );

        if( !AudioHelper.getInstance().FX )
            GUI.Box( GUIMaster.getInstance().getRect(2), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[11] );

        if( GUI.Button( GUIMaster.getInstance().getRect(3), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[36] ) )
        {
            AudioHelper.getInstance().play( SOUND.BUTTON );
            onPause();
        }

        

        GUI.Box( GUIMaster.getInstance().getRect(4), string.Empty + ball.Score.GameCurrency, GUIMaster.getInstance().MenuGUISkin.customStyles[34] );
        GUI.Box( GUIMaster.getInstance().getRect(4), string.Empty + ball.Score.GameCurrency, GUIMaster.getInstance().MenuGUISkin.customStyles[35] );

        GUI.Box( GUIMaster.getInstance().getRect(5), MaterialHandler.getInstance().get(MATERIAL.PENCIL_2).texture, GUIMaster.getInstance().MenuGUISkin.customStyles[1] );
    }

    /// <summary>
    /// Draws nothing during the stop phase, so the menu appears only once gameOver has reset the
    /// ball and level. The score and earned currency shown still belong to the finished run,
    /// because only restart clears them.
    /// </summary>
    private void showDefeatMenu()
    {
        if ( defeat && !stop_game )
        {
            GUI.Box( GUIMaster.getInstance().getRect(20), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[8] ); 
            GUI.Box( GUIMaster.getInstance().getRect(21), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[18] ); 

            string tmp_game_over = "Game Over";
            if (first_run)
                tmp_game_over = "Welcome";

            GUI.Box( GUIMaster.getInstance().getRect(0), tmp_game_over, GUIMaster.getInstance().MenuGUISkin.customStyles[2] );
            GUI.Box( GUIMaster.getInstance().getRect(0), tmp_game_over, GUIMaster.getInstance().MenuGUISkin.box );

            int tmp_high_score;

            int tmp_score = ball.Score.TotalScore;
            List<ScoreShell> tmp_top = TopScore.getInstance().getTop();
            // A null or empty top list shows a high score of 0, which also turns off sharing
            // below.
            if ( tmp_top != null && tmp_top.Count > 0 )
                tmp_high_score = tmp_top[ 0 ].Value;
            else tmp_high_score = 0;

            GUI.Box( GUIMaster.getInstance().getRect(1), string.Empty + tmp_score, GUIMaster.getInstance().MenuGUISkin.customStyles[3] );
            GUI.Box( GUIMaster.getInstance().getRect(1), string.Empty + tmp_score, GUIMaster.getInstance().MenuGUISkin.customStyles[0] );

            if (ball.Score.GameCurrency > 0)
            {
                GUI.Box( GUIMaster.getInstance().getRect(18), "+" + ball.Score.GameCurrency, GUIMaster.getInstance().MenuGUISkin.customStyles[4] );
                GUI.Box( GUIMaster.getInstance().getRect(18), "+" + ball.Score.GameCurrency, GUIMaster.getInstance().MenuGUISkin.customStyles[1] );
                GUI.Box( GUIMaster.getInstance().getRect(19), MaterialHandler.getInstance().get(MATERIAL.PENCIL_2).texture, GUIMaster.getInstance().MenuGUISkin.customStyles[1] );
            }

            GUI.Box( GUIMaster.getInstance().getRect(2), "high " + tmp_high_score, GUIMaster.getInstance().MenuGUISkin.customStyles[5] );
            GUI.Box( GUIMaster.getInstance().getRect(2), "high " + tmp_high_score, GUIMaster.getInstance().MenuGUISkin.customStyles[6] );

            bool clicked = GUI.Button( GUIMaster.getInstance().getRect(3), "...share", GUIMaster.getInstance().MenuGUISkin.customStyles[7] );



            // Sharing reports the best stored score, not this run's. With no stored score the
            // click does nothing, not even the sound. The achievement and leaderboard open only
            // inside the callback when the report succeeds, and an exception from the call is
            // logged and swallowed.
            if (clicked && tmp_high_score > 0)
                try
                {
                    AudioHelper.getInstance().play( SOUND.BUTTON );
                    Debug.Log( "SHARE HIGHSCORE" );
                    Social.ReportScore( tmp_high_score, GameKeys.LEADERBOARD_ID, (bool success) => {
                        if(success)
                        {
                            achievements_helper.unlockAchievement( ACHIEVEMENTS.SHARE );
                            PlayGamesPlatform.Instance.ShowLeaderboardUI( GameKeys.LEADERBOARD_ID );
                        }
                    } );
                    
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }

            if (GUI.Button( GUIMaster.getInstance().getRect(5), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[9] ) )
            {
                AudioHelper.getInstance().play( SOUND.BUTTON );
                AudioHelper.getInstance().switchMusic();
            }

            // This button switches FX before playing its click, the reverse of the music button,
            // so the click is requested under the new FX setting.
            if (GUI.Button( GUIMaster.getInstance().getRect(6), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[10] ) )
            {
                AudioHelper.getInstance().switchFX();
                AudioHelper.getInstance().play( SOUND.BUTTON );
            }

            if (!AudioHelper.getInstance().Music )
                GUI.Box( GUIMaster.getInstance().getRect(5), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[11] );

            if (!AudioHelper.getInstance().FX )
                GUI.Box( GUIMaster.getInstance().getRect(6), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[11] );

            // With ACCELEROMETER active, the toggle button sits on rect 9 and switches to TOUCH;
            // with TOUCH active, it sits on rect 8 and switches to ACCELEROMETER. Any other
            // control type draws neither.
            if (ControlsHelper.getInstance().Type == CONTROL_TYPE.ACCELEROMETER )
            {
                GUI.Box( GUIMaster.getInstance().getRect(8), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[14] );
                GUI.Box( GUIMaster.getInstance().getRect(8), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[12] );
                if ( GUI.Button( GUIMaster.getInstance().getRect(9), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[13] ) )
                {
                    AudioHelper.getInstance().play( SOUND.SWITCH );
                    ControlsHelper.getInstance().setControlType( CONTROL_TYPE.TOUCH );
                }
                GUI.Box( GUIMaster.getInstance().getRect(9), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[17] );
            }
            else
                if (ControlsHelper.getInstance().Type == CONTROL_TYPE.TOUCH)
                {
                    GUI.Box( GUIMaster.getInstance().getRect(8), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[12] );
                    if (GUI.Button( GUIMaster.getInstance().getRect(8), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[15] ) )
                    {
                        AudioHelper.getInstance().play( SOUND.SWITCH );
                        ControlsHelper.getInstance().setControlType( CONTROL_TYPE.ACCELEROMETER );
                    }
                    GUI.Box( GUIMaster.getInstance().getRect(9), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[16] );
                    GUI.Box( GUIMaster.getInstance().getRect(9), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[13] );
                }

            // tmp_ball is captured before pick or unlock, and IsLocked is read again after unlock. A
            // purchase counts only if that later read shows the ball unlocked.
            ObjectShell<BALLS> tmp_ball = balls_selector.current();
            // Previous, pick and next are chained with else, so at most one of them acts per
            // event.
            if( GUI.Button( GUIMaster.getInstance().getRect(10), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[26] ) )
            {
                balls_selector.previous();
                AudioHelper.getInstance().play( SOUND.SELECT );
            }
            else
                if( GUI.Button( GUIMaster.getInstance().getRect(11), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[28] ) )
                {
                    // For a ball that is already unlocked, the pick alone is enough and the ball
                    // is rebuilt at once.
                    balls_selector.pick();
                    if ( !tmp_ball.IsLocked )
                    {
                        initBall();
                    }
                    else
                    {
                        balls_selector.unlock();
                        if (!tmp_ball.IsLocked)
                        {
                            // These checks run only after a purchase succeeds, with the newly
                            // bought ball already unlocked.
                            achievements_helper.checkUnlock( ACHIEVEMENTS.BALLS_5 );
                            achievements_helper.checkUnlock( ACHIEVEMENTS.BALLS_7 );
                            achievements_helper.checkUnlock( ACHIEVEMENTS.BALLS_9 );

                            initBall();
                        }
                    }
                }
                else
                    if( GUI.Button( GUIMaster.getInstance().getRect(12), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[27] ) )
                {
                    balls_selector.next();
                    AudioHelper.getInstance().play( SOUND.SELECT );
                }

            GUI.Box( GUIMaster.getInstance().getRect(26), BallsMaterialHandler.getInstance().get( tmp_ball.Type ).texture, GUIMaster.getInstance().MenuGUISkin.customStyles[0] );
            // The price is drawn in style 31, then in 29 or 30 depending on funds. With a price of
            // 100 and 60 currency, 60 < 100 picks 29; with 150 currency it picks 30.
            if( tmp_ball.IsLocked )
            {
                GUI.Box( GUIMaster.getInstance().getRect(11), string.Empty + tmp_ball.Price, GUIMaster.getInstance().MenuGUISkin.customStyles[31] );
                if( game_currency.getGameCurrency() < tmp_ball.Price )
                    GUI.Box( GUIMaster.getInstance().getRect(11), string.Empty + tmp_ball.Price, GUIMaster.getInstance().MenuGUISkin.customStyles[29] );
                else
                    GUI.Box( GUIMaster.getInstance().getRect(11), string.Empty + tmp_ball.Price, GUIMaster.getInstance().MenuGUISkin.customStyles[30] );
            }

            GUI.Box( GUIMaster.getInstance().getRect(13), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[5] );
            GUI.Box( GUIMaster.getInstance().getRect(22), string.Empty + game_currency.getGameCurrency(), GUIMaster.getInstance().MenuGUISkin.customStyles[4] );
            GUI.Box( GUIMaster.getInstance().getRect(22), string.Empty + game_currency.getGameCurrency(), GUIMaster.getInstance().MenuGUISkin.customStyles[1] );
            GUI.Box( GUIMaster.getInstance().getRect(23), MaterialHandler.getInstance().get(MATERIAL.PENCIL_2).texture, GUIMaster.getInstance().MenuGUISkin.customStyles[1] );

            // The free-currency button appears only when the checker reports a connection and a
            // video is loaded; otherwise an empty box fills its place. The banner is hidden before
            // the video is shown.
            if (internet_checker.InternetAvailable && appodeal_helper.isVideoLoaded())
            {
                if (GUI.Button( GUIMaster.getInstance().getRect(14), "...free " + GameMetaData.GAME_CURRENCY_PER_VIDEO + "\npencils here", GUIMaster.getInstance().MenuGUISkin.customStyles[19] ) )
                {
                    if (appodeal_helper.isBannerShown)
                        appodeal_helper.hideBanner();

                    AudioHelper.getInstance().play( SOUND.BUTTON );
                    Debug.Log( "GET MORE PENCILS" );
                    appodeal_helper.showVideo();
                }
            }
            else
                GUI.Box( GUIMaster.getInstance().getRect(14), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[5] );


            // Each label is drawn twice, in style 24 and then style 25 on top. The clickable parts
            // are the empty-text buttons on rects 15 and 16.
            GUI.Box( GUIMaster.getInstance().getRect(24), "review", GUIMaster.getInstance().MenuGUISkin.customStyles[24] );
            GUI.Box( GUIMaster.getInstance().getRect(25), "top", GUIMaster.getInstance().MenuGUISkin.customStyles[24] );

            GUI.Box( GUIMaster.getInstance().getRect(24), "review", GUIMaster.getInstance().MenuGUISkin.customStyles[25] );
            GUI.Box( GUIMaster.getInstance().getRect(25), "top", GUIMaster.getInstance().MenuGUISkin.customStyles[25] );

            if( GUI.Button( GUIMaster.getInstance().getRect(15), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[22] ) )
            {
                AudioHelper.getInstance().play( SOUND.BUTTON );
                Debug.Log( "REVIEW" );
                // Hands a store link to the operating system to open.
                Application.OpenURL("market://details?id=com.bridaren.falldown");
            }

            if( GUI.Button( GUIMaster.getInstance().getRect(16), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[23] ) )
            {
                AudioHelper.getInstance().play( SOUND.BUTTON );
                Debug.Log( "TOP" );
                try
                {
                    // Any exception from opening the leaderboard is logged and swallowed, so the
                    // menu keeps drawing.
                    PlayGamesPlatform.Instance.ShowLeaderboardUI( GameKeys.LEADERBOARD_ID );
                }
                catch( Exception e )
                {
                    Debug.Log( e.Message );
                }
            }

            // Returning here skips the rest of this menu for the current event. From the next gui
            // call, help_menu routes to showHelpMenu.
            if( GUI.Button( GUIMaster.getInstance().getRect(27), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[38] ) )
            {
                help_menu = true;
                GUIMaster.getInstance().setState(GUI_STATE.HELP);
                return;
            }


            // Both branches start a run through restart. The first start also clears first_run,
            // which changes the title from Welcome to Game Over and the button style from 21 to 20
            // on later menus.
            if (!first_run)
            {
                if (GUI.Button( GUIMaster.getInstance().getRect(17), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[20] ) )
                {
                    AudioHelper.getInstance().play( SOUND.BUTTON );
                    restart();
                }
            }
            else
            {
                if (GUI.Button( GUIMaster.getInstance().getRect(17), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[21] ) )
                {
                    AudioHelper.getInstance().play( SOUND.BUTTON );
                    first_run = false;
                    restart();
                }
            }
            
        }
    }

    /// <summary>
    /// A fixed legend of booster and pencil icons with their texts, each text drawn in style 39 and
    /// then 40 on the same rect. Back returns at once so the legend is not drawn on that event, and
    /// the defeat menu shows from the next call.
    /// </summary>
    private void showHelpMenu()
    {
        GUI.Box( GUIMaster.getInstance().getRect(0), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[18] );
        GUI.Box( GUIMaster.getInstance().getRect(1), string.Empty, GUIMaster.getInstance().MenuGUISkin.customStyles[5] );

        if( GUI.Button( GUIMaster.getInstance().getRect(2), "back", GUIMaster.getInstance().MenuGUISkin.customStyles[37] ) )
        {
            help_menu = false;
            GUIMaster.getInstance().setState( GUI_STATE.MAIN );
            return;
        }

        GUI.Box( GUIMaster.getInstance().getRect(3), MaterialHandler.getInstance().get( MATERIAL.SPEED ).texture, 
            GUIMaster.getInstance().MenuGUISkin.customStyles[0] );
        GUI.Box( GUIMaster.getInstance().getRect(4), MaterialHandler.getInstance().get( MATERIAL.GRAVITY ).texture, 
            GUIMaster.getInstance().MenuGUISkin.customStyles[0] );
        GUI.Box( GUIMaster.getInstance().getRect(5), MaterialHandler.getInstance().get( MATERIAL.SIZE ).texture, 
            GUIMaster.getInstance().MenuGUISkin.customStyles[0] );
        GUI.Box( GUIMaster.getInstance().getRect(6), MaterialHandler.getInstance().get( MATERIAL.BOUNCE ).texture, 
            GUIMaster.getInstance().MenuGUISkin.customStyles[0] );
        GUI.Box( GUIMaster.getInstance().getRect(7), MaterialHandler.getInstance().get( MATERIAL.TIME ).texture, 
            GUIMaster.getInstance().MenuGUISkin.customStyles[0] );

        GUI.Box( GUIMaster.getInstance().getRect(8), MaterialHandler.getInstance().get( MATERIAL.PENCIL_1 ).texture, 
            GUIMaster.getInstance().MenuGUISkin.customStyles[0] );
        GUI.Box( GUIMaster.getInstance().getRect(9), MaterialHandler.getInstance().get( MATERIAL.PENCIL_2 ).texture, 
            GUIMaster.getInstance().MenuGUISkin.customStyles[0] );
        GUI.Box( GUIMaster.getInstance().getRect(10), MaterialHandler.getInstance().get( MATERIAL.PENCIL_3 ).texture, 
            GUIMaster.getInstance().MenuGUISkin.customStyles[0] );


        string power_speed = "increases speed of the ball";
        string power_gravity = "increases gravity";
        string power_size = "reduces size of the ball";
        string power_bounce = "reduces bounce of the ball";
        string power_time = "reduces speed of the game";
        string pencils1 = "pencils +1";
        string pencils2 = "pencils +2";
        string pencils3 = "pencils +3";

        GUI.Box( GUIMaster.getInstance().getRect(11), power_speed, GUIMaster.getInstance().MenuGUISkin.customStyles[39] );
        GUI.Box( GUIMaster.getInstance().getRect(12), power_gravity, GUIMaster.getInstance().MenuGUISkin.customStyles[39] );
        GUI.Box( GUIMaster.getInstance().getRect(13), power_size, GUIMaster.getInstance().MenuGUISkin.customStyles[39] );
        GUI.Box( GUIMaster.getInstance().getRect(14), power_bounce, GUIMaster.getInstance().MenuGUISkin.customStyles[39] );
        GUI.Box( GUIMaster.getInstance().getRect(15), power_time, GUIMaster.getInstance().MenuGUISkin.customStyles[39] );
        GUI.Box( GUIMaster.getInstance().getRect(16), pencils1, GUIMaster.getInstance().MenuGUISkin.customStyles[39] );
        GUI.Box( GUIMaster.getInstance().getRect(17), pencils2, GUIMaster.getInstance().MenuGUISkin.customStyles[39] );
        GUI.Box( GUIMaster.getInstance().getRect(18), pencils3, GUIMaster.getInstance().MenuGUISkin.customStyles[39] );

        GUI.Box( GUIMaster.getInstance().getRect(11), power_speed, GUIMaster.getInstance().MenuGUISkin.customStyles[40] );
        GUI.Box( GUIMaster.getInstance().getRect(12), power_gravity, GUIMaster.getInstance().MenuGUISkin.customStyles[40] );
        GUI.Box( GUIMaster.getInstance().getRect(13), power_size, GUIMaster.getInstance().MenuGUISkin.customStyles[40] );
        GUI.Box( GUIMaster.getInstance().getRect(14), power_bounce, GUIMaster.getInstance().MenuGUISkin.customStyles[40] );
        GUI.Box( GUIMaster.getInstance().getRect(15), power_time, GUIMaster.getInstance().MenuGUISkin.customStyles[40] );
        GUI.Box( GUIMaster.getInstance().getRect(16), pencils1, GUIMaster.getInstance().MenuGUISkin.customStyles[40] );
        GUI.Box( GUIMaster.getInstance().getRect(17), pencils2, GUIMaster.getInstance().MenuGUISkin.customStyles[40] );
        GUI.Box( GUIMaster.getInstance().getRect(18), pencils3, GUIMaster.getInstance().MenuGUISkin.customStyles[40] );
    }

    /// <summary>
    /// Clears both the booster and the bubble objects; gameOver calls it before the booster manager
    /// restarts.
    /// </summary>
    private void destroyBoosters()
    {
        BoosterManager.getInstance().destroyAll();
        BubblesHandler.getInstance().destroyAll();
    }

    public void fixedUpdate()
    {
    }
}
