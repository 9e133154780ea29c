/*
 * Links a level to its panels: Replay raises onReplayEvent for subscribers, and Win opens the end
 * panel.
 */
using UnityEngine;

// Basic level class
public class BasicLevelInterface : MonoBehaviour {
	public Common.StartPanel startPanel;
	public Common.PlayPanel playPanel;
	public Common.EndPanel endPanel;
	public delegate void OnReplayDelegate();
	public event OnReplayDelegate onReplayEvent;

	public void Replay() {
		onReplayEvent();
	}

	public void Win() {
		endPanel.onWin();
	}
}
