/*
 * Singleton map from a plank id to a level id; an id must be removed before it is put again.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlankLevelHandler
{
    private Dictionary<int, int> plank_levels = new Dictionary<int, int>();

    /// <summary>
    /// Приватный конструктор.
    /// </summary>
    private PlankLevelHandler() { }

    /// <summary>
    /// Единственный экземпляр класса.
    /// </summary>
    private static PlankLevelHandler instance = new PlankLevelHandler();

    /// <summary>
    /// Возвращает единственный экземпляр класса.
    /// </summary>
    /// <returns></returns>
    public static PlankLevelHandler getInstance()
    {
        return instance;
    }

    public void putPlankLevelInfo(int plank_id, int level_id)
    {
        // Dictionary.Add throws ArgumentException if the plank id is already stored.
        plank_levels.Add(plank_id, level_id);
    }

    public void removePlankLevelInfo(int plank_id)
    {
        plank_levels.Remove(plank_id);
    }

    public int getPlankLevelInfo(int plank_id)
    {
        // Throws KeyNotFoundException for an id that was never put or was removed; removing an
        // unknown id does nothing.
        return plank_levels[plank_id];
    }
}
