/// <summary>
/// Plain data for one player; team ids are 1-based like the rest of the game's.
/// </summary>
public class Player {

	public string name;
	public int team;
	public int score;
	public int bullets;
	public bool alive = true;
	public bool local = false;
}
