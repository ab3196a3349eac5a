using Assets.Code.game.core;
using Assets.Code.util;
using UnityEngine;

public enum BG_DECORATION_TYPE { CLOUD_1, CLOUD_2, CLOUD_3, CLOUD_4, CLOUD_5, CLOUD_6 }

/// <summary>
/// Производит создание и удаление фоновых украшений.
/// </summary>
public class BackgroundDecorationsHandler : GameObjectsHandler<BG_DECORATION_TYPE>
{
    /// <summary>
    /// Загрузка доступных типов фоновых декораций.
    /// </summary>
    protected override void loadTemplates()
    {
        // ====================
        // ============ облака
        addTemplate(BG_DECORATION_TYPE.CLOUD_1, Resources.Load<GameObject>("Prefabs/bg_d_cloud_1"));
        addTemplate(BG_DECORATION_TYPE.CLOUD_2, Resources.Load<GameObject>("Prefabs/bg_d_cloud_2"));
        addTemplate(BG_DECORATION_TYPE.CLOUD_3, Resources.Load<GameObject>("Prefabs/bg_d_cloud_3"));
        addTemplate(BG_DECORATION_TYPE.CLOUD_4, Resources.Load<GameObject>("Prefabs/bg_d_cloud_4"));
        addTemplate(BG_DECORATION_TYPE.CLOUD_5, Resources.Load<GameObject>("Prefabs/bg_d_cloud_5"));
        addTemplate(BG_DECORATION_TYPE.CLOUD_6, Resources.Load<GameObject>("Prefabs/bg_d_cloud_6"));
    }

    /// <summary>
    /// Вычисляет, нужно ли удалить объект
    /// </summary>
    /// <param name="position">позиция объекта</param>
    /// <returns>нужно ли удалить объект</returns>
    protected override bool needRemove(Vector2 position)
    {
        // Removal fires once the object's y, less half the screen width, is above the camera y
        // plus the vertical border, so it must be well past the top edge. The ball falls, so
        // objects leave upward.
        return position.y - MetaData.SCREEN_BORDERS.x / 2f > Camera.main.transform.position.y + MetaData.SCREEN_BORDERS.y;
    }

    /// <summary>
    /// Случайное масштабирование объекта.
    /// </summary>
    /// <param name="decoration">фон. украшение</param>
    /// <param name="min">минимальный коэффициент</param>
    /// <param name="max">максимальный коэффициент</param>
    public void randomScale(GameObject decoration, float min, float max)
    {
        float scale_value = UsefulUtils.getRandomValueInRange(min, max);
        decoration.transform.localScale = new Vector3(scale_value, scale_value, 1f);
    }

    /// <summary>
    /// Передвигает декорации вместе с бэком.
    /// </summary>
    /// <param name="background_translate">коэф. смещения</param>
    /// <param name="autocheck_remove">автопроверка удаления</param>
    public void translateDecorations(float background_translate, bool autocheck_remove)
    {
        // Decorations only move when the offset is negative. A zero or positive offset leaves them
        // in place but still allows the removal check.
        if(background_translate < 0f)
        {
            foreach(GameObject go in ActiveObjects)
            {
                // Scale above 0.95 makes an object drift a little upward relative to the rest, and
                // below 0.95 downward. This gives a parallax offset that depends on size.
                go.transform.Translate(new Vector3(0, background_translate + (go.transform.localScale.x - 0.95f) / 4f * Time.deltaTime, 0));
            }
        }
        if (autocheck_remove  )
        {
            checkNeedRemove();
        }
    }

    /// <summary>
    /// Сортировка фоновых долек по их масштабу
    /// </summary>
	public void sort()
	{
		// Sorting ascends by x scale, so larger clouds get higher sorting orders and draw in front
		// of smaller ones.
		ActiveObjects.Sort((go1, go2) => go1.transform.localScale.x.CompareTo(go2.transform.localScale.x));
		for(int i = 0; i < ActiveObjects.Count; i++)
		{
			// Every active decoration must have a SpriteRenderer or this throws.
			ActiveObjects[i].GetComponent<SpriteRenderer>().sortingOrder = i;
		}
	}
}
