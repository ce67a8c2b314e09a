/*
 * Keeps one running score in PlayerPrefs under "SCORE". initSelf sets the key name and resets the
 * score to 0, so it must run first; setScroe adds to the score and getScore reads it.
 */
using UnityEngine;

public class ScoreManager {
	private static string localScoreName;

	public static void initSelf(){

		localScoreName = "SCORE";
		PlayerPrefs.SetInt (localScoreName, 0);
	}

	public static void setScroe(int num){

		PlayerPrefs.SetInt (localScoreName, PlayerPrefs.GetInt (localScoreName, 0) + num);
		Debug.Log ("current localScore is :" + PlayerPrefs.GetInt (localScoreName, 0));
	}

	public static int getScore(){

		return PlayerPrefs.GetInt (localScoreName, 0);
	}
}
