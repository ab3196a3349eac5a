/*
 * Holds the player's in-game currency in a static field loaded from PlayerPrefs on Start.
 */
using UnityEngine;

public class GameCurrencyHelper: MonoBehaviour {

	private static int GAME_CURRENCY;
	// Use this for initialization
	void Start () {
		GAME_CURRENCY = PlayerPrefs.GetInt(GameKeys.GAME_CURRENCY_KEY, 0);	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public int getGameCurrency(){
		return GAME_CURRENCY;
	}

	public bool changeGameCurrency(int difference){
		bool possible = false;
		if (difference != 0){
			int new_value = GAME_CURRENCY + difference;
			// A change that would drop the balance below zero is refused and returns false: 30
			// minus 50 leaves 30.
			if (new_value >= 0){
				GAME_CURRENCY = new_value;
				PlayerPrefs.SetInt(GameKeys.GAME_CURRENCY_KEY, GAME_CURRENCY);
				PlayerPrefs.Save();
				possible = true;
			}
		} else {
			possible = true;
		}
		return possible;
	}

}
