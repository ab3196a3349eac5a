/*
 * Keeps the game's boosters: the strengths saved in PlayerPrefs, the per-run and time-limited
 * bonuses, and the pooled pickup objects on the map. Callers sum the value layers through
 * getTotalBooster and call checkTimedBoostersTimeout on every tick. That tick drops expired timed
 * bonuses, rotates the boosters on the map, removes those that have left the view upward, and runs
 * the grow-then-shrink animation that begins when a booster is picked up. Removed objects are
 * deactivated and pooled by type, and createBoosterAt reuses them before it instantiates any new
 * ones.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Code.game.core;
using Assets.Code.util;

/// <summary>
/// The first eight members are in the same order as the random slots 0 to 7 in
/// getRandomBoosterType, and UNKNOWN serves as the "no type" result.
/// </summary>
public enum BOOSTER_TYPE { FORCE, GRAVITY, BOUNCE, TIME, SCALE, PENCIL_1, PENCIL_2, PENCIL_3, UNKNOWN }

public class BoosterManager {
	public const int BOOSTERS_NUM_START = 6;
	public const int BOOSTERS_NUM_MAX = 8;
	public const int BOOSTERS_NUM_INCREASE_RATE = 4;	//nem booster 4 emelet utan

	public const float SCALE_UP_STRENGTH = 15.0f;		//15.0f scale to 0.5+1.75 = 2.25 in 0.14s
	public const float SCALE_UP_LIMIT = 1.75f;			//1.75f
	public const float SCALE_DOWN_STRENGTH = 10.0f;		//10.0f scale to 0 in 0.09s

	public const string BOOSTER_KEY_FORCE = "b_force";
	public const string BOOSTER_KEY_GRAVITY = "b_gravity";
	public const string BOOSTER_KEY_BOUNCE = "b_bounce";
	public const string BOOSTER_KEY_TIME = "b_time";
	public const string BOOSTER_KEY_SCALE = "b_scale";
	public const string BOOSTER_KEY_PENCIL_1 = "b_pencil_1";
	public const string BOOSTER_KEY_PENCIL_2 = "b_pencil_2";
	public const string BOOSTER_KEY_PENCIL_3 = "b_pencil_3";

	private GameObject sparks;
	private ParticleSystem sparks_ps;

	/// <summary>
	/// Values loaded from and written back to PlayerPrefs; restart leaves them as they are.
	/// </summary>
	private Dictionary<BOOSTER_TYPE, float> constant_boosters;
	/// <summary>
	/// One value per type, replaced rather than added to, and cleared by restart.
	/// </summary>
	private Dictionary<BOOSTER_TYPE, float> temp_boosters;
	/// <summary>
	/// Every Booster added for a type counts at the same time, and getTimedBooster sums their
	/// values.
	/// </summary>
	private Dictionary<BOOSTER_TYPE, HashSet<Booster>> timed_boosters;

	private Dictionary<BOOSTER_TYPE, GameObject> booster_templates;
	/// <summary>
	/// Pool of inactive booster objects keyed by type, filled by putBoosterInStorage and read in
	/// FIFO order by createBoosterAt.
	/// </summary>
	private Dictionary<BOOSTER_TYPE, List<GameObject>> booster_storage;
	private HashSet<GameObject> active_boosters;
	/// <summary>
	/// Objects that are growing after pickup; at the limit they move to scale_down_boosters.
	/// </summary>
	private HashSet<GameObject> scale_up_boosters;
	private HashSet<GameObject> scale_down_boosters;
	
	//----------------------------------------------------------------------------------
	// singleton
	//----------------------------------------------------------------------------------

	private BoosterManager(){
		init();
	}

	/// <summary>
	/// Built in the static initializer, so init (and its GameObject.Find("sparks")) runs the first
	/// time the class is used, and a "sparks" object must exist in the scene by then.
	/// </summary>
	private static BoosterManager instance = new BoosterManager();
	
	public void destroyAll(){
		constant_boosters.Clear();
		temp_boosters.Clear();
		timed_boosters.Clear();

		scale_up_boosters.Clear();
		scale_down_boosters.Clear();
		
		// The objects are gathered before the collections are cleared, and only then destroyed.
		// The collections stay allocated, so the manager is still usable, but getConstantBooster
		// returns 0 for every type until changeConstantBooster sets a value again.
		List<GameObject> destroy_list = new List<GameObject>();
		foreach(BOOSTER_TYPE type in booster_storage.Keys){
			destroy_list.AddRange(booster_storage[type]);
		}
		destroy_list.AddRange(active_boosters);
		booster_storage.Clear();
		active_boosters.Clear();
		
		foreach(GameObject ob in destroy_list){
			ObjectSpawner.DestroyGameObject(ob);
		}
	}
	
	//----------------------------------------------------------------------------------
	// init / restart (tmp / permanent / timed boosters)
	//----------------------------------------------------------------------------------

	private void init(){
		// This must be created before the initConstantBooster calls, and those use Add, so each
		// type is loaded only once. Only the five non-pencil types are read from PlayerPrefs here.
		constant_boosters = new Dictionary<BOOSTER_TYPE, float>();
		
		//init the values of the boosters from player prefs
		initConstantBooster(BOOSTER_TYPE.FORCE, BOOSTER_KEY_FORCE);
		initConstantBooster(BOOSTER_TYPE.GRAVITY, BOOSTER_KEY_GRAVITY);
		initConstantBooster(BOOSTER_TYPE.BOUNCE, BOOSTER_KEY_BOUNCE);
		initConstantBooster(BOOSTER_TYPE.TIME, BOOSTER_KEY_TIME);
		initConstantBooster(BOOSTER_TYPE.SCALE, BOOSTER_KEY_SCALE);
		
		resetTimedBoosters();
		initBoosterTemplates();
		initParticles();
	}
	
	private void initParticles(){
		sparks = GameObject.Find("sparks");
		sparks_ps = sparks.GetComponent<ParticleSystem>();
	}
	
	private void initBoosterTemplates(){
		booster_templates = new Dictionary<BOOSTER_TYPE, GameObject>();
		
		loadBoosterTemplate(BOOSTER_TYPE.FORCE);
		loadBoosterTemplate(BOOSTER_TYPE.GRAVITY);
		loadBoosterTemplate(BOOSTER_TYPE.BOUNCE);
		loadBoosterTemplate(BOOSTER_TYPE.TIME);
		loadBoosterTemplate(BOOSTER_TYPE.SCALE);
		loadBoosterTemplate(BOOSTER_TYPE.PENCIL_1);
		loadBoosterTemplate(BOOSTER_TYPE.PENCIL_2);
		loadBoosterTemplate(BOOSTER_TYPE.PENCIL_3);

		booster_storage = new Dictionary<BOOSTER_TYPE, List<GameObject>>();
		active_boosters = new HashSet<GameObject>();

		scale_up_boosters = new HashSet<GameObject>();
		scale_down_boosters = new HashSet<GameObject>();
	}

	/// <summary>
	/// Disabling the collider stops a second pickup while the booster is growing. The object stays
	/// in active_boosters until checkBoostersScaleDown calls removeBooster on it.
	/// </summary>
	public void boosterPickedUp(GameObject booster){
		booster.GetComponent<CircleCollider2D>().enabled = false;
		scale_up_boosters.Add(booster);
		AudioHelper.getInstance().play(SOUND.BOOSTER_2);
	}

	/// <summary>
	/// Sends every booster on the map into the same grow-and-shrink animation as a pickup, and
	/// plays the sound once for all of them.
	/// </summary>
	public void removeAllBoosters(){
		foreach(GameObject booster in active_boosters){
			booster.GetComponent<CircleCollider2D>().enabled = false;
			scale_up_boosters.Add(booster);
		}
		AudioHelper.getInstance().play(SOUND.BOOSTER_2);
	}

	private void loadBoosterTemplate(BOOSTER_TYPE type){
		// The prefab path is built from the type's key, so the template for FORCE is
		// "Prefabs/b_force".
		booster_templates.Add(type, Resources.Load<GameObject>("Prefabs/"+getBoosterKeyByType(type)));
	}

	private BOOSTER_TYPE getRandomBoosterType(int stage){
		BOOSTER_TYPE booster_type;
		// Picks a slot from the stage: one more candidate opens every BOOSTERS_NUM_INCREASE_RATE
		// stages (integer division). At stage 9 the bound is 6 + 9/4 = 8. A bound above
		// BOOSTERS_NUM_MAX is clamped to 8, so every slot 0 to 7 stays in the draw.
		int boosters_num = BoosterManager.BOOSTERS_NUM_START + (stage/BoosterManager.BOOSTERS_NUM_INCREASE_RATE);
		if(boosters_num > BoosterManager.BOOSTERS_NUM_MAX){
			boosters_num = BoosterManager.BOOSTERS_NUM_MAX;
		}
		int rand_booster_num = UsefulUtils.randomValue(boosters_num);
		switch(rand_booster_num){
		case 0:
			booster_type = BOOSTER_TYPE.FORCE;
			break;
		case 1:
			booster_type = BOOSTER_TYPE.GRAVITY;
			break;
		case 2:
			booster_type = BOOSTER_TYPE.BOUNCE;
			break;
		case 3:
			booster_type = BOOSTER_TYPE.TIME;
			break;
		case 4:
			booster_type = BOOSTER_TYPE.SCALE;
			break;
		case 5:
			booster_type = BOOSTER_TYPE.PENCIL_1;
			break;
		case 6:
			booster_type = BOOSTER_TYPE.PENCIL_2;
			break;
		case 7:
			booster_type = BOOSTER_TYPE.PENCIL_3;
			break;
		// Anything unexpected maps to UNKNOWN, which createRandomBoosterAt skips.
		default :
			booster_type = BOOSTER_TYPE.UNKNOWN;
			break;
		}
		return booster_type;
	}

	public void createRandomBoosterAt(int stage, Vector2 position){
		BOOSTER_TYPE booster_type = getRandomBoosterType(stage);
		// UNKNOWN has no entry in booster_templates, so passing it to createBoosterAt would fail
		// on the template lookup.
		if(booster_type != BOOSTER_TYPE.UNKNOWN){
			createBoosterAt(booster_type, position);
		}
	}

	public void createBoosterAt(BOOSTER_TYPE type, Vector2 position){
		GameObject new_booster = null;

		//using a stored booster
		if(booster_storage.ContainsKey(type)){
			List<GameObject> storage_for_type = booster_storage[type];
			if(storage_for_type != null && storage_for_type.Count > 0){
				// A pooled object already has scale 0.5 and an enabled collider, because
				// removeBooster resets both before storing it.
				new_booster = storage_for_type[0];
				storage_for_type.RemoveAt(0);
				new_booster.transform.position = new Vector3(position.x, position.y, 0);
				new_booster.SetActive(true);
				active_boosters.Add(new_booster);
			}
		}

		//creating a new booster
		if(new_booster == null){
			GameObject booster_template = booster_templates[type];
			// The template's name is passed on so that putBoosterInStorage can later map the
			// object's name back to its type. If the name matches none of the keys, the object is
			// never pooled.
			new_booster = ObjectSpawner.InstantiateGameObject(booster_template, new Vector3(position.x, position.y, 0), booster_template.name);
			active_boosters.Add(new_booster);
		}

		//create the bubble
		if(new_booster != null){
			// The bubble is tied to the booster's instance ID, which is the same ID that
			// resizeBubble and bubbleToReserve use later.
			BubblesHandler.getInstance().createBubbleLinkedToObjectAt(new_booster.GetInstanceID(), position);
		}
	}

	//----------------------------------------------------------------------------------
	// manipulating the booster times
	//----------------------------------------------------------------------------------
	
	public static BoosterManager getInstance(){
		return instance;
	}
	
	private void initConstantBooster(BOOSTER_TYPE type, string key_name){
		constant_boosters.Add(type, PlayerPrefs.GetFloat(key_name, 0));
	}
	
	private void resetTimedBoosters(){
		if(temp_boosters == null){
			temp_boosters = new Dictionary<BOOSTER_TYPE, float>();
		}else{
			temp_boosters.Clear();
		}
		
		if(timed_boosters == null){
			timed_boosters = new Dictionary<BOOSTER_TYPE, HashSet<Booster>>();
		}else{
			timed_boosters.Clear();
		}
	}

	public float getConstantBooster(BOOSTER_TYPE type){
		float value = 0;
		// Missing types, such as the pencils before any changeConstantBooster call, give 0.
		if(constant_boosters.ContainsKey(type)){
			value += constant_boosters[type];
		}
		return value;
	}
	public float getTempBooster(BOOSTER_TYPE type){
		float value = 0;
		if(temp_boosters.ContainsKey(type)){
			value += temp_boosters[type];
		}
		return value;
	}
	public float getTimedBooster(BOOSTER_TYPE type){
		float value = 0;
		if(timed_boosters.ContainsKey(type)){
			HashSet<Booster> boosters_for_type = timed_boosters[type];
			// Several timed bonuses of one type stack. Two active GRAVITY bonuses of 0.2 and 0.3
			// give 0.5.
			if(boosters_for_type != null && boosters_for_type.Count > 0){
				foreach(Booster booster in boosters_for_type){
					value += booster.Value;
				}
			}
		}
		return value;
	}
	/// <summary>
	/// Sums the saved, per-run and timed layers. A saved 1.0, a temp 0.5 and one timed 0.25 give
	/// 1.75.
	/// </summary>
	public float getTotalBooster(BOOSTER_TYPE type){
		float value = 0;
		value += getConstantBooster(type);
		value += getTempBooster(type);
		value += getTimedBooster(type);
		return value;
	}
	
	//----------------------------------------------------------------------------------
	//  changes
	//----------------------------------------------------------------------------------

	private BOOSTER_TYPE getBoosterTypeByKey(string key){
		BOOSTER_TYPE type = BOOSTER_TYPE.UNKNOWN;
		if(key == BOOSTER_KEY_FORCE){
			type = BOOSTER_TYPE.FORCE;
		} else if(key == BOOSTER_KEY_GRAVITY){
			type = BOOSTER_TYPE.GRAVITY;
		} else if(key == BOOSTER_KEY_BOUNCE){
			type = BOOSTER_TYPE.BOUNCE;
		} else if(key == BOOSTER_KEY_TIME){
			type = BOOSTER_TYPE.TIME;
		} else if(key == BOOSTER_KEY_SCALE){
			type = BOOSTER_TYPE.SCALE;
		} else if(key == BOOSTER_KEY_PENCIL_1){
			type = BOOSTER_TYPE.PENCIL_1;
		} else if(key == BOOSTER_KEY_PENCIL_2){
			type = BOOSTER_TYPE.PENCIL_2;
		} else if(key == BOOSTER_KEY_PENCIL_3){
			type = BOOSTER_TYPE.PENCIL_3;
		}
		return type;
	}

	private string getBoosterKeyByType(BOOSTER_TYPE type){
		string key;
		switch(type){
		case BOOSTER_TYPE.FORCE :
			key = BOOSTER_KEY_FORCE;
			break;
		case BOOSTER_TYPE.GRAVITY :
			key = BOOSTER_KEY_GRAVITY;
			break;
		case BOOSTER_TYPE.BOUNCE :
			key = BOOSTER_KEY_BOUNCE;
			break;
		case BOOSTER_TYPE.TIME :
			key = BOOSTER_KEY_TIME;
			break;
		case BOOSTER_TYPE.SCALE :
			key = BOOSTER_KEY_SCALE;
			break;
		case BOOSTER_TYPE.PENCIL_1 :
			key = BOOSTER_KEY_PENCIL_1;
			break;
		case BOOSTER_TYPE.PENCIL_2 :
			key = BOOSTER_KEY_PENCIL_2;
			break;
		case BOOSTER_TYPE.PENCIL_3 :
			key = BOOSTER_KEY_PENCIL_3;
			break;
		default :
			key = "unknown";
			break;
		}
		return key;
	}
	public void changeConstantBooster(BOOSTER_TYPE type, float value){
		// PlayerPrefs is written and saved before memory is updated. The indexer adds a missing
		// type or replaces its value, and UNKNOWN is saved under "unknown".
		PlayerPrefs.SetFloat(getBoosterKeyByType(type), value);
		PlayerPrefs.Save();
		constant_boosters[type] = value;
	}
	
	public void changeTempBooster(BOOSTER_TYPE type, float value){
		temp_boosters[type] = value;
	}
	
	public void addTimedBooster(BOOSTER_TYPE type, float boosterLength, float value){
		if(!timed_boosters.ContainsKey(type)){
			timed_boosters.Add(type, new HashSet<Booster>());
		}
		// The start time is the current MetaData.GAME_TIME, which checkTimedBoostersTimeout
		// compares against on later ticks.
		timed_boosters[type].Add(new Booster(type, false, MetaData.GAME_TIME, boosterLength, value));
	}

	/// <summary>
	/// Returns each type that lost at least one timed bonus on this call, so callers can react to
	/// those types only. A type whose set becomes empty stays as a key and sums to 0.
	/// </summary>
	public HashSet<BOOSTER_TYPE> checkTimedBoostersTimeout(){
		HashSet<BOOSTER_TYPE> removedBoosters = new HashSet<BOOSTER_TYPE>();
		
		if(timed_boosters != null && timed_boosters.Count > 0){
			HashSet<Booster> values;
			HashSet<Booster> deleteset = new HashSet<Booster>();
			//collect values
			foreach(BOOSTER_TYPE type in timed_boosters.Keys){
				values = timed_boosters[type];
				// One delete set is reused for each type, because items can't be removed from
				// values while it is being enumerated.
				deleteset.Clear();
				
				foreach(Booster booster in values){
					// The test is strict. With a start of 10 and a length of 5, the bonus survives
					// at GAME_TIME 15 and is removed at 15.01.
					if(booster.StartTime + booster.BoosterLength < MetaData.GAME_TIME){
						deleteset.Add(booster);
					}
				}
				
				if(deleteset.Count > 0){
					foreach(Booster booster in deleteset){
						values.Remove(booster);
					}
					removedBoosters.Add(type);
				}
			}
		}
		// Map boosters are checked first. Scaling then runs shrink before grow, so a booster that
		// reaches the limit on this call starts shrinking on the next one.
		checkOnMapBoosters();
		checkBoostersScale();
		return removedBoosters;
	}

	private void checkBoostersScale(){
		checkBoostersScaleDown();
		checkBoostersScaleUp();
	}
	private void checkBoostersScaleUp(){
		if(scale_up_boosters.Count > 0){
			HashSet<GameObject> remove_from_scale_up = new HashSet<GameObject>();
			// The growth is scaled by frame time. At 60 fps it is about 15 × 0.0167 = 0.25 per
			// call, so a booster starting at 0.5 reaches 1.75 on the fifth call and is clamped
			// there.
			float scale_addition = SCALE_UP_STRENGTH * Time.deltaTime;
			foreach(GameObject booster in scale_up_boosters){
				float scale = booster.transform.localScale.x;
				scale += scale_addition;
				if(scale < SCALE_UP_LIMIT){
					booster.transform.localScale = new Vector3(scale, scale, 0);
					// The linked bubble grows by 0.35 of the booster's step.
					BubblesHandler.getInstance().resizeBubble(booster.GetInstanceID(), 0.35f*scale_addition);
				}else{
					booster.transform.localScale = new Vector3(SCALE_UP_LIMIT, SCALE_UP_LIMIT, 1);
					remove_from_scale_up.Add(booster);

					sparks.transform.position = booster.transform.position;
					// The single sparks emitter is moved to each booster that finishes growing and
					// emits 15 particles there.
					sparks_ps.Emit(15);

					BubblesHandler.getInstance().bubbleToReserve(booster.GetInstanceID());
				}
			}

			//can't alter a collection while enumerating over it
			if(remove_from_scale_up.Count > 0){
				foreach(GameObject booster in remove_from_scale_up){
					scale_up_boosters.Remove(booster);
					scale_down_boosters.Add(booster);
				}
			}
		}
	}
	
	private void checkBoostersScaleDown(){
		if(scale_down_boosters.Count > 0){
			HashSet<GameObject> remove_from_scale_down = new HashSet<GameObject>();
			// At 60 fps the step is about 0.167, so shrinking from 1.75 takes 11 calls, and the
			// booster is removed on the call where the scale reaches 0 or less.
			float scale_subtraction = SCALE_DOWN_STRENGTH * Time.deltaTime;
			foreach(GameObject booster in scale_down_boosters){
				float scale = booster.transform.localScale.x;
				scale -= scale_subtraction;
				if(scale > 0){
					booster.transform.localScale = new Vector3(scale, scale, 0);
				}else{
					// removeBooster takes the object out of active_boosters and pools it. It does
					// not touch this set, which is why the object is removed from it after the
					// loop.
					removeBooster(booster);
					remove_from_scale_down.Add(booster);
				}
			}

			//can't alter a collection while enumerating over it
			if(remove_from_scale_down.Count > 0){
				foreach(GameObject booster in remove_from_scale_down){
					scale_down_boosters.Remove(booster);
				}
			}
		}
	}

	private void checkOnMapBoosters(){
		if(active_boosters.Count > 0){
			HashSet<GameObject> remove_from_map = new HashSet<GameObject>();
			float wobble = getCurrentFrameAngle();
			foreach(GameObject booster in active_boosters){
				// A booster is removed once it is more than 1.5 times SCREEN_BORDERS.y above the
				// camera's y.
				if(booster.transform.position.y > Camera.main.transform.position.y + (MetaData.SCREEN_BORDERS.y*1.5f)){
					remove_from_map.Add(booster);
				} else {
					//sprite
					booster.transform.eulerAngles = new Vector3(0,wobble, wobble/2);
				}
			}
			
			//can't alter a collection while enumerating over it
			if(remove_from_map.Count > 0){
				foreach(GameObject booster in remove_from_map){
					removeBooster(booster);
				}
			}
		}
	}
	
	/// <summary>
	/// Triangle wave made of four 0.5 s segments, so one period lasts 2 s and the angle stays
	/// between -20 and 20. At GAME_TIME 0.7, time_inframe is 0.2 and the segment is 1, so the angle
	/// is (0.5 − 0.2) × 40 = 12.
	/// </summary>
	private float getCurrentFrameAngle(){
		float angle = 0;
		float frame = 0.5f;
		float agility = 40;
		
		float time_inframe = MetaData.GAME_TIME % frame;
		int modulo = (int)((MetaData.GAME_TIME/frame) %4);
		if(modulo == 0){
			angle = time_inframe;
		}else if(modulo == 1){
			angle = frame - time_inframe;
		}else if(modulo == 2){
			angle = -time_inframe;
		}else if(modulo == 3){
			angle = -frame + time_inframe;
		}
		
		angle *= agility;
		return angle;
	}

	/// <summary>
	/// Keeps the saved values and the pool. It clears temp and timed bonuses and returns every
	/// active booster to storage.
	/// </summary>
	public void restart(){
		resetTimedBoosters();
		// Boosters in the middle of growing or shrinking are dropped from the animation here.
		scale_up_boosters.Clear();
		scale_down_boosters.Clear();
		if(active_boosters.Count > 0){
			// A copy is needed because removeBooster removes items from active_boosters while this
			// loop runs.
			HashSet<GameObject> all_active_boosters = new HashSet<GameObject>(active_boosters);
			foreach(GameObject booster in all_active_boosters){
				removeBooster(booster);
			}
			all_active_boosters = null;
		}
	}

	public void removeBooster(GameObject booster){
		booster.SetActive(false);
		active_boosters.Remove(booster);
		putBoosterInStorage(booster);

		// The scale and collider are reset here, so that createBoosterAt can reuse a pooled object
		// without changing them.
		booster.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		booster.GetComponent<CircleCollider2D>().enabled = true;
	}
	private void putBoosterInStorage(GameObject booster){
		// The type is taken from the object's name, so a name that is not one of the key strings
		// leaves the object deactivated but outside the pool.
		BOOSTER_TYPE type = getBoosterTypeByKey(booster.name);
		if(type != BOOSTER_TYPE.UNKNOWN){
			if(!booster_storage.ContainsKey(type)){
				booster_storage.Add(type, new List<GameObject>());
			}
			booster_storage[type].Add(booster);
		}
	}
	
}
