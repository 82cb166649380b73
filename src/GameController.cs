/*
 * Runs a networked match from the side that calls StartGameMode. StartGameMode records the mode,
 * broadcasts setup RPCs, and either starts a one-second countdown for timed modes or sets the
 * round number for Last Man Standing. A refill coroutine gives each player one bullet every few
 * seconds. When the timer expires, or the last survivor remains in the final round, GameEnd stops
 * refills, destroys bullets, picks a team winner and shows the score list; a last survivor in an
 * earlier round starts NewRound instead. The RPC handlers mirror the end flags to every peer and
 * forward them to a Steam stats object when one exists.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {
	
	private PlayerController playerController; 
	private string gameMode;
	public bool gameEnd = false;
	public bool roundEnd = false;
	private int bulletRespawnTime = 5;
	private int playersAlive;
	private Color[] teamColor = new Color[2];
	private int[] teamScore = new int[2];
	public int maxBullets = 5;
	public int numberBullets = 3;
	public int timeLeft = 120;
	private int round = 1;
	private int maxround = 15;

	void Start () {
		// Channel values are divided by 255 because Color takes floats from 0 to 1; index 0 holds
		// team 1 and index 1 holds team 2, since GetTeamColor subtracts one.
		teamColor[0] = new Color(255/255.0f, 84/255.0f, 44/255.0f, 1);
		teamColor[1] = new Color(46/255.0f, 156/255.0f, 255/255.0f, 1);
	}

	[RPC]
	public void StartGameMode (string gm, PlayerController pc) {
		gameMode = gm;
		playerController = pc;
		// playersAlive counts down in PlayerDied; it is seeded here from the current player count
		// and refreshed again in NewRound.
		playersAlive = pc.NumberOfPlayers();
		GetComponent<NetworkView>().RPC("SetGameMode", RPCMode.AllBuffered, gameMode);
		GetComponent<NetworkView>().RPC("SetTimer", RPCMode.All, timeLeft);
		GetComponent<NetworkView>().RPC("ResetSteamStatsAchievements", RPCMode.All, pc.NumberOfPlayers(), gameMode);

		switch (gameMode) {
			case "Deathmatch" :
				StartCoroutine("Timer");	
				break;
			case "Team Deathmatch" :
				StartCoroutine("Timer");
				break;
			case "Capture the flag" :
				StartCoroutine("Timer");
				break;
			case "Last Man Standing" :
				// This mode starts no Timer, so timeLeft stays positive and RespawnBullet keeps
				// rescheduling itself until GameEnd or NewRound stops it.
				GetComponent<NetworkView>().RPC("SetRound", RPCMode.All, round);
				break;

		}
		GetComponent<NetworkView>().RPC("SetPlayersBullet", RPCMode.All, numberBullets);
		StartCoroutine("RespawnBullet");
	}

	[RPC]
	private void SetGameMode (string gm) {
		gameMode = gm;
	}

	[RPC]
	private void ResetSteamStatsAchievements (int nrp, string gm) {
		if (GameObject.Find("Steam")) {
			GameObject.Find("Steam").GetComponent<SteamStatsAchievements>().Reset(nrp, gm);
		}
	}

	private void GameEnd () {
		StopCoroutine("RespawnBullet");
		GetComponent<NetworkView>().RPC("GameHasEnd", RPCMode.All, true);
		
		Bullet[] bullets = FindObjectsOfType(typeof(Bullet)) as Bullet[];
		for(int i = 0;i < bullets.Length;i ++) {
			Network.RemoveRPCs(bullets[i].GetComponent<NetworkView>().viewID);
			Network.Destroy(bullets[i].gameObject);
		}
		GetComponent<NetworkView>().RPC("HideTimer", RPCMode.All);
		GetComponent<NetworkView>().RPC("HideScoreBoard", RPCMode.All);

		bool team = false;
		int winner = -1;
		if (gameMode == "Team Deathmatch" || gameMode == "Capture the flag") {
			team = true;
			// winner uses 1-based team ids and 0 for a draw, and it stays -1 in modes without
			// teams.
			if (teamScore[0] > teamScore[1]) {
				winner = 1;
			} else if (teamScore[1] > teamScore[0]) {
				winner = 2;
			} else {
				winner = 0;
			}
		}
		playerController.GenerateScoreList();
		playerController.SteamUpdateStats(team, winner);
		GetComponent<NetworkView>().RPC("SetHeadScorelist", RPCMode.All, team, winner);

		if ( GameObject.Find("GameData").GetComponent<GameInfo>().IsMultiplayer() ) {
			GetComponent<NetworkView>().RPC("StartShowMenuButtons", RPCMode.All);
		} else {
			GetComponent<HudController>().StartCoroutine("ShowMenuButtons");
		}
		
	}

	private IEnumerator NewRound () {

		StopCoroutine("RespawnBullet");
		GetComponent<NetworkView>().RPC("RoundHasEnd", RPCMode.All, true);
		
		// Removing each bullet view's buffered RPCs before destroying it keeps them from being
		// replayed to peers later.
		Bullet[] bullets = FindObjectsOfType(typeof(Bullet)) as Bullet[];
		for(int i = 0;i < bullets.Length;i ++) {
			Network.RemoveRPCs(bullets[i].GetComponent<NetworkView>().viewID);
			Network.Destroy(bullets[i].gameObject);
		}
		round ++;
		GetComponent<NetworkView>().RPC("SetRound", RPCMode.All, round);
		GetComponent<NetworkView>().RPC("RespawnPlayers", RPCMode.All);

		// The three-second pause keeps roundEnd true while players respawn; the alive count is
		// reset only after that.
		yield return new WaitForSeconds(3);
		playersAlive = playerController.NumberOfPlayers();
		GetComponent<NetworkView>().RPC("RoundHasEnd", RPCMode.All, false);
		StartCoroutine("RespawnBullet");
	}

	[RPC]
	private void GameHasEnd (bool b) {
		gameEnd = b;
		if (GameObject.Find("Steam")) {
			GameObject.Find("Steam").GetComponent<SteamStatsAchievements>().GameEnd();
		}
	}

	[RPC]
	private void RoundHasEnd (bool b) {
		roundEnd = b;
		if (GameObject.Find("Steam")) {
			GameObject.Find("Steam").GetComponent<SteamStatsAchievements>().RoundEnd();
		}
	}

	private IEnumerator Timer () {
		yield return new WaitForSeconds(1);
		timeLeft--;
		GetComponent<NetworkView>().RPC("SetTimer", RPCMode.All, timeLeft);
		// With the default of 120, the 120th tick reaches 0, runs GameEnd and schedules no further
		// tick.
		if (timeLeft == 0) {
			GameEnd();
		} else {
			StartCoroutine("Timer");
		}
	}

	private IEnumerator RespawnBullet () {
		yield return new WaitForSeconds(bulletRespawnTime);
		// Once timeLeft reaches 0, the loop stops rescheduling and no more bullets are handed out.
		if (timeLeft > 0) {
			GetComponent<NetworkView>().RPC("GivePlayersBullet", RPCMode.All, 1);
			StartCoroutine("RespawnBullet");
		}
	}

	[RPC]
	public void ChangeScoreTeam (int teamId, int value) {
		if (Network.isClient) { return; }
		// teamId is 1-based, so with two teams only 1 or 2 pass; for example, teamId 2 adds value
		// to teamScore[1].
		if (teamId < 1 || teamId > teamScore.Length) { return; }
		if (!gameEnd) {
			teamScore[teamId-1] += value;
			GetComponent<NetworkView>().RPC("UpdateTeamScore", RPCMode.All, teamId, teamScore[teamId-1]);
		}
	}

	[RPC]
	public void PlayerDied () {
		playersAlive -= 1;
		// This is an equality check: with 4 players, the third death leaves 1 and ends the round,
		// while later decrements below 1 trigger nothing.
		if (playersAlive == 1) {
			GetComponent<NetworkView>().RPC("AwardLastManStanding", RPCMode.All);
			if (round >= maxround) {
				GameEnd();
			} else {
				StartCoroutine("NewRound");
			}
		}
	}

	public bool CanRespawn () {
		if (gameMode == "Last Man Standing") {
			return false;
		} else {
			return true;
		}
	}

	public Color GetTeamColor (int teamId) {
		return teamColor[teamId-1];
	}

	public string GetGameMode () {
		return gameMode;
	}

	public void Restart (bool multiplayer) {
		if (multiplayer) {
			GetComponent<NetworkView>().RPC("ToLobby", RPCMode.All);
		} else {
			GameObject.Find("GameData").GetComponent<GameInfo>().Reset();
			Application.LoadLevel(Application.loadedLevelName);
		}
	}

	[RPC]
	private void ToLobby () {
		Application.LoadLevel("Lobby");
	}

	public void BackToMenu (bool isClient) {

		Destroy(GameObject.Find("GameData"));
		// Only the server unregisters its host from the master server before the disconnect.
		if (Network.isServer) {
			MasterServer.UnregisterHost();
		}
		Network.Disconnect();


	}


}
