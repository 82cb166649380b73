using UnityEngine;
using System.Collections.Generic;

public class GameInfo : MonoBehaviour {

	public bool multiplayer = false;
	public List<Player> players = new List<Player>();

	void Start () {
		DontDestroyOnLoad(gameObject);
	}

	public bool IsMultiplayer () {
		return multiplayer;
	}

	/// <summary>
	/// Clears the last match from every player for a restarted level.
	/// </summary>
	public void Reset () {
		foreach (Player player in players) {
			player.score = 0;
			player.bullets = 0;
			player.alive = true;
		}
	}
}
