/*
 * Builds the descending column of plank levels the ball falls through and recycles it as the
 * camera scrolls down. Level n sits at height -n × STEP and stays in levels while its id lies
 * between last_lvl_destroyed + 1 and current_lvl_builded. Each move scrolls the camera and side
 * borders, builds levels ahead of the camera and retires those left above it, returning their
 * planks to a pool that getPlank reuses. setBall must be called before move, which reads the
 * ball's position, stage and scale.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Code.game.core;
using Assets.Code.util;

using System;

public class LevelManager
{
    public const float STOP_CAMERA_TIME = 1f;
    private List<GameObject> free_planks = new List<GameObject>();
    /// <summary>
    /// -1 means no level exists; both counters only grow until restart sets them back.
    /// </summary>
    private int current_lvl_builded = -1;
    private int last_lvl_destroyed = -1;
    private string plank_material_path = "Materials/plank";
    private Material plank_material;
    private GameObject block_border;
    private GameObject left_border;
    private GameObject right_border;
    private BackgroundHelper background_helper;
    private Dictionary<int, Level> levels = new Dictionary<int, Level>();

    public const float DEFAULT_TIME = 1f;

    private float MIN_MOVE_SPEED = 2f;
    private float MAX_ADDITIONAL_MOVE_SPEED = 5f;
    private float STAGE_MULTIPLIER = 0.1f;

    /// <summary>
    /// Sum of the downward distances the camera has scrolled since the last restart.
    /// </summary>
    private float total_translate = 0;

    private Material mp_ul;
    private Material mp_bl;
    private Material mp_ur;
    private Material mp_br;
    private Material mp_uc;
    private Material mp_bc;

    private Ball ball;

    public LevelManager()
    {
        init();
    }

    public void setBall(Ball ball)
    {
        this.ball = ball;
    }

    private void init()
    {
        plank_material = Resources.Load<Material>(plank_material_path);

        background_helper = new BackgroundHelper();

        mp_ul = Resources.Load<Material>("Images/Materials/my_new_plank_tl");
        mp_bl =Resources.Load<Material>("Images/Materials/my_new_plank_bl");

        mp_ur = Resources.Load<Material>("Images/Materials/my_new_plank_tr");
        mp_br = Resources.Load<Material>("Images/Materials/my_new_plank_br");

        mp_uc = Resources.Load<Material>("Images/Materials/my_new_plank_tc");
        mp_bc = Resources.Load<Material>("Images/Materials/my_new_plank_bc");

        // The piece materials above must already be loaded here, since createPlank draws with
        // them.
        createBlockBorder();

        createBorders();

        checkNewLevels();
    }

    public void restart()
    {
        block();

        if (levels != null && levels.Count > 0)
        {
            // Every id in this range is still in levels, so each lookup succeeds; destroyLevel
            // also returns the planks to the pool.
            for (int n = last_lvl_destroyed + 1; n <= current_lvl_builded; n++)
            {
                destroyLevel(levels[n]);
            }
        }
        Camera.main.transform.position = new Vector3(0, 0, Camera.main.transform.position.z);
        left_border.transform.position = new Vector3(left_border.transform.position.x, 0, left_border.transform.position.z);
        right_border.transform.position = new Vector3(right_border.transform.position.x, 0, right_border.transform.position.z);
        current_lvl_builded = -1;
        last_lvl_destroyed = -1;
        total_translate = 0;
        BubblesHandler.getInstance().putAllInStorage();
        BubblesHandler.getInstance().resetLinks();
        checkNewLevels();
        background_helper.restart();
    }

    private void createBlockBorder()
    {
        block_border = createPlank();
        // The block border sits one STEP above level 0 and is reported to PlankLevelHandler as
        // level 0.
        block_border.transform.position = new Vector3(0, GameMetaData.STEP, 0);
        PlankLevelHandler.getInstance().putPlankLevelInfo(block_border.GetInstanceID(), 0);
    }

    public void block()
    {
        block_border.SetActive(true);
    }

    public void unBlock()
    {
        block_border.SetActive(false);
    }

    private GameObject createBorder(float x_position, String name)
    {
        GameObject border = MeshCreator.CreatePlain(name, new Vector2(0, 0), GameMetaData.PLANK_HEIGHT, MetaData.SCREEN_BORDERS.y * 2.5f, plank_material, Color.grey, 30, GameMetaData.PLANK_HEIGHT);
        border.AddComponent<BoxCollider2D>();
        border.transform.position = new Vector3(x_position, border.transform.position.y, -0.02f);
        return border;
    }

    private void createBorders()
    {
        left_border = createBorder(-MetaData.GAME_BORDERS.x - GameMetaData.PLANK_HEIGHT / 2, "left_border");
        right_border = createBorder(MetaData.GAME_BORDERS.x + GameMetaData.PLANK_HEIGHT / 2, "right_border"); 
    }

    private GameObject createPlank()
    {
        // A plank is a centre piece, a bottom piece and four end caps 2 × PART_SIZE wide placed at
        // ±PLANK_WIDTH / 2; the centre is 2 × PART_SIZE narrower than PLANK_WIDTH.
        float height = 4 * GameMetaData.PART_SIZE;
        float width = GameMetaData.PLANK_WIDTH - 2 * GameMetaData.PART_SIZE;
        Color color = new Color(0.1f, 1f, 0.5f);

        GameObject plank = MeshCreator.CreatePlain("plank", new Vector2(0, 0), width, height, mp_uc, color,1,8*GameMetaData.PART_SIZE);

        
        BoxCollider2D plank_collider = plank.AddComponent<BoxCollider2D>();
        // The collider spans the full PLANK_WIDTH but only half the drawn height, 2 × PART_SIZE;
        // resetPlankToDefaults restores this same size.
        plank_collider.size = new Vector2(GameMetaData.PLANK_WIDTH, height/2);

        GameObject plank_bottom = MeshCreator.CreatePlain("plank_bottom", new Vector2(0, 0), width, height, mp_bc, color,20,8*GameMetaData.PART_SIZE);
        plank_bottom.transform.parent = plank.transform;
        
        

        float side_plank_width = 2 * GameMetaData.PART_SIZE;
        GameObject plank_left_down = MeshCreator.CreatePlain("plank_bl", new Vector2(0, 0), side_plank_width, height, mp_bl, color, 20, side_plank_width);
        plank_left_down.transform.parent = plank.transform;
        plank_left_down.transform.localPosition = new Vector3(-GameMetaData.PLANK_WIDTH / 2, 0, 0);
        
        GameObject plank_left_up = MeshCreator.CreatePlain("plank_ul", new Vector2(0, 0), side_plank_width, height, mp_ul, color,1,side_plank_width);
        plank_left_up.transform.parent = plank.transform;
        plank_left_up.transform.localPosition = new Vector3(-GameMetaData.PLANK_WIDTH / 2, 0, 0);

        
        GameObject plank_right_up = MeshCreator.CreatePlain("plank_ur", new Vector2(0, 0), side_plank_width, height, mp_ur, color, 1, side_plank_width);
        plank_right_up.transform.parent = plank.transform;
        plank_right_up.transform.localPosition = new Vector3(GameMetaData.PLANK_WIDTH / 2, 0, 0);

        GameObject plank_right_down = MeshCreator.CreatePlain("plank_br", new Vector2(0, 0), side_plank_width, height, mp_br, color, 20, side_plank_width);
        plank_right_down.transform.parent = plank.transform;
        plank_right_down.transform.localPosition = new Vector3(GameMetaData.PLANK_WIDTH / 2, 0, 0);
        return plank;
    }

    private void createLevel(int id, float height)
    {
        // Each level picks its layout at random and takes PlanesNum planks from the pool,
        // registering every plank's instance id against the level id in PlankLevelHandler.
        LevelTypeModel lvl_type = LevelTypesHandler.getInstance().getLevelTypeModelById(UsefulUtils.randomValue(7));
        List<GameObject> plank_list = new List<GameObject>();
        for (int n = 0; n < lvl_type.PlanesNum; n++)
        {
            GameObject plank = getPlank();
            plank_list.Add(plank);
            PlankLevelHandler.getInstance().putPlankLevelInfo(plank.GetInstanceID(), id);
        }

        Level level = new Level(lvl_type, id, plank_list, height);
        // Add throws on a repeated id; ids stay unique because checkNewLevels increments the
        // counter before each call and restart empties the dictionary first.
        levels.Add(id, level);
    }

    private GameObject getPlank()
    {
        GameObject plank;

        // Pooled planks come from the front of the list and are reactivated; a new plank is
        // created only when the pool is empty.
        if (free_planks.Count > 0)
        {
            plank = free_planks[0];
            plank.SetActive(true);
            free_planks.RemoveAt(0);
        }
        else
        {
            plank = createPlank();
        }

        return plank;
    }

    public bool move(bool stop_game, float stop_game_time)
    {
        bool stop = false;

        float player_height = ball.gameObject.transform.position.y;
        int stage = ball.Score.Stage;

        float move_speed = 0;

        // At stage 0 the speed stays 0, so the camera moves only to follow the ball. Otherwise, at
        // stage 4 with no time booster the speed is (2 + 5 × 0.1 × 4) × 1 = 4, and one -0.2 time
        // booster makes it 3.2.
        if(stage > 0)
        {
            float time_mult = 1 + BoosterManager.getInstance().getTotalBooster(BOOSTER_TYPE.TIME);
            if(time_mult < 0)
            {
                // A TIME total below -1 would make the multiplier negative and scroll upward, so
                // it is held at 0 instead.
                time_mult = 0;
            }
            move_speed = (MIN_MOVE_SPEED + MAX_ADDITIONAL_MOVE_SPEED * (STAGE_MULTIPLIER * stage)) * time_mult;
        }

        if (move_speed > MIN_MOVE_SPEED + MAX_ADDITIONAL_MOVE_SPEED)
        {
            // Above 7 the speed is replaced: at stage 12 with no booster the formula gives 8,
            // which becomes 7 + (12 - 10) × 0.01 = 7.02.
            move_speed = MIN_MOVE_SPEED + MAX_ADDITIONAL_MOVE_SPEED + (stage - 10) * 0.01f;
        }

        if (stop_game)
        {
            // Fraction of STOP_CAMERA_TIME elapsed since the stop began. Speed is scaled by 1 -
            // koeff, so at koeff 0.5 a speed of 4 becomes 2, and it reaches 0 once koeff reaches
            // 1.
            float koeff = (MetaData.GAME_TIME - stop_game_time) / STOP_CAMERA_TIME;

            move_speed = move_speed - koeff*move_speed;
            
            if (move_speed < 0) move_speed = 0;

            if (ball.gameObject.transform.localScale.x > 0)
            {
                // The factor applies to the current scale every frame, so the shrink compounds;
                // the ball is deactivated once the scale would reach 0 or below.
                float new_scale = ball.gameObject.transform.localScale.x - ball.gameObject.transform.localScale.x * koeff;
                if (new_scale <= 0)
                {
                    ball.gameObject.SetActive(false);
                }
                else
                {
                    ball.gameObject.transform.localScale = new Vector3(new_scale, new_scale, 1);
                }
            }

            float end_position;
            float side_length;
            float new_position;

           foreach(Level lvl in levels.Values)
            {
                foreach(GameObject plank in lvl.Planks)
                {
                    if(plank.transform.position.x > 0)
                    {
                        // Each plank heads for a point just outside the side it is on, beyond
                        // GAME_BORDERS.x by half its collider width plus 2 × PART_SIZE, and covers
                        // koeff of its remaining distance each frame.
                        end_position = MetaData.GAME_BORDERS.x + plank.GetComponent<BoxCollider2D>().size.x / 2 + 2*GameMetaData.PART_SIZE;
                        side_length = end_position - plank.transform.position.x;
                        new_position = plank.transform.position.x + side_length*koeff;
                    }
                    else
                    {
                        end_position = -MetaData.GAME_BORDERS.x - plank.GetComponent<BoxCollider2D>().size.x / 2 - 2 * GameMetaData.PART_SIZE;
                        side_length = plank.transform.position.x - end_position;
                        new_position = plank.transform.position.x - side_length*koeff;
                    }

                    plank.transform.position = new Vector2(new_position, plank.transform.position.y);
                }
            }
        }

        float dist_delta = -(move_speed * Time.deltaTime);

        // If the ball would end up more than GAME_BORDERS.y / 2 below the camera after this step,
        // the step is lengthened so the camera follows it down to that distance.
        if (Camera.main.transform.position.y + dist_delta - MetaData.GAME_BORDERS.y / 2 + total_translate > player_height + total_translate)
        {
            // Adding the gap puts the camera exactly GAME_BORDERS.y / 2 above the ball;
            // total_translate cancels out. With camera 0, GAME_BORDERS.y 10, ball -8 and delta
            // -0.1, the check compares -5.1 with -8 and passes, so delta becomes -0.1 + (-8 + 5.1)
            // = -3 and the camera ends at -3.
            dist_delta += player_height + total_translate - (Camera.main.transform.position.y + dist_delta - MetaData.GAME_BORDERS.y / 2 + total_translate);
        }

        Camera.main.transform.Translate(new Vector3(0, dist_delta, 0));
        left_border.transform.Translate(new Vector3(0, dist_delta, 0));
        right_border.transform.Translate(new Vector3(0, dist_delta, 0));

        background_helper.move(dist_delta);

        total_translate -= dist_delta;

        // Old levels are retired every frame, but no new ones are built while the game is
        // stopping.
        checkOldLevels();
        if (!stop_game)
        {
            checkNewLevels();
        }
        
        BubblesHandler.getInstance().checkNeedRemove();

        // Reports the end once scrolling has halted; at stage 0 the speed is already 0, so the
        // first stopping frame reports it.
        if (stop_game && move_speed == 0)
        {
            stop = true;
        }

        return stop;
    }

    private void checkNewLevels()
    {
        while(checkNewLevelPosition())
        {
            current_lvl_builded++;
            createLevel(current_lvl_builded, -(current_lvl_builded * GameMetaData.STEP));
        }
    }

    /// <summary>
    /// True while the next level's height is no more than 1.5 × SCREEN_BORDERS.y below the camera.
    /// With STEP 2, SCREEN_BORDERS.y 5 and camera 0, levels 0 to 3 (down to -6) are built, and
    /// level 4 at -8 is not.
    /// </summary>
    private bool checkNewLevelPosition()
    {
        return -((current_lvl_builded + 1) * GameMetaData.STEP) >= Camera.main.transform.position.y - MetaData.SCREEN_BORDERS.y * 1.5f;
    }

    private void checkOldLevels()
    {
        while (checkOldestLevelPosition())
        {
            last_lvl_destroyed++;
            destroyLevel(levels[last_lvl_destroyed]);
        }
    }

    private bool checkOldestLevelPosition()
    {
        // Retires the oldest level once it lies more than 1.5 × SCREEN_BORDERS.y above the camera;
        // the ContainsKey check ends the loop when no levels remain.
        return levels.ContainsKey(last_lvl_destroyed + 1) && levels[last_lvl_destroyed + 1].LevelHeight > Camera.main.transform.position.y + MetaData.SCREEN_BORDERS.y * 1.5f;
    }

    /// <summary>
    /// Rebuilds the centre and bottom meshes at the default width, restores the collider size and
    /// puts the caps back at ±PLANK_WIDTH / 2.
    /// </summary>
    private void resetPlankToDefaults(GameObject plank_go)
    {
        float height = 4 * GameMetaData.PART_SIZE;
        float width = GameMetaData.PLANK_WIDTH - 2 * GameMetaData.PART_SIZE;

        MeshFilter mf = plank_go.GetComponent<MeshFilter>();
        Material plank_material = plank_go.GetComponent<MeshRenderer>().material;
        mf.mesh = MeshCreator.CreateMeshAndScaleTextureX(new Vector2(0, 0), width, height, plank_material, 8 * GameMetaData.PART_SIZE);

        BoxCollider2D plank_collider = plank_go.GetComponent<BoxCollider2D>();
        float side_plank_width = 2 * GameMetaData.PART_SIZE;
        plank_collider.size = new Vector2(GameMetaData.PLANK_WIDTH, side_plank_width);

        for(int n = 0;n < plank_go.transform.childCount;n++)
        {
            GameObject child_go = plank_go.transform.GetChild(n).gameObject;

            if (child_go.name == "plank_bottom")
            {
                mf = child_go.GetComponent<MeshFilter>();
                plank_material = child_go.GetComponent<MeshRenderer>().material;
                mf.mesh = MeshCreator.CreateMeshAndScaleTextureX(new Vector2(0, 0), width, height, plank_material, 8 * GameMetaData.PART_SIZE);
            }
            else if(child_go.name == "plank_bl" || child_go.name == "plank_ul")
            {
                child_go.transform.localPosition = new Vector3(-GameMetaData.PLANK_WIDTH / 2, 0, 0);
            }
            else if(child_go.name == "plank_br" || child_go.name == "plank_ur")
            {
                child_go.transform.localPosition = new Vector3(GameMetaData.PLANK_WIDTH / 2, 0, 0);
            }
            else
            {
                Debug.Log("UNKNOWN CHILD: " + child_go.name);
            }
        }
    }

    private void destroyLevel(Level lvl)
    {
        List<GameObject> planks = lvl.Planks;
        // Only index 0 of a single-plane level and index 1 of a double-hole level are reset before
        // pooling; other planks go back as they are.
        if(lvl.LevelType.LevelType == LEVEL_TYPE.SINGLE_PLANE)
        {
            resetPlankToDefaults(planks[0]);
        }
        else if(lvl.LevelType.LevelType == LEVEL_TYPE.DOUBLE_HOLE)
        {
            resetPlankToDefaults(planks[1]);
        }
        foreach (GameObject plank in planks)
        {
            PlankLevelHandler.getInstance().removePlankLevelInfo(plank.GetInstanceID());
            movePlankToReserve(plank);
        }
        levels.Remove(lvl.LevelNum);
    }

    private void movePlankToReserve(GameObject plank)
    {
        // Pooled planks are inactive and appended at the end, so getPlank hands them out first in,
        // first out.
        plank.SetActive(false);
        free_planks.Add(plank);
    }

    public float totalTranslate
    {
        get
        {
            return total_translate;
        }
    }
}
