/*
 * Keeps a single pool of bubble objects, each tied to an integer id of another object. init must
 * run first to create the link map and register the bubble template, since loadTemplates, called
 * from the base constructor, loads nothing. Creating a bubble draws one from the base pool and
 * links it, resizeBubble grows or shrinks the linked one, and bubbleToReserve returns it to the
 * pool and drops the link.
 */
using Assets.Code.game.core;
using UnityEngine;
using System.Collections.Generic;

public enum BUBBLES { BUBBLE_1 }

/// <summary>
/// Производит создание и удаление пузырьков на доске с бонусом.
/// </summary>
public class BubblesHandler : GameObjectsHandler<BUBBLES>
{
    /// <summary>
    /// Начальный размер бабла.
    /// </summary>
    private const float DEFAULT_BUBBLE_SCALE_SIZE = .4f;

    /// <summary>
    /// Созданные экзепмляры на данных досках.
    /// </summary>
    private Dictionary<int, GameObject> bubble_links;

    /// <summary>
    /// Приватный конструктор.
    /// </summary>
    private BubblesHandler() {}

    /// <summary>
    /// Единственный экземпляр класса.
    /// </summary>
    private static BubblesHandler instance = new BubblesHandler();

    /// <summary>
    /// Инициализация.
    /// </summary>
    public void init()
    {
        bubble_links = new Dictionary<int, GameObject>();
        addTemplate(BUBBLES.BUBBLE_1, Resources.Load<GameObject>("Prefabs/bubble"));
    }

    /// <summary>
    /// Возвращает единственный экземпляр класса.
    /// </summary>
    /// <returns></returns>
    public static BubblesHandler getInstance()
    {
        return instance;
    }

    protected override void loadTemplates()
    {
        // ничего к ресурсам подгружать не надо
    }

    protected override bool needRemove(Vector2 position)
    {
        // A bubble is removed once its y minus half of SCREEN_BORDERS.x is above camera y plus
        // SCREEN_BORDERS.y; with the camera at 0 and borders of (4, 6), that is any y above 8.
        return position.y - MetaData.SCREEN_BORDERS.x / 2f > Camera.main.transform.position.y + MetaData.SCREEN_BORDERS.y;
    }

    public void createBubbleLinkedToObjectAt(int object_id, Vector2 position)
    {
        GameObject bubble = createObjectOfTypeAt(BUBBLES.BUBBLE_1, position);
        bubble.transform.localScale = new Vector3(DEFAULT_BUBBLE_SCALE_SIZE, DEFAULT_BUBBLE_SCALE_SIZE, 1f);
        // Dictionary.Add throws on a duplicate key, so an existing link is dropped first and the
        // id then points to the new bubble.
        if(bubble_links.ContainsKey(object_id))
        {
            bubble_links.Remove(object_id);
        }
        bubble_links.Add(object_id, bubble);
    }

    public void resizeBubble(int linked_object_id, float scale_difference)
    {
        if(bubble_links.ContainsKey(linked_object_id))
        {
            GameObject bubble = bubble_links[linked_object_id];
            Vector3 scale = bubble.transform.localScale;
            // Adds the difference to both axes: 0.4 plus 0.1 gives 0.5, and a negative value
            // shrinks it; z stays 1.
            bubble.transform.localScale = new Vector3(scale.x + scale_difference, scale.y + scale_difference, 1);
        }
    }

    public void bubbleToReserve(int linked_object_id)
    {
        if(bubble_links.ContainsKey(linked_object_id))
        {
            removeObject(bubble_links[linked_object_id]);
            bubble_links.Remove(linked_object_id);
        }
    }

    public void resetLinks()
    {
        // Forgets all links without touching the bubbles themselves.
        bubble_links.Clear();
    }
}
