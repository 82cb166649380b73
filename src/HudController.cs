using UnityEngine;
using System.Collections;

/// <summary>
/// Holds what the HUD shows; drawing it is the engine's part.
/// </summary>
public class HudController : MonoBehaviour {

	public string timerText = "";
	public bool timerShown = true;
	public bool scoreBoardShown = true;
	public string roundText = "";
	public int[] teamScores = new int[2];
	public string headText = "";
	public bool menuButtonsShown = false;

	[RPC]
	private void SetTimer (int seconds) {
		timerText = seconds / 60 + ":" + (seconds % 60).ToString("00");
	}

	[RPC]
	private void HideTimer () {
		timerShown = false;
	}

	[RPC]
	private void HideScoreBoard () {
		scoreBoardShown = false;
	}

	[RPC]
	private void SetRound (int n) {
		roundText = "Round " + n;
	}

	[RPC]
	private void UpdateTeamScore (int teamId, int score) {
		teamScores[teamId-1] = score;
	}

	/// <summary>
	/// winner is 1 or 2 for a team, 0 for a draw; without teams the head of the score list wins.
	/// </summary>
	[RPC]
	private void SetHeadScorelist (bool team, int winner) {
		if (!team) {
			headText = GetComponent<PlayerController>().scoreList[0].name + " wins";
		} else if (winner == 0) {
			headText = "Draw";
		} else {
			headText = GameObject.Find("Themes").GetComponent<Themes>().GetTeamName(winner) + " wins";
		}
	}

	[RPC]
	private void StartShowMenuButtons () {
		StartCoroutine("ShowMenuButtons");
	}

	private IEnumerator ShowMenuButtons () {
		yield return new WaitForSeconds(2);
		menuButtonsShown = true;
	}
}
