using System.Collections.Generic;

public enum LEVEL_TYPE { SINGLE_HOLE, HUGE_HOLE, SMALL_HOLE, SIDE_HOLE, SINGLE_PLANE, BOTH_SIDES_PLANES, DOUBLE_HOLE }

/// <summary>
/// Схема доступных типов планок-уровней.
/// </summary>
public class LevelTypesHandler
{
    /// <summary>
    /// Both maps hold the same models. Ids and types must each be unique, or Add throws during
    /// static init.
    /// </summary>
    private Dictionary<int, LevelTypeModel> level_types_by_id;
    private Dictionary<LEVEL_TYPE, LevelTypeModel> level_types_by_type;

    /// <summary>
    /// Приватный конструктор.
    /// </summary>
    private LevelTypesHandler()
    {
        init();
    }

    /// <summary>
    /// Единственный экземпляр класса.
    /// </summary>
    private static LevelTypesHandler instance = new LevelTypesHandler();

    /// <summary>
    /// Инициализация.
    /// </summary>
    private void init()
    {
        level_types_by_id = new Dictionary<int, LevelTypeModel>();
        level_types_by_type = new Dictionary<LEVEL_TYPE, LevelTypeModel>();
        
        // заполнение на основе уровней сложности и шансов
        // порядок описания определяет "номенклатуру" типа уровня и его принадлежность отдельному отделу
        putLevelTypeModel(new LevelTypeModel(0, LEVEL_TYPE.SINGLE_HOLE, 1, 1, 2));
        putLevelTypeModel(new LevelTypeModel(1, LEVEL_TYPE.HUGE_HOLE, 1, 1.25f, 2));
        putLevelTypeModel(new LevelTypeModel(2, LEVEL_TYPE.SMALL_HOLE, 1, 0.75f, 2));
        putLevelTypeModel(new LevelTypeModel(3, LEVEL_TYPE.SIDE_HOLE, 1, 1, 1));
        putLevelTypeModel(new LevelTypeModel(4, LEVEL_TYPE.SINGLE_PLANE, 1, 0.75f, 1));
        putLevelTypeModel(new LevelTypeModel(5, LEVEL_TYPE.BOTH_SIDES_PLANES, 1, 0.75f, 2));
        putLevelTypeModel(new LevelTypeModel(6, LEVEL_TYPE.DOUBLE_HOLE, 2, 0.75f, 3));
    }

    private void putLevelTypeModel(LevelTypeModel entity)
    {
        level_types_by_id.Add(entity.TypeId, entity);
        level_types_by_type.Add(entity.LevelType, entity);
    }

    /// <summary>
    /// Возвращает единственный экземпляр класса.
    /// </summary>
    /// <returns></returns>
    public static LevelTypesHandler getInstance()
    {
        return instance;
    }

    public LevelTypeModel getLevelTypeModelById(int id)
    {
        // Throws for an id outside 0–6.
        return level_types_by_id[id];
    }

    public LevelTypeModel getLevelTypeModelByType(LEVEL_TYPE type)
    {
        return level_types_by_type[type];
    }
}
