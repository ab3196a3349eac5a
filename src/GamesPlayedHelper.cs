/*
 * Counts games in this session and, when addGame asks for it, in a persistent total stored in
 * PlayerPrefs; both counters are static and shared by every instance.
 */
using UnityEngine;

public class GamesPlayedHelper : MonoBehaviour {

	private static int TOTAL_GAMES;
	private static int SESSION_GAMES;

	// Use this for initialization
	void Start (){
		TOTAL_GAMES = PlayerPrefs.GetInt(GameKeys.GAMES_COUNT_KEY, 0);
		SESSION_GAMES = 0;
	}

	// Update is called once per frame
	void Update () {
	}

	public int getTotalGames(){
		return TOTAL_GAMES;
	}

	public int getSessionGames(){
		return SESSION_GAMES;
	}

	public void addGame(bool add_to_total){
		++SESSION_GAMES;
		if (add_to_total){
			PlayerPrefs.SetInt(GameKeys.GAMES_COUNT_KEY, ++TOTAL_GAMES);
			PlayerPrefs.Save();
		}
	}

}
