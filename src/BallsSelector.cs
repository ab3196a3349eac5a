/*
 * Defines the purchasable ball list for the selector base class. Each ball's unlock state comes
 * from PlayerPrefs and its price grows with its position, and unlocks and picks are written back
 * to PlayerPrefs through the base class's note hooks.
 */
using Assets.Code.game.core;
using UnityEngine;

public class BallsSelector : ObjectSelector<BALLS>{

    protected override void initObjects()
    {
        //prepare balls
        int i = 0;
        // The beach ball at position 0 costs nothing and is passed unlocked, which makes it the
        // fallback pick.
        add(new ObjectShell<BALLS>(i, BALLS.BEACH, "Beach ball", 0, false));

        // Arguments are evaluated left to right, so ++i sets the position before the price and
        // prefs key read it. Each price adds i times PRICE_MULTIPLIER to the previous ball's
        // price, so with a multiplier of 100 the prices run 100, 300, 600, 1000. A ball stays
        // locked until its key holds a nonzero value.
        add(new ObjectShell<BALLS>(++i, BALLS.COOKIE, "Cookie",
        i*GameMetaData.PRICE_MULTIPLIER + objects_list[i - 1].Price,
        PlayerPrefs.GetInt(GameKeys.BALL_PREFIX + i, 0) == 0));

        add(new ObjectShell<BALLS>(++i, BALLS.BALLOON, "Balloon",
        i*GameMetaData.PRICE_MULTIPLIER + objects_list[i - 1].Price,
        PlayerPrefs.GetInt(GameKeys.BALL_PREFIX + i, 0) == 0));

        add(new ObjectShell<BALLS>(++i, BALLS.SHIELD, "Shield",
        i*GameMetaData.PRICE_MULTIPLIER + objects_list[i - 1].Price,
        PlayerPrefs.GetInt(GameKeys.BALL_PREFIX + i, 0) == 0));

        add(new ObjectShell<BALLS>(++i, BALLS.BASKET, "Basketball",
        i*GameMetaData.PRICE_MULTIPLIER + objects_list[i - 1].Price,
        PlayerPrefs.GetInt(GameKeys.BALL_PREFIX + i, 0) == 0));

        add(new ObjectShell<BALLS>(++i, BALLS.YARN, "Yarn",
        i*GameMetaData.PRICE_MULTIPLIER + objects_list[i - 1].Price,
        PlayerPrefs.GetInt(GameKeys.BALL_PREFIX + i, 0) == 0));

        add(new ObjectShell<BALLS>(++i, BALLS.GRASS, "Grass",
        i*GameMetaData.PRICE_MULTIPLIER + objects_list[i - 1].Price,
        PlayerPrefs.GetInt(GameKeys.BALL_PREFIX + i, 0) == 0));

        add(new ObjectShell<BALLS>(++i, BALLS.DONUT, "Donut",
        i*GameMetaData.PRICE_MULTIPLIER + objects_list[i - 1].Price,
        PlayerPrefs.GetInt(GameKeys.BALL_PREFIX + i, 0) == 0));

        add(new ObjectShell<BALLS>(++i, BALLS.WATERMELON, "Watermelon",
        i*GameMetaData.PRICE_MULTIPLIER + objects_list[i - 1].Price,
        PlayerPrefs.GetInt(GameKeys.BALL_PREFIX + i, 0) == 0));

        // If the saved pick is rejected, the first ball is tried; the error is logged only when
        // both fail.
        if (!setPickedObject(PlayerPrefs.GetInt(GameKeys.PICKED_BALL,0)) && !setPickedObject(0))
        {
            Debug.LogError("FATAL ERROR!!! CAN'T PICK BALL!!!");
        }
    }

    protected override void noteUnlock()
    {
        PlayerPrefs.SetInt(GameKeys.BALL_PREFIX + current_selection_position, 1);
        PlayerPrefs.Save();
    }

    protected override void notePick()
    {
        PlayerPrefs.SetInt(GameKeys.PICKED_BALL, current_selection_position);
        PlayerPrefs.Save();
    }

    public int totalBallsUnlocked()
    {
        int total_unlocked = 0;
        foreach (ObjectShell<BALLS> ball in objects_list)
        {
            if (!ball.IsLocked)
            {
                total_unlocked++;
            }
        }
        return total_unlocked;
    }

}
