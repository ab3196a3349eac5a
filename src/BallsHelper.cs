/*
 * Maps each BALLS value to its sprite through one singleton that loads all nine sprites from
 * Resources when the class is first used. Every enum value has an entry, though a sprite missing
 * from Resources is stored as null.
 */
using UnityEngine;
using System.Collections.Generic;

public enum BALLS{ COOKIE, BALLOON, SHIELD, DONUT, WATERMELON, GRASS, BEACH, YARN, BASKET }

public class BallsMaterialHandler {

    private Dictionary<BALLS, Sprite> balls_materials;

    private BallsMaterialHandler(){
        init();
    }

    private static BallsMaterialHandler instance = new BallsMaterialHandler();

    private void init()
    {
        balls_materials = new Dictionary<BALLS, Sprite>();
        balls_materials.Add(BALLS.BEACH, Resources.Load<Sprite>("Images/ball_1_4"));
        balls_materials.Add(BALLS.BASKET, Resources.Load<Sprite>("Images/ball_2_2"));
        balls_materials.Add(BALLS.BALLOON, Resources.Load<Sprite>("Images/ball_3_3"));
        balls_materials.Add(BALLS.COOKIE, Resources.Load<Sprite>("Images/ball_4_4"));
        balls_materials.Add(BALLS.SHIELD, Resources.Load<Sprite>("Images/ball_5_3"));
        balls_materials.Add(BALLS.DONUT, Resources.Load<Sprite>("Images/ball_6_1"));
        balls_materials.Add(BALLS.WATERMELON, Resources.Load<Sprite>("Images/ball_7_2"));
        balls_materials.Add(BALLS.GRASS, Resources.Load<Sprite>("Images/ball_8_3"));
        balls_materials.Add(BALLS.YARN, Resources.Load<Sprite>("Images/ball_9_1"));
    }

    public static BallsMaterialHandler getInstance(){
        return instance;
    }

    /// <summary>
    /// Looks the sprite up directly; an enum value added without a matching Add line would throw
    /// KeyNotFoundException here.
    /// </summary>
    public Sprite get(BALLS type){
        return balls_materials[type];
    }

}
