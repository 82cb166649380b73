using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlayerController : MonoBehaviour {

	public List<Player> scoreList = new List<Player>();

	private List<Player> Players () {
		return GameObject.Find("GameData").GetComponent<GameInfo>().players;
	}

	/// <summary>
	/// Counts the players in play, so a dead player counts again once respawned.
	/// </summary>
	public int NumberOfPlayers () {
		return Players().Count(p => p.alive);
	}

	public void GenerateScoreList () {
		scoreList = Players().OrderByDescending(p => p.score).ToList();
	}

	/// <summary>
	/// Counts a win for each local player on the winning team, or at the head of the score list
	/// when there are no teams.
	/// </summary>
	public void SteamUpdateStats (bool team, int winner) {
		GameObject steam = GameObject.Find("Steam");
		if (!steam) { return; }
		foreach (Player player in Players()) {
			if (player.local && (team ? player.team == winner : player == scoreList[0])) {
				steam.GetComponent<SteamStatsAchievements>().gamesWon++;
			}
		}
	}

	[RPC]
	private void SetPlayersBullet (int n) {
		foreach (Player player in Players()) {
			player.bullets = n;
		}
	}

	[RPC]
	private void GivePlayersBullet (int n) {
		int maxBullets = GetComponent<GameController>().maxBullets;
		foreach (Player player in Players()) {
			if (player.bullets < maxBullets) {
				player.bullets += n;
			}
		}
	}

	[RPC]
	private void RespawnPlayers () {
		foreach (Player player in Players()) {
			player.alive = true;
		}
	}

	[RPC]
	private void AwardLastManStanding () {
		foreach (Player player in Players()) {
			if (player.alive) {
				player.score++;
			}
		}
	}
}
