/*
 * Builds the game's scene, makes this process the host and plays one match to its end, printing
 * the HUD as the clock moves. BuildScene is public so the tests can build the same scene. Main
 * runs Start on the new scripts, starts the mode named by the first argument, then moves the clock
 * ten seconds at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the scene, makes this process the host and runs one match.
/// </summary>
public static class Program {

	public static void BuildScene () {
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("Themes").AddComponent<Themes>();
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<VolumeManager>().isSound = false;
		GameInfo gameInfo = new GameObject("GameData").AddComponent<GameInfo>();
		for (int i = 1; i <= 4; i++) {
			// Teams alternate as 2 - i % 2: players 1 and 3 get team 1, and players 2 and 4 get
			// team 2. Only player 1 is local.
			gameInfo.players.Add(new Player { name = "Player " + i, team = 2 - i % 2, local = i == 1 });
		}
		new GameObject("Steam").AddComponent<SteamStatsAchievements>();
		GameObject controller = new GameObject("GameController");
		controller.AddComponent<NetworkView>();
		controller.AddComponent<GameController>();
		controller.AddComponent<HudController>();
		controller.AddComponent<PlayerController>();
	}

	static void Main (string[] args) {
		BuildScene();
		Network.isServer = true;
		Engine.Run(0);
		Console.WriteLine("Background " + Themes.colorToHex(Camera.main.backgroundColor) + ", music volume " + GameObject.Find("Music").GetComponent<AudioSource>().volume);

		GameObject controller = GameObject.Find("GameController");
		HudController hud = controller.GetComponent<HudController>();
		List<Player> players = GameObject.Find("GameData").GetComponent<GameInfo>().players;
		controller.GetComponent<GameController>().StartGameMode(args.Length > 0 ? args[0] : "Deathmatch", controller.GetComponent<PlayerController>());
		// Stops once the menu buttons show, two seconds after the match end starts them, or at 600
		// seconds of game time.
		while (!hud.menuButtonsShown && Engine.time < 600) {
			Engine.Run(10);
			Console.WriteLine(Engine.time + "s  timer " + hud.timerText + "  " + hud.roundText + "  bullets " + players[0].bullets + "  teams " + hud.teamScores[0] + ":" + hud.teamScores[1]);
		}
		SteamStatsAchievements steam = GameObject.Find("Steam").GetComponent<SteamStatsAchievements>();
		Console.WriteLine(hud.headText + "  (games played " + steam.gamesPlayed + ", won " + steam.gamesWon + ")");
	}
}
