using UnityEngine;
using System.Collections.Generic;
using Assets.Code.game.core;
using Assets.Code.util;

/// <summary>
/// Базовый класс для производства и удаления игровых объектов.
/// </summary>
/// <typeparam name="E">енам с типама объектов</typeparam>
public abstract class GameObjectsHandler<E> where E : struct
{
    /// <summary>
    /// Набор типов.
    /// </summary>
    private List<E> templates_types;

    /// <summary>
    /// Словарь имеющихся объектов. Для определения типа по его instance id.
    /// </summary>
    private Dictionary<int, E> object_types;

    /// <summary>
    /// Словарь загруженных объектов по типу.
    /// </summary>
    private Dictionary<E, GameObject> templates;

    /// <summary>
    /// Объекты в запаснике
    /// </summary>
    private Dictionary<E, List<GameObject>> storage;

    /// <summary>
    /// Активные объекты.
    /// </summary>
    private List<GameObject> active_objects;

    /// <summary>
    /// Загрузка доступных типов объектов.
    /// </summary>
    protected abstract void loadTemplates();

    /// <summary>
    /// Вычисляет, нужно ли удалить объект
    /// </summary>
    /// <param name="position">позиция объекта</param>
    /// <returns>нужно ли удалить объект</returns>
    protected abstract bool needRemove(Vector2 position);

    /// <summary>
    /// Конструктор.
    /// </summary>
    public GameObjectsHandler()
    {
        init();
    }

    /// <summary>
    /// Инициализация.
    /// </summary>
    private void init()
    {
        templates_types = new List<E>();
        object_types = new Dictionary<int, E>();
        templates = new Dictionary<E, GameObject>();
        storage = new Dictionary<E, List<GameObject>>();
        active_objects = new List<GameObject>();
        // This runs from the base constructor before any subclass constructor body. Overrides must
        // not depend on subclass fields set there.
        loadTemplates();
    }

    /// <summary>
    /// Добавить объект с типом.
    /// </summary>
    /// <param name="type">тип</param>
    /// <param name="template">объект</param>
    protected void addTemplate(E type, GameObject template)
    {
        // A duplicate type is ignored silently, and the first template wins.
        if (!templates_types.Contains(type))
        {
            templates.Add(type, template);
            templates_types.Add(type);
        }
    }

    /// <summary>
    /// Создаёт объект случайного типа в случайной точке рабочей зоны.
    /// </summary>
    public GameObject createObjectOfRandomTypeInRandomPointOfArea(float x_left, float y_top, float x_right, float y_bottom)
    {
        float x_center = (x_left + x_right) / 2;
        float y_center = (y_top + y_bottom) / 2;
        // The point is uniform around the centre within the half extents. For x from -2 to 4 the
        // centre is 1, spread ±3.
        return createObjectOfRandomTypeAt(new Vector2(x_center + UsefulUtils.getRandomPartOfValuePlusOrMinus(x_right - x_center),
			                                          y_center + UsefulUtils.getRandomPartOfValuePlusOrMinus(y_top - y_center)));
    }

    /// <summary>
    /// Создаёт объект случайного типа в указанной точке.
    /// </summary>
    public GameObject createObjectOfRandomTypeAt(Vector2 position)
    {
        GameObject go = null;
        if (templates_types.Count > 0)
        {
            // Returns null when no templates are loaded.
            go = createObjectOfTypeAt(templates_types[UsefulUtils.randomValue(templates_types.Count)], position);
        }
        return go;
    }

    /// <summary>
    /// Создаёт объект указанного типа в указанной точке.
    /// </summary>
    public GameObject createObjectOfTypeAt(E type, Vector2 position)
    {
        GameObject go = null;
        GameObject template;
        if (templates_types.Contains(type))
        {
            bool isCreated = false;
            if (storage.ContainsKey(type))
            {
				List<GameObject> reserveObjects = storage[type];
                if (reserveObjects.Count > 0)
                {
                    // Reuse takes the oldest reserved object. Its scale was reset to 1 on removal,
                    // so callers must rescale it.
                    go = reserveObjects[0];
                    reserveObjects.RemoveAt(0);
                    go.transform.position = new Vector3(position.x, position.y, 0);
					go.SetActive(true);
                    isCreated = true;
                }
            }
            if (!isCreated)
            {
                template = templates[type];
                go = ObjectSpawner.InstantiateGameObject(template, new Vector3(position.x, position.y, 0), template.name);
				// Only spawned objects are registered by instance id. Destroying them on return
				// relies on this entry.
				object_types.Add(go.GetInstanceID(), type);
            }
			active_objects.Add(go);
        }
		// Returns null for a type that was never registered.
		return go;
    }

    /// <summary>
    /// Проверяет, пора ли удалять объект.
    /// </summary>
    public void checkNeedRemove()
    {
		if(active_objects.Count > 0)
		{
			// Candidates are collected first because removeObject edits active_objects, which
			// can't change during the foreach.
			HashSet<GameObject> remove_list = new HashSet<GameObject>();
			foreach (GameObject go in active_objects)
			{
                if (needRemove(go.transform.position))
				{
					remove_list.Add(go);
				}
			}
			if(remove_list.Count > 0)
			{
				foreach(GameObject go in remove_list)
				{
					removeObject(go);
				}
			}
		}
    }

	/// <summary>
	/// Убирает объект.
	/// </summary>
	/// <param name="remove_object">убираемый объект.</param>
	protected void removeObject(GameObject remove_object)
	{
		remove_object.SetActive(false);
		active_objects.Remove(remove_object);
        // сброс скейла для всех
        remove_object.transform.localScale = new Vector3(1, 1, 1);
        // Deactivation and scale reset come before storing, so a reused object comes back hidden
        // at scale 1 until createObjectOfTypeAt re-enables it.
        putInStorage(remove_object);
	}

	/// <summary>
	/// Помещает объект с запасник
	/// </summary>
	/// <param name="object_to_storage">объект</param>
	private void putInStorage(GameObject object_to_storage)
	{
        if (object_types.ContainsKey(object_to_storage.GetInstanceID()))
        {
			E type = object_types[object_to_storage.GetInstanceID()];
			if(!storage.ContainsKey(type))
			{
				storage.Add(type, new List<GameObject>());
			}
			storage[type].Add(object_to_storage);
		}
		else
		{
			// Objects with no registered type can't be pooled, so they are destroyed instead.
			ObjectSpawner.DestroyGameObject(object_to_storage);
		}

	}

	/// <summary>
	/// Переносит активные объекты в запасник
	/// </summary>
	public void putAllInStorage()
	{
		if(active_objects.Count > 0)
		{
            // A copy is taken because removeObject shrinks active_objects during the loop.
            HashSet<GameObject> reserved_list = new HashSet<GameObject>(active_objects);
			foreach(GameObject go in reserved_list)
			{
				removeObject(go);
			}
		}
	}

    /// <summary>
    /// Передвигает все активные объекты на определённую величину.
    /// </summary>
    /// <param name="translate_vector">вектор трансляции</param>
    /// <param name="autocheck_remove">автопроверка удаления</param>
    public void translate(Vector3 translate_vector, bool autocheck_remove)
    {
		if(active_objects.Count > 0)
		{
            foreach (GameObject go in active_objects)
            {
                go.transform.Translate(translate_vector);
            }
		}
		if (autocheck_remove)
        {
            checkNeedRemove();
        }
    }

    /// <summary>
    /// Узнать тип объекта по айдишнику.
    /// </summary>
    /// <param name="instance_id">айдишник</param>
    /// <returns>тип</returns>
    protected E getObjectType(int instance_id)
    {
        return object_types[instance_id];
    }

    /// <summary>
    /// Очистка списков.
    /// </summary>
    public void destroyAll()
    {
		// Clearing types means objects spawned later get new entries. Handles to old objects
		// become invalid once destroyed.
		object_types.Clear();
		List<GameObject> all = new List<GameObject>();
		foreach(E type in storage.Keys)
		{
			all.AddRange(storage[type]);
		}
		all.AddRange(active_objects);
		storage.Clear();
		active_objects.Clear();

		foreach(GameObject go in all)
		{
			ObjectSpawner.DestroyGameObject(go);
		}
    }

    protected List<GameObject> ActiveObjects
    {
        get
        {
            // Returns the live list, not a copy. Subclasses may reorder it, as sort does, but
            // adding or removing bypasses the pool bookkeeping.
            return active_objects;
        }
    }
}
