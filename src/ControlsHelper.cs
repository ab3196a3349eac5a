/*
 * Keeps the chosen control type in a singleton, stored in PlayerPrefs as 0 for accelerometer or 1
 * for touch through a pair of lookup tables, and tracks whether the current touch began over a
 * menu.
 */
using UnityEngine;
using System.Collections.Generic;

//CONTROL ONLY FOR ANDROID
public enum CONTROL_TYPE{ACCELEROMETER, TOUCH}

public class ControlsHelper {

	private const string CONTROL_TYPE_PREFS_KEY = "control_type";

	private Dictionary<int, CONTROL_TYPE> value_type;
	private Dictionary<CONTROL_TYPE, int> type_value;
	private CONTROL_TYPE type;

	//touch controls
	private bool touch_lock;

	private ControlsHelper(){
		init();
	}

	private static ControlsHelper instance = new ControlsHelper();

	public static ControlsHelper getInstance(){
		return instance;
	}

	private void init(){
        // Touch input starts locked until a touch begins outside a menu.
        touch_lock = true;
		initTypes();
		// The stored value must be 0 or 1, the only keys of value_type; a missing key reads as 0,
		// accelerometer.
		type = value_type[PlayerPrefs.GetInt(CONTROL_TYPE_PREFS_KEY, 0)];
	}

	private void initTypes(){
		value_type = new Dictionary<int, CONTROL_TYPE>();
		type_value = new Dictionary<CONTROL_TYPE, int>();
		putType(CONTROL_TYPE.ACCELEROMETER, 0);
		putType(CONTROL_TYPE.TOUCH, 1);
	}

	private void putType(CONTROL_TYPE type, int value){
		value_type.Add(value, type);
		type_value.Add(type, value);
	}

	public void setControlType(CONTROL_TYPE type){
		if (this.type != type){
			this.type = type;
			PlayerPrefs.SetInt(CONTROL_TYPE_PREFS_KEY, type_value[this.type]);
			PlayerPrefs.Save();
		}
	}

	public void updateTouchLock(){
		if (Input.touchCount > 0)
		{
			Touch control_touch = Input.GetTouch(0);
			// Only the start of the first touch decides the lock, so it holds for the whole
			// gesture.
			if (control_touch.phase == TouchPhase.Began)
			{
                Vector2 touch_point = control_touch.position;
                touch_lock = GUIMaster.getInstance().isPointAtMenu(touch_point);
            }
		}
	}

	public CONTROL_TYPE Type { get{ return type; } }

	public bool TouchLock { get{ return touch_lock; } }

}
