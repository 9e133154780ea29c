/*
 * Runs a sliding-block puzzle: Start loads the level chosen in LevelParams through BoxGenerator,
 * builds the scene, then creates a BoxState grid and places every registered block. A drag goes
 * through CommenceMovement, which fixes the range the block may slide over and disables the
 * others, then the Adjust methods to clamp and snap it, then CommitMovement, which re-enables all
 * blocks, records the new cell and reports a win. Reset, hooked to the replay event, rebuilds the
 * grid, and tutorial levels get a dragging hint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BoxManager : MonoBehaviour
{
    public BasicLevelInterface controller;
    public DraggingHint draggingHintPrefab;

    private GameObject draggingHint;
    private BoxBlock movingBlock;
    private Rect movingBounds;

    private BoxState boxState;
    private List<BoxBlock> blocks = new List<BoxBlock>();
    private BoxGenerator.BoxInfo level;

    public void Reset()
    {
        boxState.Reset();
        foreach (var block in blocks)
        {
            block.Reset();
            boxState.Place(block);
        }
        ResetTutorial();
    }

    void ResetTutorial()
    {
        if (!level.isTutorial || draggingHint != null)
        {
            return;
        }

        draggingHint = Instantiate(draggingHintPrefab.gameObject, transform);
        var hint = draggingHint.GetComponent<DraggingHint>();
        hint.SetEndpoints(boxState.GetWorldPosition(level.firstMove.fromPosition), boxState.GetWorldPosition(level.firstMove.toPosition));
        hint.movingSpeed = 3f;
    }

    public void AddBlock(BoxBlock block)
    {
        blocks.Add(block);
        block.manager = this;
    }

    public void CommenceMovement(BoxBlock block)
    {
        if (draggingHint != null)
        {
            Destroy(draggingHint);
        }
        movingBlock = block;
        // Computed once per drag from the grid as it stands; the other blocks are disabled so the
        // grid cannot change while this one moves.
        movingBounds = boxState.GetMovingBounds(block);
        foreach (var otherBlock in blocks)
        {
            if (otherBlock != block)
            {
                otherBlock.enabled = false;
            }
        }
    }

    public void CommitMovement(BoxBlock block)
    {
        foreach (var otherBlock in blocks)
        {
            otherBlock.enabled = true;
        }

        movingBlock = null;
        // The first cell is found by flooring the transform's position, so any point inside that
        // cell gives the same result.
        boxState.MoveTo(block, block.transform.position);
        if (boxState.IsWin(block))
        {
            controller.Win();
        }
    }

    public Vector3 AdjustTargetPosition(BoxBlock block, Vector3 position)
    {
        // For a horizontal block the bounds have zero height, so y is pinned to its row; a
        // vertical block is likewise pinned in x.
        float x = Mathf.Clamp(position.x, movingBounds.xMin, movingBounds.xMax);
        float y = Mathf.Clamp(position.y, movingBounds.yMin, movingBounds.yMax);
        return new Vector3(x, y, position.z);
    }

    public Vector3 AdjustFinalPosition(BoxBlock block, Vector3 position)
    {
        position = AdjustTargetPosition(block, position);
        var snappedPosition = boxState.SnapToGrid(position);
        return new Vector3(snappedPosition.x, snappedPosition.y, position.z);
    }

    void Awake()
    {
        controller.onReplayEvent += Reset;
    }

    void Start ()
    {
        var generator = GetComponent<BoxGenerator>();
        level = generator.LoadLevelFromFile(LevelParams.Instance().levelIndex);
        if (level == null)
        {
            Debug.LogError("Error loading level: " + LevelParams.Instance().levelIndex);
            return;
        }
        generator.GenerateScene(this, level);
        boxState = new BoxState(level, generator.boxRectangle);
        foreach (var block in blocks)
        {
            boxState.Place(block);
        }
        ResetTutorial();
    }

    class BoxState
    {
        /// <summary>
        /// Indexed [row][col]; each cell covered by a block holds that block, and empty cells hold
        /// null.
        /// </summary>
        private BoxBlock[][] matrix;
        private Vector2 corner;
        private Vector2 cellSize;
        private IntVec2 exit;

        public BoxState(BoxGenerator.BoxInfo box, Rect sceneRect)
        {
            matrix = new BoxBlock[box.size.height][];
            for (int rowI = 0; rowI < box.size.height; rowI++)
            {
                matrix[rowI] = new BoxBlock[box.size.width];
            }
            corner = new Vector2(sceneRect.xMin, sceneRect.yMax);
            cellSize = new Vector2(sceneRect.width / Width, sceneRect.height / Height);
            exit = box.exit;
        }

        public int Width { get { return matrix[0].Length; }}
        public int Height { get { return matrix.Length; } }

        public void Reset()
        {
            foreach (var row in matrix)
            {
                for (int colI = 0, len = row.Length; colI < len; colI++)
                {
                    row[colI] = null;
                }
            }
        }

        public void Place(BoxBlock block)
        {
            Fill(block.Info, block);
        }

        public Rect GetMovingBounds(BoxBlock block)
        {
            var direction = block.Info.direction;
            // The walk back starts on the block's own first cell, so starting at -1 makes
            // prevCount the number of free cells before it.
            int prevCount = -1;
            int nextCount = 0;

            var pos = block.Info.position;
            while (pos.row >= 0 && pos.col >= 0)
            {
                if (matrix[pos.row][pos.col] != null && matrix[pos.row][pos.col] != block)
                {
                    break;
                }
                prevCount++;
                pos -= direction;
            }
            pos = block.Info.position + direction * block.Info.size;
            while (pos.row < Height && pos.col < Width)
            {
                if (matrix[pos.row][pos.col] != null && matrix[pos.row][pos.col] != block)
                {
                    break;
                }
                nextCount++;
                pos += direction;
            }

            // The rect spans the centres of every first cell the block can reach: a size-2
            // horizontal block at column 2 on an empty 6-wide row has prevCount 2 and nextCount 2,
            // so it starts at column 0's centre and is 4 cells wide, reaching column 4. Vertical
            // rects start at the lowest reachable row because y falls as rows grow.
            var result = new Rect(
                cellSize.x * (block.Info.position.col - direction.x * prevCount + 0.5f),
                -cellSize.y * (block.Info.position.row + direction.y * nextCount + 0.5f),
                direction.x * cellSize.x * (nextCount + prevCount),
                direction.y * cellSize.y * (nextCount + prevCount)
            );

            result.position += corner;
            return result;
        }

        public Vector3 GetWorldPosition(IntVec2 position)
        {
            Vector3 result = corner;
            result += new Vector3((position.x + 0.5f) * cellSize.x, -(position.y + 0.5f) * cellSize.y, 0);
            return result;
        }

        /// <summary>
        /// Returns the centre of the cell containing the point: with corner (0, 0) and 1-unit
        /// cells, (2.3, -1.7) becomes (2.5, -1.5).
        /// </summary>
        public Vector2 SnapToGrid(Vector2 position)
        {
            position -= corner;
            position = new Vector2(
                (Mathf.Floor(position.x / cellSize.x) + 0.5f) * cellSize.x,
                -(Mathf.Floor(-position.y / cellSize.y) + 0.5f) * cellSize.y
            );
            return corner + position;
        }

        public void MoveTo(BoxBlock block, Vector2 position)
        {
            position -= corner;
            int row = Mathf.FloorToInt(-position.y / cellSize.y);
            int col = Mathf.FloorToInt(position.x / cellSize.x);
            MoveTo(block, new IntVec2(col, row));
        }

        /// <summary>
        /// The target wins when the cell just past its end or just before its start is the exit: a
        /// size-2 horizontal target at column 4 of a 6-wide grid ends at column 6, the right exit.
        /// </summary>
        public bool IsWin(BoxBlock block)
        {
            if (!block.Info.isTarget)
            {
                return false;
            }
            var endPosition = block.Info.position + block.Info.direction * block.Info.size;
            var startPosition = block.Info.position - block.Info.direction;
            return endPosition == exit || startPosition == exit;
        }

        private void MoveTo(BoxBlock block, IntVec2 position)
        {
            // Clearing the old cells before filling the new ones matters when they overlap, as
            // after a one-cell move; the other order would erase part of the block.
            Fill(block.Info, null);
            block.Info.position = position;
            Fill(block.Info, block);
        }

        private void Fill(BoxGenerator.BlockInfo info, BoxBlock value)
        {
            var start = info.position;
            var direction = info.direction;
            for (int blockI = 0, len = info.size; blockI < len; blockI++)
            {
                matrix[start.row][start.col] = value;
                start += direction;
            }
        }
    }
}
