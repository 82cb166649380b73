using UnityEngine;

/// <summary>
/// Keeps this machine's stats itself: there is no Steam client here to send them to.
/// </summary>
public class SteamStatsAchievements : MonoBehaviour {

	public int numberOfPlayers;
	public string gameMode;
	public int rounds;
	public int gamesPlayed;
	public int gamesWon;

	public void Reset (int nrp, string gm) {
		numberOfPlayers = nrp;
		gameMode = gm;
		rounds = 0;
	}

	/// <summary>
	/// Called when a round ends and again when the next goes live; only the end counts.
	/// </summary>
	public void RoundEnd () {
		if (GameObject.Find("GameController").GetComponent<GameController>().roundEnd) {
			rounds++;
		}
	}

	public void GameEnd () {
		gamesPlayed++;
	}
}
