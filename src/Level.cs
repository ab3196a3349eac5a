/*
 * Lays out and colours one row of planks at a given height. The constructor picks a layout routine
 * from the model's LEVEL_TYPE. Each routine sizes its gaps from GameMetaData values scaled by
 * HoleSizeMultiplier and sets random positions with UsefulUtils. It then moves the supplied plank
 * objects, sometimes rebuilding one with resizePlank, and finishes with bonusCheck, which may
 * place a booster 0.3 STEP above the row. The routines read one to three leading entries of
 * planks, and the GameMetaData sizes must be set before any Level is built.
 */
using Assets.Code.game.core;
using Assets.Code.util;
using System.Collections.Generic;
using UnityEngine;

public class Level {

    /// <summary>
    /// Value passed to randomValue at stage 0, where a result of 0 creates a booster; it falls by
    /// one every BONUS_CHANCE_UPGRADE_STAGES stages and is clamped at BONUS_CHANCE_LIMIT.
    /// </summary>
    public const int BONUS_CHANCE = 8;
    public const int BONUS_CHANCE_UPGRADE_STAGES = 2;
    public const int BONUS_CHANCE_LIMIT = 3;
    
    private LevelTypeModel level_type;
    private int level_num;
    /// <summary>
    /// Plank objects supplied by the caller; this class only moves, resizes and recolours them.
    /// </summary>
    private List<GameObject> planks;
    private float level_height;
    
    public Level(LevelTypeModel level_type, int level_num, List<GameObject> planks, float level_height) {
        this.level_type = level_type;
        this.level_num = level_num;
        this.planks = planks;
        this.level_height = level_height;
        init();
        setColors();
    }

    private void init() {
        // HUGE_HOLE and SMALL_HOLE share the single-hole layout, so only HoleSizeMultiplier can
        // make them differ; a type with no case leaves the planks unmoved and never calls
        // bonusCheck.
        switch (level_type.LevelType) {
            case LEVEL_TYPE.SINGLE_HOLE:
                initTypeSingleHole();
                break;
            case LEVEL_TYPE.HUGE_HOLE:
                initTypeSingleHole();
                break;
            case LEVEL_TYPE.SMALL_HOLE:
                initTypeSingleHole();
                break;
            case LEVEL_TYPE.SIDE_HOLE:
                initTypeSideHole();
                break;
            case LEVEL_TYPE.SINGLE_PLANE:
                initTypeSinglePlane();
                break;
            case LEVEL_TYPE.BOTH_SIDES_PLANES:
                initTypeBothSidesPlane();
                break;
            case LEVEL_TYPE.DOUBLE_HOLE:
                initTypeDoubleHole();
                break;
        }
    }

    /// <summary>
    /// Colours each plank and its direct children, not deeper descendants; every one of them needs
    /// a MeshRenderer.
    /// </summary>
    private void setColors() {
        Color level_color = LevelPlankColors.getInstance().getColorOfLevel(level_num);
        foreach (GameObject plank in planks) {
            plank.GetComponent<MeshRenderer>().material.color = level_color;
            for (int a = 0; a < plank.transform.childCount; a++) {
                plank.transform.GetChild(a).gameObject.GetComponent<MeshRenderer>().material.color = level_color;
            }
        }
    }

    private void bonusCheck(Vector2 position) {
        // Example: level 47 gives stage 4, so the chance value is 8 - 2 = 6; level 130 gives stage
        // 13 and 8 - 6 = 2, which is raised to the limit 3.
        int stage = level_num / GameMetaData.STAGE_LENGTH;
        int bonus_chance = BONUS_CHANCE - (stage / BONUS_CHANCE_UPGRADE_STAGES);
        if (bonus_chance < BONUS_CHANCE_LIMIT) bonus_chance = BONUS_CHANCE_LIMIT;
        if (UsefulUtils.randomValue(bonus_chance) == 0) {
            BoosterManager.getInstance().createRandomBoosterAt(stage, position);
        }
    }

    private void initTypeSingleHole() {
        // hole_height is the horizontal gap width. hole_width is only a margin that keeps the
        // gap's random centre away from the side edge.
        float hole_width = 3 * GameMetaData.PART_SIZE;
        float hole_height = GameMetaData.HOLE_SIZE * level_type.HoleSizeMultiplier;
        float hole_x = UsefulUtils.getRandomPartOfValuePlusOrMinus(MetaData.GAME_BORDERS.x - GameMetaData.PLANK_HEIGHT / 2 - hole_height / 2 - hole_width);
        // Each plank's centre lies PLANK_WIDTH/2 beyond a gap edge. PLANK_WIDTH is twice the
        // border, so with border 5, a gap of 2 centred at x=1 puts the left plank at -5, spanning
        // -10 to 0.
        planks[0].transform.position = new Vector3(hole_x - hole_height / 2 - GameMetaData.PLANK_WIDTH / 2, level_height, 0);
        planks[1].transform.position = new Vector3(hole_x + hole_height / 2 + GameMetaData.PLANK_WIDTH / 2, level_height, 0);
        bonusCheck(new Vector2(hole_x, level_height + GameMetaData.STEP * 0.3f));
    }

    private void initTypeSideHole() {
        float hole_height = GameMetaData.HOLE_SIZE * level_type.HoleSizeMultiplier;
        // plank_height only shrinks the random range; for percentages from 0 to 100 at least
        // plank_height of plank stays beside the gap.
        float plank_height = hole_height * 1.75f;
        // plank_width is the open span against one side, ranging upward from hole_height;
        // planks[0] starts where it ends.
        float plank_width = hole_height + UsefulUtils.percentFrom(UsefulUtils.generatePercent(), MetaData.GAME_BORDERS.x * 2 - GameMetaData.PLANK_HEIGHT - hole_height - plank_height);
        float plank_x;
        if (UsefulUtils.needInvert()) {
            plank_x = (-MetaData.GAME_BORDERS.x + GameMetaData.PLANK_HEIGHT / 2 + plank_width / 2);
            planks[0].transform.position = new Vector3(plank_x + plank_width / 2 + GameMetaData.PLANK_WIDTH / 2, level_height, 0);
        } else {
            plank_x = MetaData.GAME_BORDERS.x - GameMetaData.PLANK_HEIGHT / 2 - plank_width / 2;
            planks[0].transform.position = new Vector3(plank_x - plank_width / 2 - GameMetaData.PLANK_WIDTH / 2, level_height, 0);
        }
        // Negating the gap centre mirrors it, so the booster sits over the plank side of the row.
        bonusCheck(new Vector2(-plank_x, level_height + GameMetaData.STEP * 0.3f));
    }

    private void initTypeSinglePlane() {
        float height_part_distance = GameMetaData.HOLE_SIZE * level_type.HoleSizeMultiplier;
        float width_part_distance = 15 * GameMetaData.PART_SIZE;
        // Width of the single plank, from 15 PART_SIZE up to the full width less two gaps of at
        // least height_part_distance and half PLANK_HEIGHT on each side.
        float plank_width = width_part_distance + UsefulUtils.percentFrom(UsefulUtils.generatePercent(), MetaData.GAME_BORDERS.x * 2 - GameMetaData.PLANK_HEIGHT - 2 * height_part_distance - width_part_distance);
        resizePlank(planks[0], plank_width);
        float plank_x = UsefulUtils.getRandomPartOfValuePlusOrMinus(MetaData.GAME_BORDERS.x - GameMetaData.PLANK_HEIGHT / 2 - height_part_distance - plank_width / 2);
        planks[0].transform.position = new Vector3(plank_x, level_height, 0);
        float balloon_x = plank_x;
        // A result of 0 moves the booster a quarter plank width left, 2 moves it right, and
        // anything else keeps it centred.
        int random = UsefulUtils.randomValue(3);
        if (random == 0) {
            balloon_x -= plank_width / 4;
        }
        else if (random == 2) {
            balloon_x += plank_width / 4;
        }
        bonusCheck(new Vector2(balloon_x, level_height + GameMetaData.STEP * 0.3f));
    }

    private void initTypeBothSidesPlane() {
        float plane_distance = GameMetaData.HOLE_SIZE * level_type.HoleSizeMultiplier;
        float hole_width = GameMetaData.PART_SIZE * 5;
        // plank_width here is the open gap between the two planks, at least plane_distance wide.
        float plank_width = plane_distance + UsefulUtils.percentFrom(UsefulUtils.generatePercent(), MetaData.GAME_BORDERS.x * 2 - GameMetaData.PLANK_HEIGHT - plane_distance - 2 * hole_width);
        float plank_x = UsefulUtils.getRandomPartOfValuePlusOrMinus(MetaData.GAME_BORDERS.x - GameMetaData.PLANK_HEIGHT / 2 - plank_width / 2 - hole_width);
        planks[0].transform.position = new Vector3(plank_x - plank_width / 2 - GameMetaData.PLANK_WIDTH / 2, level_height, 0);
        planks[1].transform.position = new Vector3(plank_x + plank_width / 2 + GameMetaData.PLANK_WIDTH / 2, level_height, 0);
        float balloon_x = plank_x;
        if (UsefulUtils.needInvert()) {
            // The booster goes half a hole_width past one gap edge, over the end of a plank.
            balloon_x -= (plank_width / 2 + hole_width / 2);
        } else {
            balloon_x += (plank_width / 2 + hole_width / 2);
        }
        bonusCheck(new Vector2(balloon_x, level_height + GameMetaData.STEP * 0.3f));
    }

    private void initTypeDoubleHole() {
        float hole_width = 5 * GameMetaData.PART_SIZE;
        float hole_height = GameMetaData.HOLE_SIZE * level_type.HoleSizeMultiplier;
        // plank_width is the resized middle plank; the side gaps each start at hole_height.
        float plank_width = hole_width + UsefulUtils.percentFrom(UsefulUtils.generatePercent(), MetaData.GAME_BORDERS.x * 2 - GameMetaData.PLANK_HEIGHT - 2 * hole_height - 3 * hole_width);
        float plank_x = UsefulUtils.getRandomPartOfValuePlusOrMinus(MetaData.GAME_BORDERS.x - plank_width / 2 - GameMetaData.PLANK_HEIGHT / 2 - hole_height - hole_width);
        // Random gap widths use the room between the middle plank and each side, less hole_height
        // and a hole_width margin for the outer plank.
        float left_hole_width = hole_height + UsefulUtils.percentFrom(UsefulUtils.generatePercent(), MetaData.GAME_BORDERS.x + (plank_x - plank_width / 2) - GameMetaData.PLANK_HEIGHT / 2 - hole_height - hole_width);
        float right_hole_width = hole_height + UsefulUtils.percentFrom(UsefulUtils.generatePercent(), MetaData.GAME_BORDERS.x - (plank_x + plank_width / 2) - GameMetaData.PLANK_HEIGHT / 2 - hole_height - hole_width);
        planks[0].transform.position = new Vector3(plank_x - plank_width / 2 - left_hole_width - GameMetaData.PLANK_WIDTH / 2, level_height, 0);
        resizePlank(planks[1], plank_width);
        planks[1].transform.position = new Vector3(plank_x, level_height, 0);
        planks[2].transform.position = new Vector3(plank_x + plank_width / 2 + right_hole_width + GameMetaData.PLANK_WIDTH / 2, level_height, 0);
        float balloon_x = plank_x;
        int random = UsefulUtils.randomValue(3);
        if (random == 0) {
            // 0 places the booster half a hole_width into the left outer plank, 2 into the right
            // one, and otherwise over the middle plank's centre.
            balloon_x -= plank_width / 2 + left_hole_width + hole_width / 2;
        } else if (random == 2) {
            balloon_x += plank_width / 2 + right_hole_width + hole_width / 2;
        }
        bonusCheck(new Vector2(balloon_x, level_height + GameMetaData.STEP * 0.3f));
    }

    /// <summary>
    /// Rebuilds the mesh of the plank and of its plank_bottom child at new_size minus 2 PART_SIZE
    /// wide and 4 PART_SIZE high, passing 8 PART_SIZE as the texture scale. It sets the collider to
    /// the full new_size and moves the end children to ±new_size/2. Example: new_size 4 with
    /// PART_SIZE 0.25 gives a 3.5-wide mesh and ends at ±2.
    /// </summary>
    private void resizePlank(GameObject plank_go, float new_size) {
        float height = 4 * GameMetaData.PART_SIZE;
        float width = new_size - 2 * GameMetaData.PART_SIZE;
        MeshFilter meshFilter = plank_go.GetComponent<MeshFilter>();
        meshFilter.mesh = MeshCreator.CreateMeshAndScaleTextureX(new Vector2(0, 0), width, height, plank_go.GetComponent<MeshRenderer>().material, 8 * GameMetaData.PART_SIZE);
        BoxCollider2D boxCollider = plank_go.GetComponent<BoxCollider2D>();
        float plank_height = 2 * GameMetaData.PART_SIZE;
        boxCollider.size = new Vector2(new_size, plank_height);
        for (int a = 0; a < plank_go.transform.childCount; a++) {
            GameObject child_go = plank_go.transform.GetChild(a).gameObject;
            if (child_go.name == "plank_bottom") {
                meshFilter = child_go.GetComponent<MeshFilter>();
                meshFilter.mesh = MeshCreator.CreateMeshAndScaleTextureX(new Vector2(0, 0), width, height, child_go.GetComponent<MeshRenderer>().material, 8 * GameMetaData.PART_SIZE);
            } else if (child_go.name == "plank_bl" || child_go.name == "plank_ul") {
                child_go.transform.localPosition = new Vector3(-(new_size / 2), 0, 0);
            } else if (child_go.name == "plank_br" || child_go.name == "plank_ur") {
                child_go.transform.localPosition = new Vector3((new_size / 2), 0, 0);
            } else {
                // Children with other names are only logged and left unchanged.
                Debug.Log("UNKNOWN CHILD: " + child_go.name);
            }
        }
    }

    public LevelTypeModel LevelType {
        get { return level_type; }
    }

    public int LevelNum {
        get { return level_num; }
    }

    public List<GameObject> Planks {
        get { return planks; }
    }

    public float LevelHeight {
        get { return level_height; }
    }

}
