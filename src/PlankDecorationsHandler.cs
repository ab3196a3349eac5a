using Assets.Code.game.core;
using Assets.Code.util;
using UnityEngine;
using System.Collections.Generic;

public enum PLANK_DECORATION_TYPE { GRASS, FLOWER, ROCK }

/// <summary>
/// Производит создание и удаление декораций на досках.
/// </summary>
public class PlankDecorationsHandler : GameObjectsHandler<PLANK_DECORATION_TYPE>
{
    /// <summary>
    /// Размеры декораций.
    /// </summary>
    private Dictionary<PLANK_DECORATION_TYPE, Vector2> sizes;

    /// <summary>
    /// Конструктор.
    /// </summary>
    public PlankDecorationsHandler()
    {
        init();
    }

    /// <summary>
    /// Инициализация.
    /// </summary>
    private void init()
    {
        sizes = new Dictionary<PLANK_DECORATION_TYPE, Vector2>();
        // Heights are used by fitOnPlank to lift a decoration by half its height, so the sprite
        // base rests on the plank.
        sizes.Add(PLANK_DECORATION_TYPE.GRASS, new Vector2(2*GameMetaData.PART_SIZE, 2*GameMetaData.PART_SIZE));
        sizes.Add(PLANK_DECORATION_TYPE.FLOWER, new Vector2(2 * GameMetaData.PART_SIZE, 4 * GameMetaData.PART_SIZE));
        sizes.Add(PLANK_DECORATION_TYPE.ROCK, new Vector2(2 * GameMetaData.PART_SIZE, 2 * GameMetaData.PART_SIZE));
    }

    /// <summary>
    /// Загрузка доступных типов декораций.
    /// </summary>
    protected override void loadTemplates()
    {
        // ====================
        // ============ трава
        addTemplate(PLANK_DECORATION_TYPE.GRASS, Resources.Load<GameObject>("Prefabs/p_d_grass"));
        
        // ====================
        // ============ цветы
        addTemplate(PLANK_DECORATION_TYPE.FLOWER, Resources.Load<GameObject>("Prefabs/p_d_flower"));
        
        addTemplate(PLANK_DECORATION_TYPE.ROCK, Resources.Load<GameObject>("Prefabs/p_d_rock"));
    }

    /// <summary>
    /// Вычисляет, нужно ли удалить объект
    /// </summary>
    /// <param name="position">позиция объекта</param>
    /// <returns>нужно ли удалить объект</returns>
    protected override bool needRemove(Vector2 position)
    {
        return position.y - MetaData.SCREEN_BORDERS.x / 2f > Camera.main.transform.position.y + MetaData.SCREEN_BORDERS.y;
    }

	/// <summary>
	/// Размещает декорацию с центром в точке x=0, а y - то, что в низу.
	/// </summary>
	/// <param name="decoration">декорация</param>
	public void fitOnPlank(GameObject decoration)
    {
        // Throws if the decoration came from another handler, since its instance id must be
        // registered here.
        float translate_y = sizes[getObjectType(decoration.GetInstanceID())].y / 2 + 0.38f * GameMetaData.PART_SIZE;
        int orderInLayer = 30;

        // Three independent random checks pick the variant. The first gives a smaller background
        // decoration drawn behind, at order 5. The second gives a slightly smaller one at order
        // 29. Otherwise it is full size at order 30. The last check mirrors it.
        if(UsefulUtils.needInvert())
        {
            translate_y += 0.8f * GameMetaData.PART_SIZE;
            decoration.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            orderInLayer = 5;
        }
        else if(UsefulUtils.needInvert())
        {
            decoration.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            orderInLayer = 29;
        }
        // Translate adds to the position set at creation, so the input y is the plank's top
        // reference point.
        decoration.transform.Translate(new Vector3(0, translate_y, 0));
        decoration.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer;
        if(UsefulUtils.needInvert())
        {
            // Mirroring negates x after any scale set above, keeping its magnitude.
            decoration.transform.localScale = new Vector3(-decoration.transform.localScale.x, decoration.transform.localScale.y, 1);
        }
    }

    /// <summary>
    /// Случайное масштабирование объекта.
    /// </summary>
    /// <param name="decoration">декорация</param>
    /// <param name="x_min">минимальный коэффициент по ширине</param>
    /// <param name="x_max">максимальный коэффициент по ширине</param>
    /// <param name="y_min">минимальный коэффициент по высоте</param>
    /// <param name="y_max">максимальный коэффициент по высоте</param>
    public void randomScale(GameObject decoration, float x_min, float x_max, float y_min, float y_max)
    {
        float scale_x = UsefulUtils.getRandomValueInRange(x_min, x_max);
        float scale_y = UsefulUtils.getRandomValueInRange(y_min, y_max);
        decoration.transform.localScale = new Vector3(scale_x, scale_y, 1f);
    }
}
