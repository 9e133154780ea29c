/*
 * Runs the power-chain puzzle on a grid of rotatable pieces: clicking a piece turns it a quarter
 * turn, and Replay turns every piece by a random one to three quarter turns. After each change,
 * PropagateLight dims all pieces and then spreads light outward from the power pieces through
 * exits that face each other; the level is won once every piece is lit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MultiDimensionalButton
{
    public Button[] buttonArray;
}

public class ElectricChainManager : MonoBehaviour
{
    public BasicLevelInterface controller;

    public MultiDimensionalButton[] puzzlePieces;

    private struct Shift
    {
        public int x;
        public int y;

        public Shift(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /*
     * 180        0
     *  pi         0
     *   3pi/2    2pi
     *     3      2
     *        1 
     */

    private int[] rotation = new int[] { 1, 2, 3 };
    /// <summary>
    /// Offsets for exit indices 0 to 3, in the same order as ButtonManager.exits; neighborCheck
    /// gives the opposite index, so exit 2 at (1,1) leads to (2,1) and needs that piece's exit 0 to
    /// be open.
    /// </summary>
    private List<Shift> shifts = new List<Shift>() { new Shift(-1, 0), new Shift(0, 1), new Shift(1, 0), new Shift(0, -1) };
    private List<int> neighborCheck = new List<int>() { 2, 3, 0, 1};

    private bool isWin = false;

    public void OnPuzzlePieceChanges(Button button)
    {
        if (IsWin())
        {
            return;
        }
        var buttonManager = button.GetComponent<ButtonManager>();
        buttonManager.Rotate(1);
        PropagateLight();
    }

    public void Replay()
    {
        for (int i = 0; i < puzzlePieces.Length; i++)
        {
            for (int j = 0; j < puzzlePieces[i].buttonArray.Length; j++)
            {
                var buttonManager = puzzlePieces[i].buttonArray[j].GetComponent<ButtonManager>();
                // Random.Range excludes its upper bound, so each piece turns one, two or three
                // quarter turns, never a full turn that would leave it unchanged.
                buttonManager.Rotate(rotation[Random.Range(0, rotation.Length)]);
            }
        }

        PropagateLight();
    }

    void Awake()
    {
        controller.onReplayEvent += Replay;
    }

    void Start()
    {
        Replay();
    }

    private void PropagateLight()
    {
        var q = new Queue<Shift>();
        for (int i = 0; i < puzzlePieces.Length; i++)
        {
            for (int j = 0; j < puzzlePieces[i].buttonArray.Length; j++)
            {
                var buttonManager = puzzlePieces[i].buttonArray[j].GetComponent<ButtonManager>();
                buttonManager.UpdateImage(false);
                if (buttonManager.isPower)
                {
                    q.Enqueue(new Shift(i, j));
                }
            }
        }

        // Breadth-first search; a piece is marked visited only after it is processed, so it can be
        // queued more than once, which only lights it again.
        var visited = new HashSet<Shift>();
        while (q.Count != 0)
        {
            var top = q.Dequeue();

            var buttonManager = puzzlePieces[top.x].buttonArray[top.y].GetComponent<ButtonManager>();
            buttonManager.UpdateImage(true);

            var exits = buttonManager.exits;

            for (int i = 0; i < shifts.Count; i++)
            {
                int newX = shifts[i].x + top.x;
                int newY = shifts[i].y + top.y;

                if (exits[i])
                {
                    // Bounds use the first row's length for every row, so the grid is taken to be
                    // rectangular.
                    if (newX >= 0 && newY >= 0 && newX < puzzlePieces.Length && newY < puzzlePieces[0].buttonArray.Length &&
                        !visited.Contains(new Shift(newX, newY)))
                    {
                        buttonManager = puzzlePieces[newX].buttonArray[newY].GetComponent<ButtonManager>();
                        if (buttonManager.exits[neighborCheck[i]])
                        {
                            q.Enqueue(new Shift(newX, newY));
                        }
                    }
                }
            }

            visited.Add(top);
        }

        // Stores the result and reports the win every time propagation finds all pieces lit.
        if (isWin = IsWin())
        {
            controller.Win();
        }
    }

    public bool IsWin()
    {
        bool win = true;
        for (int i = 0; i < puzzlePieces.Length; i++)
        {
            for (int j = 0; j < puzzlePieces[i].buttonArray.Length; j++)
            {
                var buttonManager = puzzlePieces[i].buttonArray[j].GetComponent<ButtonManager>();
                win &= buttonManager.IsWinPosition();
            }
        }

        return win;
    }
}
