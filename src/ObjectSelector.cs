/*
 * Keeps a list of lockable, priced items with a browsing cursor and a separate active pick.
 * Subclasses fill the list in initObjects, which the constructor calls after creating the empty
 * list. next and previous move the cursor, unlock spends currency on the item under it, and pick
 * tries to make that item active.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ObjectSelector<E> where E : struct
{
    protected int current_selection_position;
    protected List<ObjectShell<E>> objects_list;

    private ObjectShell<E> active;

    protected abstract void initObjects();

    protected abstract void noteUnlock();

    protected abstract void notePick();

    public ObjectSelector()
    {
        init();
        initObjects();
    }

    private void init()
    {
        objects_list = new List<ObjectShell<E>>();
        current_selection_position = -1;
    }

    protected void add(ObjectShell<E> obj)
    {
        objects_list.Add(obj);
    }

    protected bool setPickedObject(int picked_object_id)
    {
        current_selection_position = picked_object_id;

        bool succeed;

        // Without a previous pick the fallback is index 0; the previous pick's Id is used as a
        // list index.
        int last_active_id = 0;
        if (active != null)
        {
            last_active_id = active.Id;
        }

        active = objects_list[picked_object_id];

        succeed = !active.IsLocked;

        // A locked choice reverts to the previous pick, and the result tells whether that one is
        // unlocked; the cursor keeps the new position either way.
        if (!succeed)
        {
            active = objects_list[last_active_id];
            succeed = !active.IsLocked;
        }

        return succeed;
    }

    public ObjectShell<E> next()
    {
        // Wraps around: with three items, 2 goes to 0. From the initial -1, next gives 0 and
        // previous gives the last item.
        current_selection_position = (current_selection_position + 1) % objects_list.Count;
        return objects_list[current_selection_position];
    }

    public ObjectShell<E> previous()
    {
        current_selection_position--;

        if(current_selection_position < 0)
        {
            current_selection_position = objects_list.Count - 1;
        }

        return objects_list[current_selection_position];
    }

    public ObjectShell<E> current()
    {
        return objects_list[current_selection_position];
    }

    public void unlock()
    {
        GameCurrencyHelper game_currency_helper = GameObject.Find("GameEngine").GetComponent<GameCurrencyHelper>();
        ObjectShell<E> current_shell = current();
        // Both checks must pass, a balance of at least the price and changeGameCurrency accepting
        // the deduction; only then is the item unlocked, noted and picked.
        if (game_currency_helper.getGameCurrency() >= current_shell.Price && game_currency_helper.changeGameCurrency(-current_shell.Price))
        {
            current_shell.IsLocked = false;
            noteUnlock();
            pick();
        }
    }

    public void pick()
    {
        setPickedObject(current_selection_position);

        // A locked item falls back to the last pick, so only an unlocked one is noted.
        if (!current().IsLocked) notePick();
    }

    public E getActiveObjectType()
    {
        return active.Type;
    }
}
