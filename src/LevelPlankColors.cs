/*
 * Maps a level number to a plank color: a singleton holds one color per stage, 0 through 27, and
 * getColorOfLevel turns the level into a stage by integer division, falling back to dark gray for
 * any stage without an entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Code.game.core;

/// <summary>
/// Компаньон фонов планок.
/// </summary>
public class LevelPlankColors
{
    /// <summary>
    /// Цвета планок по этапам.
    /// </summary>
    private Dictionary<int, Color> colors;

    /// <summary>
    /// Приватный конструктор.
    /// </summary>
    private LevelPlankColors()
    {
        init();
    }

    /// <summary>
    /// Единственный экземпляр класса.
    /// </summary>
    private static LevelPlankColors instance = new LevelPlankColors();

    /// <summary>
    /// Инициализация.
    /// </summary>
    private void init()
    {
        // Keys are the stage indexes; a gap in the sequence would make that stage gray, and
        // Dictionary.Add throws if a key repeats.
        colors = new Dictionary<int, Color>();
        colors.Add(0, new Color(0, 0.9f, 0.4f));
        colors.Add(1, new Color(0, 0.9f, 0.7f));
        colors.Add(2, new Color(0, 0.9f, 0.9f));
        colors.Add(3, new Color(0, 0.7f, 0.9f));
        colors.Add(4, new Color(0, 0.4f, 0.9f));
        colors.Add(5, new Color(0.4f, 0, 0.9f));
        colors.Add(6, new Color(0.7f, 0, 0.9f));
        colors.Add(7, new Color(0.9f, 0, 0.9f));
        colors.Add(8, new Color(0.9f, 0, 0.7f));
        colors.Add(9, new Color(0.9f, 0, 0.4f));
        colors.Add(10, new Color(0.9f, 0.4f, 0));
        colors.Add(11, new Color(0.9f, 0.7f, 0));
        colors.Add(12, new Color(0.9f, 0.9f, 0));
        colors.Add(13, new Color(0.7f, 0.9f, 0));
        colors.Add(14, new Color(0.4f, 0.9f, 0));
        colors.Add(15, new Color(0.15f, 0.5f, 0.5f));
        colors.Add(16, new Color(0.5f, 0.5f, 0.15f));
        colors.Add(17, new Color(0.5f, 0.15f, 0.5f));
        colors.Add(18, new Color(0.3f, 0.7f, 0.3f));
        colors.Add(19, new Color(0.3f, 0.3f, 0.7f));
        colors.Add(20, new Color(0.7f, 0.3f, 0.3f));
        colors.Add(21, new Color(0.9f, 0.9f, 0.9f));
        colors.Add(22, new Color(0.8f, 0.9f, 0.8f));
        colors.Add(23, new Color(0.7f, 0.7f, 0.8f));
        colors.Add(24, new Color(0.7f, 0.6f, 0.6f));
        colors.Add(25, new Color(0.5f, 0.6f, 0.5f));
        colors.Add(26, new Color(0.4f, 0.4f, 0.5f));
        colors.Add(27, new Color(0.4f, 0.3f, 0.3f));
    }

    /// <summary>
    /// Возвращает единственный экземпляр класса.
    /// </summary>
    /// <returns></returns>
    public static LevelPlankColors getInstance()
    {
        return instance;
    }

    public Color getColorOfLevel(int level)
    {
        // Integer division truncates: with a STAGE_LENGTH of 10, levels 20 to 29 all give stage 2
        // and levels -1 to -9 give stage 0; a STAGE_LENGTH of 0 throws DivideByZeroException.
        int stage = level / GameMetaData.STAGE_LENGTH;
        Color color;

        if (colors.ContainsKey(stage))
        {
            color = colors[stage];
        }
        else
        {
            // Used for stages from 28 up and for negative stages.
            color = new Color(0.2f, 0.2f, 0.2f);
        }

        return color;
    }
}
