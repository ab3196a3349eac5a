/*
 * Computes pixel rectangles for an immediate-mode Unity GUI with four screen states, and answers
 * whether a screen point falls on any of them. The single instance is built by a static field
 * initializer; its constructor loads the skin, scales fonts, sets the MAIN state, derives the
 * static sizes from Screen and MetaData.SCREEN_BORDERS, and then builds one list of rects per
 * state. That order matters: the rect lists read the static sizes. Sizes and rects are computed
 * only in that constructor. Callers pick a state with setState, then fetch rects by index with
 * getRect or hit-test points with isPointAtMenu.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Code.game.core;

/// <summary>
/// Each value keys one rect list built in initMenu; getRect and isPointAtMenu look up the list for
/// the current value.
/// </summary>
public enum GUI_STATE { MAIN, GAME, PAUSE, HELP }

public class GUIMaster
{
    /// <summary>
    /// Kept as a float so that MENU_HEIGHT / LINES_NUM is float division before the int cast.
    /// </summary>
    private const float LINES_NUM = 8;
    /// <summary>
    /// Padding as a fraction of a 1.5-line band; see SELECT_BUTTONS_OFFSET.
    /// </summary>
    private const float SELECT_BUTTONS_OFFSET_COEFFICIENT= 0.1f;
    private const float HELP_SCREEN_HEIGHT_PART = 0.6f;
    /// <summary>
    /// The help panel holds this many icon/text rows; getHelpLineStart and HELP_MENU_LINE_HEIGHT
    /// both depend on it.
    /// </summary>
    private const int HELP_MENU_LINES_NUM = 8;
    private const float HELP_MENU_LINE_COEFFICIENT = 0.02f;

    public GUISkin menu_gui_skin;

    /// <summary>
    /// These are static but are assigned only by initValues, which runs from the instance
    /// constructor, so they hold no values until the class is first used.
    /// </summary>
    private static int MENU_OFFSET_Y;
    private static int MENU_HEIGHT ;
    private static int LINE_HEIGHT;
    private static int SELECT_BUTTONS_OFFSET;
    private static int SELECT_BUTTONS_SIZE;
    private static int DOUBLE_SETTINGS_MENU_SIZE;
    private static int DOUBLE_SETTINGS_BUTTON_WIDTH;
    private static int DOUBLE_SETTINGS_BUTTON_HEIGHT;
    private static int SMALL_BUTTON_SIZE;
    private static int RETRY_BUTTON_SIZE;
    private static int SMALL_BUTTON_DESCRIPTION_WIDTH;
    private static int SMALL_BUTTON_DESCRIPTION_HEIGHT;
    private static float HELP_MENU_HEIGHT;
    private static float HELP_MENU_OFFSET_Y;
    private static float HELP_MENU_LINE_OFFSET;
    private static float HELP_MENU_LINE_HEIGHT;
    private static float HELP_MENU_BUTTON_HEIGHT;

    /// <summary>
    /// Selects which list getRect and isPointAtMenu read; it starts as MAIN.
    /// </summary>
    GUI_STATE state;
    Dictionary<GUI_STATE, List<Rect>> state_menu;
    /// <summary>
    /// Created when the type is first used, so the skin load and the Screen size reads happen at
    /// that moment.
    /// </summary>
    private static GUIMaster instance = new GUIMaster();

    private GUIMaster()
    {
		init();          
    }
 
    /// <summary>
    /// checkFontSizes needs the loaded skin, and initMenu needs the sizes from initValues, so these
    /// calls cannot be reordered.
    /// </summary>
    private void init()
    {
        menu_gui_skin = (GUISkin)Resources.Load("GUI/MenuGUI");
        checkFontSizes();
        state = GUI_STATE.MAIN;
        initValues();
        initMenu();
    }

    private void checkFontSizes()
    {
        // Screens at least 800 px wide get the box font and every custom style doubled; a fontSize
        // of 0 means the font's default in Unity and stays 0.
        if(Screen.width >= 800)
        {
            menu_gui_skin.box.fontSize *= 2;
            foreach(GUIStyle style in menu_gui_skin.customStyles)
            {
                style.fontSize *= 2;
            }
        }
    }
    /// <summary>
    /// Only switches which existing list is used; no rects are rebuilt.
    /// </summary>
    public void setState(GUI_STATE state)
    {
        this.state = state;
    }

    private void initValues()
    {
        MENU_OFFSET_Y = (int)(MetaData.SCREEN_BORDERS.y / 2);
        MENU_HEIGHT = Screen.height - 2 * MENU_OFFSET_Y;
        LINE_HEIGHT  = (int)(MENU_HEIGHT / LINES_NUM);
        SELECT_BUTTONS_OFFSET =(int) (LINE_HEIGHT * 1.5f * SELECT_BUTTONS_OFFSET_COEFFICIENT);
        // One 1.5-line band minus padding on both sides; RETRY_BUTTON_SIZE adds that padding back,
        // so it equals the full band (135 in the example).
        SELECT_BUTTONS_SIZE = (int)(LINE_HEIGHT * 1.5f - 2 * SELECT_BUTTONS_OFFSET);
        DOUBLE_SETTINGS_MENU_SIZE = (Screen.width - 3 * SELECT_BUTTONS_OFFSET) / 2;
        DOUBLE_SETTINGS_BUTTON_WIDTH = DOUBLE_SETTINGS_MENU_SIZE / 2;
        DOUBLE_SETTINGS_BUTTON_HEIGHT = LINE_HEIGHT - 2 * SELECT_BUTTONS_OFFSET;
        SMALL_BUTTON_SIZE = LINE_HEIGHT / 2;
        RETRY_BUTTON_SIZE = SELECT_BUTTONS_SIZE + 2 * SELECT_BUTTONS_OFFSET;
        SMALL_BUTTON_DESCRIPTION_WIDTH = SMALL_BUTTON_SIZE * 2;
        // Integer division: 3*13/2 gives 19, not 19.5.
        SMALL_BUTTON_DESCRIPTION_HEIGHT = 3 * SELECT_BUTTONS_OFFSET / 2;

        HELP_MENU_HEIGHT = Screen.height * HELP_SCREEN_HEIGHT_PART;
        HELP_MENU_BUTTON_HEIGHT = LINE_HEIGHT;
        HELP_MENU_LINE_OFFSET = HELP_MENU_LINE_COEFFICIENT * HELP_MENU_HEIGHT;
        // The panel height is shared by 8 rows and 11 gaps: two above the first row, seven between
        // rows and two below the last. With height 800: panel 480, gap 9.6, row (480-105.6)/8 =
        // 46.8.
        HELP_MENU_LINE_HEIGHT = (HELP_MENU_HEIGHT - HELP_MENU_LINE_OFFSET * (HELP_MENU_LINES_NUM+ 3)) / (HELP_MENU_LINES_NUM );
        // Centres the panel plus the button below it vertically: (800-(480+90))/2 = 115.
        HELP_MENU_OFFSET_Y = (Screen.height - (HELP_MENU_HEIGHT + HELP_MENU_BUTTON_HEIGHT)) / 2;


     
    }


    /// <summary>
    /// Callers address rects by position in each list, so inserting or removing a rect shifts every
    /// later index of that state.
    /// </summary>
    private void initMenu()
    {
        state_menu = new Dictionary<GUI_STATE, List<Rect>>();
 
        List<Rect> rect_list = new List<Rect>();
        //MAIN MENU GUI
        // 0 - MAIN_LABEL
       Rect rect = new Rect(0, getLineStart(2), Screen.width, LINE_HEIGHT);
        rect_list.Add(rect);
        // 1 - HI-SCORE_LABEL
        rect = new Rect(0, getLineStart(3.5f), Screen.width,2 * LINE_HEIGHT / 3 + 1);
        rect_list.Add(rect);
        // 2 - HI-SCORE_TEXT
        rect = new Rect(0, getLineStart(3.5f) +  2 * LINE_HEIGHT / 3, Screen.width * 0.75f, LINE_HEIGHT / 3 +1);
        rect_list.Add(rect);
        // 3 - HI-SCORE VALUE
        rect= new Rect(Screen.width * 0.75f, getLineStart(3.5f) + 2 * LINE_HEIGHT / 3, Screen.width * 0.25f, LINE_HEIGHT / 3+1);
        rect_list.Add(rect);
        // 4 - GAME LABEL MENU
        rect = new Rect(SELECT_BUTTONS_OFFSET, getLineStart(3.5f) + SELECT_BUTTONS_OFFSET / 2, DOUBLE_SETTINGS_MENU_SIZE, LINE_HEIGHT - SELECT_BUTTONS_OFFSET / 2);
        rect_list.Add(rect);
        // 5,6 - GAME SETTINGS DIFFICULT BUTTONS (NORMAL,REVERSE)
        rect= new Rect(SELECT_BUTTONS_OFFSET/2,SELECT_BUTTONS_OFFSET/2, LINE_HEIGHT/2, LINE_HEIGHT /2 );
        // Indices 5 and 6 use a fixed y of half the padding rather than a menu line, so they sit
        // in the top strip, in the same positions as the GAME single and double player rects.
        rect_list.Add(rect);

        rect = new Rect(SELECT_BUTTONS_OFFSET + LINE_HEIGHT / 2, SELECT_BUTTONS_OFFSET / 2, LINE_HEIGHT / 2, LINE_HEIGHT / 2);
        rect_list.Add(rect);
        // 7 - GAME SETTINGS MENU LABEL
        rect = new Rect(Screen.width / 2 + SELECT_BUTTONS_OFFSET / 2, getLineStart(3.5f) + SELECT_BUTTONS_OFFSET / 2, DOUBLE_SETTINGS_MENU_SIZE, LINE_HEIGHT - SELECT_BUTTONS_OFFSET / 2);
        rect_list.Add(rect);
        // 8,9 - GAME SETTINGS TYPE BUTTONS (BALL SPEED, ULTRA) 
        rect = new Rect(Screen.width / 2 - LINE_HEIGHT/2, SELECT_BUTTONS_OFFSET / 2, LINE_HEIGHT / 2, LINE_HEIGHT / 2);
        // Index 8 ends exactly at the horizontal centre and index 9 starts there.
        rect_list.Add(rect);

        rect = new Rect(Screen.width / 2, SELECT_BUTTONS_OFFSET / 2, LINE_HEIGHT / 2, LINE_HEIGHT / 2);
        rect_list.Add(rect);
        // 10,11,12 - GAME PLATFORM SPEED SETTINGS ]L, ]N, ]F
        rect = new Rect(Screen.width / 2 - SELECT_BUTTONS_OFFSET - SELECT_BUTTONS_SIZE * 1.5f, getLineStart(4.5f) + SELECT_BUTTONS_OFFSET, SELECT_BUTTONS_SIZE, SELECT_BUTTONS_SIZE);
        // Three SELECT_BUTTONS_SIZE squares around the centre at y 355 + 13: left x 463.5, middle
        // 586, right 707.5 in the example.
        rect_list.Add(rect);
        rect = new Rect(Screen.width / 2 - SELECT_BUTTONS_SIZE/2, getLineStart(4.5f) + SELECT_BUTTONS_OFFSET, SELECT_BUTTONS_SIZE, SELECT_BUTTONS_SIZE);
        rect_list.Add(rect);
        rect = new Rect(Screen.width / 2 + SELECT_BUTTONS_OFFSET + SELECT_BUTTONS_SIZE * 0.5f, getLineStart(4.5f) + SELECT_BUTTONS_OFFSET, SELECT_BUTTONS_SIZE, SELECT_BUTTONS_SIZE);
        rect_list.Add(rect);
        // 13 - SCORE LABEL
        rect = new Rect(0, getLineStart(6), Screen.width / 2 + SELECT_BUTTONS_SIZE / 2 + SELECT_BUTTONS_OFFSET, 2 * LINE_HEIGHT/3);
        // The label/value split point is the middle speed button's right edge plus padding: 640 +
        // 54 + 13 = 707; the value gets the remaining 573.
        rect_list.Add(rect);
        // 14 - SCORE VALUE
        rect = new Rect(Screen.width / 2 + SELECT_BUTTONS_SIZE / 2 + SELECT_BUTTONS_OFFSET, getLineStart(6), Screen.width - (Screen.width / 2 + SELECT_BUTTONS_SIZE / 2 + SELECT_BUTTONS_OFFSET), 2*LINE_HEIGHT / 3);
        rect_list.Add(rect); 
        //MAIN BUTTON
        rect = new Rect((Screen.width / 2 - RETRY_BUTTON_SIZE/2 ) / 2 - SMALL_BUTTON_SIZE/2, getLineStart(6) + 2 * LINE_HEIGHT / 3 + SELECT_BUTTONS_OFFSET, SMALL_BUTTON_SIZE, SMALL_BUTTON_SIZE);
        // x centres the small button between the left edge and the retry button: (640-67)/2 - 22 =
        // 264; y is 490 + 60 + 13 = 563.
        rect_list.Add(rect);
        //MAIN BUTTON LABEL
        rect = new Rect((Screen.width / 2 - RETRY_BUTTON_SIZE / 2) / 2 - SMALL_BUTTON_SIZE/2, getLineStart(6) + 2 * LINE_HEIGHT / 3 + SELECT_BUTTONS_OFFSET + RETRY_BUTTON_SIZE - SMALL_BUTTON_SIZE - SMALL_BUTTON_DESCRIPTION_HEIGHT, SMALL_BUTTON_SIZE, SMALL_BUTTON_SIZE);
        // Shifted down so its lower part lines up with the retry button's bottom less one
        // description height: 563 + 135 - 45 - 19 = 634.
        rect_list.Add(rect);
        //RETRY BUTTON
        rect = new Rect(Screen.width / 2 - RETRY_BUTTON_SIZE / 2, getLineStart(6) + 2 * LINE_HEIGHT / 3 + SELECT_BUTTONS_OFFSET, RETRY_BUTTON_SIZE, RETRY_BUTTON_SIZE);
        // Retry square centred horizontally at x 573, on the same top line as the small button.
        rect_list.Add(rect);
        //PLUS SCORE
      rect = new Rect(Screen.width / 2 , getLineStart(3.5f) , Screen.width / 2 - LINE_HEIGHT + SELECT_BUTTONS_OFFSET * 1.5f, 2 * LINE_HEIGHT / 3);
        // Runs from the centre to the left edge of the mute rect that follows (640 + 569.5 =
        // 1209.5).
        rect_list.Add(rect);
        //MUTE BUTTON
        rect = new Rect(Screen.width - LINE_HEIGHT + SELECT_BUTTONS_OFFSET * 1.5f, getLineStart(3.5f) + LINE_HEIGHT/12, LINE_HEIGHT - 3 * SELECT_BUTTONS_OFFSET, 2 * LINE_HEIGHT / 3 - LINE_HEIGHT/6);
        // Inset from the row: width 90 - 39 = 51, height 60 - 15 = 45, dropped 90/12 = 7 px.
        rect_list.Add(rect);
        // UNDER DETAILS RECT
        rect = new Rect(0f, 0f , Screen.width , LINE_HEIGHT*2.5f);
        rect_list.Add(rect);
        rect = new Rect(0, getLineStart(4.5f), Screen.width, Screen.height - getLineStart(4.5f));
        rect_list.Add(rect);
        // Index 22 sits on the line-6 row, starting past half a select button plus padding, with
        // index 18's width.
        rect = new Rect(SELECT_BUTTONS_SIZE / 2 + SELECT_BUTTONS_OFFSET, getLineStart(6), Screen.width / 2 - LINE_HEIGHT + SELECT_BUTTONS_OFFSET * 1.5f, 2 * LINE_HEIGHT / 3);
        rect_list.Add(rect);
           // Index 23 uses the mute button's size at the line-6 row, ending where index 14 begins.
           rect = new Rect(Screen.width /2 + SELECT_BUTTONS_SIZE / 2 + SELECT_BUTTONS_OFFSET - LINE_HEIGHT + SELECT_BUTTONS_OFFSET * 1.5f, getLineStart(6) + LINE_HEIGHT/12, LINE_HEIGHT - 3 * SELECT_BUTTONS_OFFSET, 2 * LINE_HEIGHT / 3 - LINE_HEIGHT/6);
        rect_list.Add(rect);
        // Index 24 lies right under the small button; moving it left by a quarter of its 90 px
        // width centres it under the 45 px button (242 + 45 = 287).
        rect = new Rect((Screen.width / 2 - RETRY_BUTTON_SIZE / 2) / 2 - SMALL_BUTTON_SIZE / 2 - SMALL_BUTTON_DESCRIPTION_WIDTH / 4, getLineStart(6) + 2 * LINE_HEIGHT / 3 + SELECT_BUTTONS_OFFSET + SMALL_BUTTON_SIZE, SMALL_BUTTON_DESCRIPTION_WIDTH, SMALL_BUTTON_DESCRIPTION_HEIGHT);
        rect_list.Add(rect);
        // Index 25 has the same x; its bottom meets the bottom of the retry button.
        rect = new Rect((Screen.width / 2 - RETRY_BUTTON_SIZE / 2) / 2 - SMALL_BUTTON_SIZE / 2 - SMALL_BUTTON_DESCRIPTION_WIDTH / 4, getLineStart(6) + 2 * LINE_HEIGHT / 3 + SELECT_BUTTONS_OFFSET + RETRY_BUTTON_SIZE - SMALL_BUTTON_DESCRIPTION_HEIGHT, SMALL_BUTTON_DESCRIPTION_WIDTH, SMALL_BUTTON_DESCRIPTION_HEIGHT);
        rect_list.Add(rect);
        // Index 26 is the middle speed button inset by the padding on every side.
        rect = new Rect(Screen.width / 2 - SELECT_BUTTONS_SIZE/2 + SELECT_BUTTONS_OFFSET, getLineStart(4.5f) + 2 * SELECT_BUTTONS_OFFSET, SELECT_BUTTONS_SIZE - 2 * SELECT_BUTTONS_OFFSET, SELECT_BUTTONS_SIZE - 2 * SELECT_BUTTONS_OFFSET);
        rect_list.Add(rect);
        // Index 27 is a top-right square matching the GAME mute rect.
        rect = new Rect(Screen.width - SELECT_BUTTONS_OFFSET/2 - LINE_HEIGHT/2, SELECT_BUTTONS_OFFSET/ 2, LINE_HEIGHT/2, LINE_HEIGHT/2);
        rect_list.Add(rect);

        state_menu.Add(GUI_STATE.MAIN,rect_list);

        //GAME GUI MENU
        rect_list = new List<Rect>();
        //PAUSE BUTTON
        rect = new Rect(-1, -1, Screen.width + 1, LINE_HEIGHT / 2 + SELECT_BUTTONS_OFFSET + 1);
        // Starts at -1 and adds 1 to width and height, so the strip runs 1 px past the top and
        // side edges; 45 + 13 + 1 = 59 high in the example.
        rect_list.Add(rect);
        //SINGLE PLAYER BUTTON
        rect = new Rect(SELECT_BUTTONS_OFFSET / 2, SELECT_BUTTONS_OFFSET / 2, LINE_HEIGHT / 2, LINE_HEIGHT / 2);
        rect_list.Add(rect);
        //DOUBLE PLAYER BUTTON
        rect = new Rect(SELECT_BUTTONS_OFFSET + LINE_HEIGHT / 2, SELECT_BUTTONS_OFFSET / 2, LINE_HEIGHT / 2, LINE_HEIGHT / 2);
        rect_list.Add(rect);
        //MUTE BUTTON
        rect = new Rect(Screen.width - SELECT_BUTTONS_OFFSET / 2 - LINE_HEIGHT / 2, SELECT_BUTTONS_OFFSET / 2, LINE_HEIGHT / 2, LINE_HEIGHT / 2);
        rect_list.Add(rect);
        //SCORE LABEL
        rect = new Rect(Screen.width / 2, SELECT_BUTTONS_OFFSET/ 2, Screen.width / 2 - LINE_HEIGHT /2 - (LINE_HEIGHT /2-SELECT_BUTTONS_OFFSET/1) - (LINE_HEIGHT/2-SELECT_BUTTONS_OFFSET), LINE_HEIGHT / 2);
        // Width is 640 - 45 - 32 - 32 = 531, ending just before the time rect at 1177; dividing by
        // 1 leaves the int unchanged.
        rect_list.Add(rect);
        //TIME BUTTON
        rect = new Rect(Screen.width - LINE_HEIGHT - SELECT_BUTTONS_OFFSET/1, SELECT_BUTTONS_OFFSET / 2, LINE_HEIGHT / 2 - SELECT_BUTTONS_OFFSET/1, LINE_HEIGHT / 2);
        // x 1177, width 32, ending before the mute square at 1229.
        rect_list.Add(rect);

        state_menu.Add(GUI_STATE.GAME,rect_list);

        //PAUSE GUI MENU
        rect_list = new List<Rect>();
        //BACKGROUND 
        rect = new Rect(-1, -1, Screen.width + 2, Screen.height + 2);
        // Because the background comes first, every PAUSE index is one higher than its GAME
        // counterpart.
        rect_list.Add(rect);
        //PAUSE BUTTON
        rect = new Rect(-1, -1, Screen.width + 1, LINE_HEIGHT / 2 + SELECT_BUTTONS_OFFSET + 1);
        rect_list.Add(rect);
        //SINGLE PLAYER BUTTON
        rect = new Rect(SELECT_BUTTONS_OFFSET / 2, SELECT_BUTTONS_OFFSET / 2, LINE_HEIGHT / 2 , LINE_HEIGHT /2);
        rect_list.Add(rect);
        //DOUBLE PLAYER BUTTON
        rect = new Rect(SELECT_BUTTONS_OFFSET + LINE_HEIGHT / 2, SELECT_BUTTONS_OFFSET / 2, LINE_HEIGHT / 2, LINE_HEIGHT / 2 );
        rect_list.Add(rect);
        //MUTE BUTTON
        rect = new Rect(Screen.width - SELECT_BUTTONS_OFFSET / 2 - LINE_HEIGHT / 2, SELECT_BUTTONS_OFFSET / 2, LINE_HEIGHT / 2, LINE_HEIGHT / 2 );
        rect_list.Add(rect);
        //SCORE LABEL
        rect = new Rect(Screen.width / 2, SELECT_BUTTONS_OFFSET / 2, Screen.width / 2 - LINE_HEIGHT / 2 - (LINE_HEIGHT / 2 - SELECT_BUTTONS_OFFSET / 1) - (LINE_HEIGHT / 2 - SELECT_BUTTONS_OFFSET), LINE_HEIGHT / 2 );
        rect_list.Add(rect);
        //TIME BUTTON
        rect = new Rect(Screen.width - LINE_HEIGHT - SELECT_BUTTONS_OFFSET / 1, SELECT_BUTTONS_OFFSET / 2, LINE_HEIGHT / 2 - SELECT_BUTTONS_OFFSET / 1, LINE_HEIGHT / 2 );
        rect_list.Add(rect);
        //RESUME BUTTON
        rect = new Rect(-1, Screen.height/2, Screen.width+2, LINE_HEIGHT);
        // Resume starts at the vertical centre; quit takes the line directly above it.
        rect_list.Add(rect);
        //QUIT BUTTON
        rect = new Rect(-1, Screen.height/2 - LINE_HEIGHT, Screen.width + 2, LINE_HEIGHT);
        rect_list.Add(rect);
        state_menu.Add(GUI_STATE.PAUSE, rect_list);

        //HELP GUI MENU
        rect_list = new List<Rect>();
        //BACKGROUND 
        rect = new Rect(-1, -1, Screen.width + 2, Screen.height + 2);
        rect_list.Add(rect);
        //MESSAGE SQUARE 
        rect = new Rect(-1, HELP_MENU_OFFSET_Y, Screen.width + 1, HELP_MENU_HEIGHT);
        // Panel spans the full width from -1, with the button rect directly below it.
        rect_list.Add(rect);
        //MESSAGE BUTTON
        rect = new Rect(-1, HELP_MENU_OFFSET_Y + HELP_MENU_HEIGHT, Screen.width + 1, HELP_MENU_BUTTON_HEIGHT);
        rect_list.Add(rect);
        //ICON 1 - (PLAYER1)
        rect = new Rect(2 * HELP_MENU_LINE_OFFSET, getHelpLineStart(1), HELP_MENU_LINE_HEIGHT, HELP_MENU_LINE_HEIGHT);
        // Every icon is a row-height square two gaps in from the left, with its top taken from
        // getHelpLineStart.
        rect_list.Add(rect);
        //ICON 2 - (PLAYER2)
        rect = new Rect(2 * HELP_MENU_LINE_OFFSET, getHelpLineStart(2), HELP_MENU_LINE_HEIGHT, HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //ICON 3 - (SCORE)
        rect = new Rect(2 * HELP_MENU_LINE_OFFSET, getHelpLineStart(3), HELP_MENU_LINE_HEIGHT, HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //ICON 4 - (BALL)
        rect = new Rect(2 * HELP_MENU_LINE_OFFSET, getHelpLineStart(4), HELP_MENU_LINE_HEIGHT, HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //ICON 5 - (POINTS)
        rect = new Rect(2 * HELP_MENU_LINE_OFFSET, getHelpLineStart(5), HELP_MENU_LINE_HEIGHT, HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //ICON 6 - (REVERSES)
        rect = new Rect(2 * HELP_MENU_LINE_OFFSET, getHelpLineStart(6), HELP_MENU_LINE_HEIGHT, HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //ICON 7 - (TIME)
        rect = new Rect(2 * HELP_MENU_LINE_OFFSET, getHelpLineStart(7), HELP_MENU_LINE_HEIGHT, HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //ICON 8 - (LIVES)
        rect = new Rect(2 * HELP_MENU_LINE_OFFSET, getHelpLineStart(8), HELP_MENU_LINE_HEIGHT, HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);


        //TEXT 1 - (PLAYER1)
        rect = new Rect(5 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT, getHelpLineStart(1), Screen.width - (7 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT), HELP_MENU_LINE_HEIGHT);
        // Text begins three gaps past the icon's right edge (2 gaps + row height), and its width
        // leaves two gaps at the right.
        rect_list.Add(rect);
        //TEXT 2 - (PLAYER2)
        rect = new Rect(5 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT, getHelpLineStart(2), Screen.width - (7 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT), HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //TEXT 3 - (SCORE)
        rect = new Rect(5 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT, getHelpLineStart(3), Screen.width - (7 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT), HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //TEXT 4 - (BALL)
        rect = new Rect(5 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT, getHelpLineStart(4), Screen.width - (7 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT), HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //TEXT 5 - (POINTS)
        rect = new Rect(5 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT, getHelpLineStart(5), Screen.width - (7 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT), HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //TEXT 6 - (REVERSES)
        rect = new Rect(5 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT, getHelpLineStart(6), Screen.width - (7 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT), HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //TEXT 7 - (TIME)
        rect = new Rect(5 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT, getHelpLineStart(7), Screen.width - (7 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT), HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);
        //TEXT 8 - (LIVES)
        rect = new Rect(5 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT, getHelpLineStart(8), Screen.width - (7 * HELP_MENU_LINE_OFFSET + HELP_MENU_LINE_HEIGHT), HELP_MENU_LINE_HEIGHT);
        rect_list.Add(rect);



        state_menu.Add(GUI_STATE.HELP, rect_list);

    }

    /// <summary>
    /// Rows are 1-based: row n has n+1 gaps and n-1 rows above it. Example: row 1 = 115 + 19.2 =
    /// 134.2; row 8 = 115 + 86.4 + 327.6 = 529, ending 19.2 px (two gaps) above the panel bottom.
    /// </summary>
    public float getHelpLineStart(int line_num)
    {
        return HELP_MENU_OFFSET_Y + (line_num +1) * HELP_MENU_LINE_OFFSET + (line_num-1) * HELP_MENU_LINE_HEIGHT;
    }
    public int getLineStart(float line)
    {
        return (int)(MENU_OFFSET_Y + ((line - 1) * LINE_HEIGHT));
    }

    public static GUIMaster getInstance()
    {
        return instance;
    }


    /// <summary>
    /// Indexes the current state's list. An id at or past Count is logged and gets a fixed 200x200
    /// rect at (200,200), so drawing continues; a negative id passes the check and the list indexer
    /// throws.
    /// </summary>
    public Rect getRect(int id)
    {
        if (state_menu.ContainsKey(state) && state_menu[state].Count > id)
        {
            return state_menu[state][id];
        }

        Debug.LogError("BAD GUI REQUEST: " + state + " [" + id + "]");
        return new Rect(200, 200, 200, 200);
    }

    public bool isPointAtMenu(Vector2 point)
    {
        // Logs on every call.
        Debug.Log("Point = " + point);
        bool isPointAtRect = false;

        // Returns true at the first rect of the current state that contains the point, and false
        // for an empty list. In PAUSE and HELP the first rect is a full-screen background, so any
        // on-screen point counts.
        if(state_menu.ContainsKey(state))
        {
            List<Rect> rect_list = state_menu[state];
            if(rect_list != null && rect_list.Count > 0)
            {
                foreach(Rect rect in rect_list)
                {
                    isPointAtRect = isPointInRect(point, rect);
                    if(isPointAtRect)
                    {
                        break;
                    }
                }
            }
        }
        return isPointAtRect;
    }

    private bool isPointInRect(Vector2 point, Rect rect)
    {
        bool isPointInRect = false;
        // The point's y counts up from the bottom and is flipped against the GUI rects, whose y
        // counts down from the top. Bounds are strict, so edge points miss. Example: at height
        // 800, y = 790 becomes 10, inside the GAME pause strip.
        if(point.x > rect.center.x - rect.width/2 && Screen.height - point.y > rect.center.y - rect.height/2 && point.x < rect.center.x + rect.width/2 && Screen.height - point.y < rect.center.y + rect.height /2)
        {
            isPointInRect = true;
        }
        return isPointInRect;
    }

    /// <summary>
    /// Returns the same skin object as the public menu_gui_skin field.
    /// </summary>
    public GUISkin MenuGUISkin
    {
        get
        {
            return menu_gui_skin;
        }
    }
}
