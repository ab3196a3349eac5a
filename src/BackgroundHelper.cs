/*
 * Builds a vertically scrolling background from three square tiles, each as wide as twice the
 * horizontal game border, and scatters random decorations over them. Each camera move shifts tiles
 * and decorations by a quarter of the camera's movement, which gives a slower layer behind the
 * game. Any tile that has passed fully above the screen is moved to just below the lowest tile and
 * gets fresh decorations, so three tiles cover an endless descent. restart puts decorations back
 * in storage and returns the tiles to their starting heights.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Code.util;
using Assets.Code.game.core;

public class BackgroundHelper
{
    private const float BACKGROUND_SHIFT_COEFFICIENT = 0.25f;

    private const int DECORATION_MAX_NUM_FOR_BG_PART = 4;
    private const int DECORATION_POSSIBILITY_DIVIDER = 4;

    private float background_size = MetaData.GAME_BORDERS.x * 2f;
    private string background_material_path = "Materials/back_gr_2";

    private Material background_material;

    private List<GameObject> backgrounds;

    private BackgroundDecorationsHandler decorations;

    public BackgroundHelper()
    {
        init();
    }

    private void init()
    {
        decorations = new BackgroundDecorationsHandler();
        background_material = Resources.Load<Material>(background_material_path);
        createBackground();
    }

    private void createBackground()
    {
        backgrounds = new List<GameObject>();

        GameObject background_part;
        for (int i = 0; i < 3; i++)
        {
            background_part = MeshCreator.CreatePlain("background_" + i, new Vector2(0f, 0f),
                background_size, background_size, background_material, Color.white, 0, background_size);
            backgrounds.Add(background_part);
            background_part.GetComponent<MeshRenderer>().sortingLayerName = "background";
        }
        backgroundsStartPosition();
    }

    private void backgroundsStartPosition()
    {
        float y;
        int i = 0;
        foreach (GameObject background in backgrounds)
        {
            // Tiles are stacked top to bottom: with a size of 10 the centers land at 10, 0 and
            // -10.
            y = background_size * 1f - i * background_size;
            background.transform.position = new Vector3(background.transform.position.x, y, background.transform.position.z);
            checkCreateDecorations(y);
            i++;
        }
    }

    private void checkCreateDecorations(float y)
    {
        for (int i = 0; i < DECORATION_MAX_NUM_FOR_BG_PART; i++)
        {
            // Up to four decorations per tile: each attempt places one only when the roll
            // succeeds, at a random point within the square the tile covers, with a random scale
            // between 1 and 2.
            if (UsefulUtils.roll(DECORATION_POSSIBILITY_DIVIDER))
            {
                GameObject decoration_object = decorations.createObjectOfRandomTypeInRandomPointOfArea(
                    -(background_size / 2f),
                    y + background_size / 2f, background_size / 2f, y - background_size / 2f);
                decorations.randomScale(decoration_object, 1f, 2f);
                decorations.sort();
            }
        }
    }
    

    //on every move
    public void move(float camera_translate)
    {
        // For example, a camera move of -4 shifts tiles and decorations by -1.
        float background_translate_y = camera_translate * BACKGROUND_SHIFT_COEFFICIENT;
        Vector3 background_translate = new Vector3(0f, background_translate_y, 0f);

        foreach (GameObject background in backgrounds)
        {
            background.transform.Translate(background_translate);
        }

        decorations.translateDecorations(background_translate_y, true);

        checkBackgrounds();
    }

    private void checkBackgrounds()
    {
        // min_y starts at 0, so it ends as the lower of zero and the lowest tile center.
        float min_y = 0f;
        foreach (GameObject background in backgrounds)
        {
            if (background.transform.position.y < min_y)
            {
                min_y = background.transform.position.y;
            }
        }

        float new_bg_pos_y;
        foreach (GameObject background in backgrounds)
        {
            // A tile is recycled once its bottom edge is above the top of the visible area;
            // lowering min_y after each move lets a second recycled tile stack below the first
            // instead of overlapping it. With size 10 and tiles at 10, 0 and -10, the tile at 10
            // moves to -20.
            if (background.transform.position.y - background_size / 2f >
                Camera.main.transform.position.y + MetaData.SCREEN_BORDERS.y)
            {
                new_bg_pos_y = min_y - background_size;
                background.transform.position = new Vector3(background.transform.position.x, new_bg_pos_y, background.transform.position.z);
                checkCreateDecorations(new_bg_pos_y);
                min_y -= background_size;
            }
        }
    }

    public void restart()
    {
        decorations.putAllInStorage();
        backgroundsStartPosition();
    }

}
