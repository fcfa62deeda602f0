using UnityEngine;

/// <summary>
/// The state of a run on the Player: begun in the start zone, ended by a wire touch or the end zone.
/// </summary>
public class StartGame : MonoBehaviour {

	bool started = false;
	bool finished = false;

	public bool getStarted () {
		return started;
	}

	public bool getFinished () {
		return finished;
	}

	public void StartTheGame () {
		started = true;
	}

	public void FinishGame (int reason) {
		finished = true;
	}

	public void WinTheGame () {
		finished = true;
		// MenuStart.Start ticks every level whose number is saved as a key.
		PlayerPrefs.SetInt(PlayerPrefs.GetInt("level").ToString(), 1);
	}
}
