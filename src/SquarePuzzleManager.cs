/*
 * Runs a puzzle of button pieces that each turn 90 degrees per click, won once every piece is back
 * at 0 degrees. Pieces start at random non-zero angles, and a replay from the controller clears
 * the win and scrambles them again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SquarePuzzleManager : MonoBehaviour
{
  public BasicLevelInterface controller;
  public Button[] puzzlePieces;
  private const int rotationAngle = 90;
  bool isWin = false;
  /// <summary>
  /// Zero is left out, so every piece starts unsolved.
  /// </summary>
  private int[] rotation = { 90, 180, 270 };

  public void OnPuzzlePieceChanges(Button button)
  {
    // Once won, clicks no longer rotate pieces until Replay.
    if (isWin) return;
    // The angle is rounded to int before the 360 test, so drift still wraps to 0; e.g. 270.0001
    // or 269.9999 becomes 270, plus 90 gives 0.
    float z = Mathf.RoundToInt(button.transform.eulerAngles.z) + rotationAngle == 360 ? 0 : button.transform.eulerAngles.z + rotationAngle;
    button.transform.eulerAngles = new Vector3(0, 0, z);
    isWin = true;
    for (int i = 0; i < puzzlePieces.Length; i++)
    {
      // The angle is truncated to an int, so a piece counts as solved only when its angle
      // truncates to exactly 0.
      if ((int)puzzlePieces[i].transform.eulerAngles.z != 0)
      {
        isWin = false;
      }
    }
    if (isWin)
    {
      controller.Win();
    }
  }

  void RotateRandomly() {
    for (int i = 0; i < puzzlePieces.Length; i++) {
      puzzlePieces[i].transform.eulerAngles = new Vector3(0, 0, rotation[Random.Range(0, rotation.Length)]);
    }
  }

  public bool IsWin()
  {
    return isWin;
  }

  public void Replay()
  {
    isWin = false;
    RotateRandomly();
  }

  void Awake() {
    controller.onReplayEvent += Replay;
  }

  void Start() {
    RotateRandomly();
  }
}
