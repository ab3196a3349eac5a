/*
 * Maps each MATERIAL value to a sprite through a singleton that loads all eight sprites from
 * Resources when the class is first used, so later lookups are plain dictionary reads.
 */
using UnityEngine;
using System.Collections.Generic;

public enum MATERIAL{ SPEED, GRAVITY, SIZE, BOUNCE, TIME, PENCIL_1, PENCIL_2, PENCIL_3 }

public class MaterialHandler {

    private Dictionary<MATERIAL, Sprite> materials;

    private MaterialHandler(){
        init();
    }

    private static MaterialHandler instance = new MaterialHandler();

    private void init(){
        materials = new Dictionary<MATERIAL, Sprite>();
        materials.Add(MATERIAL.SPEED, Resources.Load<Sprite>("Images/b_speed"));
        materials.Add(MATERIAL.GRAVITY, Resources.Load<Sprite>("Images/b_gravity2"));
        materials.Add(MATERIAL.SIZE, Resources.Load<Sprite>("Images/b_size"));
        materials.Add(MATERIAL.BOUNCE, Resources.Load<Sprite>("Images/b_bounce4"));
        materials.Add(MATERIAL.TIME, Resources.Load<Sprite>("Images/b_time2"));
        materials.Add(MATERIAL.PENCIL_1, Resources.Load<Sprite>("Images/b_pencil_1"));
        materials.Add(MATERIAL.PENCIL_2, Resources.Load<Sprite>("Images/b_pencil_2"));
        materials.Add(MATERIAL.PENCIL_3, Resources.Load<Sprite>("Images/b_pencil_3"));
    }

    public static MaterialHandler getInstance(){
        return instance;
    }

    /// <summary>
    /// Every MATERIAL value has an entry, so the lookup cannot miss a key; a sprite missing from
    /// Resources comes back as null.
    /// </summary>
    public Sprite get(MATERIAL type){
        return materials[type];
    }

}
