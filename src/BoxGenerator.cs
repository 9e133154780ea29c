/*
 * Builds sliding-block levels from text resources and lays them out in the scene.
 * LoadLevelFromFile reads a resource by index and hands its text to ParseBox. ParseBox yields a
 * BoxInfo with the grid size, each block's first cell, length and orientation, an exit cell just
 * outside the grid and an optional tutorial move, or null if anything is malformed. GenerateScene
 * then creates one prefab per block and one for the exit, fits them to the cells of boxRectangle
 * and registers each block with the BoxManager. Rows count downward from the rectangle's top-left
 * corner.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Math = System.Math;
using Random = System.Random;
using Vector2 = UnityEngine.Vector2;

[ExecuteInEditMode]
public class BoxGenerator : MonoBehaviour
{
    private const int MaxBlockSize = 3;
    private static readonly string[] levelFiles = {
        "level0", "level1", "level2", "level3", "level4", "level5", "level6", "level7"
    };

    public Rect boxRectangle;
    public GameObject blockPrefab2x1;
    public GameObject blockPrefab3x1;
    public GameObject targetBlockPrefab;
    public GameObject exitPrefab;
    public int boxWidth;
    public int boxHeight;

    public BoxInfo LoadLevelFromFile(int levelIndex)
    {
        if (levelIndex < 0 || levelIndex >= levelFiles.Length)
        {
            Debug.LogError("[BoxGenerator] Wrong levelIndex: " + levelIndex);
            return null;
        }
        var asset = Resources.Load<TextAsset>("LevelBox/" + levelFiles[levelIndex]);
        return ParseBox(asset.text);
    }

    public void GenerateScene(BoxManager manager, BoxInfo level)
    {
        float cellWidth = boxRectangle.width / level.size.width;
        float cellHeight = boxRectangle.height / level.size.height;
        float blockWidth = cellWidth;
        float blockHeight = cellHeight;

        var corner = new Vector3(boxRectangle.xMin, boxRectangle.yMax, 0);

        foreach (BlockInfo block in level.blocks)
        {
            var blockPrefab = (block.isTarget ? targetBlockPrefab : (block.size == 2 ? blockPrefab2x1 : blockPrefab3x1));
            var rotation = (block.isVertical ? Quaternion.Euler(new Vector3(0, 0, -90)) : Quaternion.identity);
            var instance = Instantiate(blockPrefab, new Vector3(), rotation, transform);
            var boxBlock = instance.GetComponent<BoxBlock>();
            boxBlock.Info = block;

            int sizeX = block.isVertical ? 1 : block.size;
            int sizeY = block.isVertical ? block.size : 1;

            var collider = boxBlock.GetComponent<BoxCollider2D>();
            var boundSize = collider.bounds.size;

            // The smaller of the two ratios keeps the prefab's proportions while fitting its
            // cells: with 1x1 cells, a horizontal block of size 2 and a collider 4 by 1 units, the
            // factor is min(2/4, 1/1) = 0.5.
            float scaleFactor = Math.Min(cellWidth * sizeX / boundSize.x, cellHeight * sizeY / boundSize.y);
            boxBlock.transform.localScale *= scaleFactor;
            // The transform goes to the centre of the block's first cell, the top or left one, and
            // y falls as the row grows; BoxManager's grid converts positions back the same way.
            boxBlock.transform.position = corner + new Vector3(cellWidth * (block.position.col + 0.5f), -cellHeight * (block.position.row + 0.5f), 0);

            manager.AddBlock(boxBlock);
        }

        // The exit sits one cell outside the grid; a column of -1 or the grid width means a left
        // or right exit, otherwise it is above or below.
        bool isHorizontal = level.exit.col == -1 || level.exit.col >= level.size.width;
        var exitInstance = Instantiate(exitPrefab, new Vector3(), Quaternion.identity, transform);
        var sprite = exitInstance.GetComponent<SpriteRenderer>();

        float scaleK = (isHorizontal ? blockHeight : blockWidth);
        exitInstance.transform.localScale *= scaleK / sprite.bounds.size.x;
        if (isHorizontal)
        {
            exitInstance.transform.Rotate(new Vector3(0, 0, 90));
        }

        // Starts from the top-left corner of the exit cell; the offsets below use the sprite's
        // world extents, which already include the scale and rotation.
        float posX = corner.x + cellWidth * level.exit.col;
        float posY = corner.y - cellHeight * level.exit.row;

        if (isHorizontal)
        {
            // A side exit is centred on its row; a left exit ends with its right edge on the box's
            // left side, and a right exit with its left edge on the box's right side.
            posY -= sprite.bounds.extents.y;
            if (level.exit.col == -1)
            {
                posX += blockWidth - sprite.bounds.extents.x;
            }
            else
            {
                posX += sprite.bounds.extents.x;
            }
        }
        else
        {
            // A top or bottom exit is centred on its column and placed just above the top edge or
            // just below the bottom edge.
            posX += sprite.bounds.extents.x;
            if (level.exit.row == -1)
            {
                posY -= blockHeight - sprite.bounds.extents.y;
            }
            else
            {
                posY -= sprite.bounds.extents.y;
            }
        }

        exitInstance.transform.position = new Vector3(posX, posY, 0);
    }

    static MemoryStream GenerateStreamFromString(string value)
    {
        return new MemoryStream(Encoding.UTF8.GetBytes(value ?? string.Empty));
    }

    /// <summary>
    /// Vertical characters give a downward step (0, 1) and horizontal ones a rightward step (1, 0),
    /// whichever way the letter points, because blocks are traced from their first cell in reading
    /// order. Any other character returns false and fails the parse.
    /// </summary>
    static bool GetDirection(char c, out IntVec2 dir)
    {
        dir = new IntVec2();
        if ("du|".IndexOf(c) != -1)
        {
            dir.y = 1;
            return true;
        }
        if ("lr-".IndexOf(c) != -1)
        {
            dir.x = 1;
            return true;
        }
        return false;
    }

    static bool IsWithinBounds(IntVec2 position, IntVec2 bounds)
    {
        return position.x >= 0 && position.x < bounds.width && position.y >= 0 && position.y < bounds.height;
    }

    /// <summary>
    /// Only the four target letters move the exit: it keeps the block's row or column and lies one
    /// cell past the named edge, e.g. 'r' on a 6-wide grid gives column 6.
    /// </summary>
    static void GetExitPosition(IntVec2 position, IntVec2 size, char c, out IntVec2 exitPosition)
    {
        exitPosition = position;
        switch (c)
        {
            case 'u':
                exitPosition.row = -1;
                break;
            case 'd':
                exitPosition.row = size.height;
                break;
            case 'l':
                exitPosition.col = -1;
                break;
            case 'r':
                exitPosition.col = size.width;
                break;
        }
    }

    /// <summary>
    /// Format: a 'width height' line that must equal boxWidth and boxHeight, then that many rows of
    /// exactly width characters, then an optional line of four integers. In rows '.' is empty, '+'
    /// ends a block, '-' and '|' are ordinary blocks, and 'u', 'd', 'l', 'r' mark the single target
    /// block and its exit side.
    /// </summary>
    BoxInfo ParseBox(string text)
    {
        StreamReader reader = new StreamReader(GenerateStreamFromString(text));

        string line = reader.ReadLine();
        string[] split = line.Split(' ');
        if (split.Length != 2)
        {
            return null;
        }

        int width, height;
        if (!int.TryParse(split[0], out width) || !int.TryParse(split[1], out height))
        {
            return null;
        }

        if (height != boxHeight || width != boxWidth)
        {
            return null;
        }

        string[] rows = new string[height];
        for (int rowI = 0; rowI < height; rowI++)
        {
            rows[rowI] = reader.ReadLine();
            if (rows[rowI] == null || rows[rowI].Length != width)
            {
                return null;
            }
        }

        var levelInfo = new BoxInfo()
        {
            size = new IntVec2(width, height),
        };

        line = reader.ReadLine();
        if (line != null)
        {
            split = line.Split(' ');
            if (split.Length != 4)
            {
                return null;
            }
            int[] dragArgs = new int[4];
            for (int i = 0; i < 4; i++)
            {
                if (!int.TryParse(split[i], out dragArgs[i]))
                {
                    return null;
                }
            }
            // Any line after the rows makes the level a tutorial; its numbers are the column and
            // row of the start, then of the end, of the first move.
            levelInfo.isTutorial = true;
            levelInfo.firstMove = new FirstMove()
            {
                fromPosition = new IntVec2(dragArgs[0], dragArgs[1]),
                toPosition = new IntVec2(dragArgs[2], dragArgs[3])
            };
        }

        bool exitFound = false;
        for (int rowI = 0; rowI < height; rowI++)
        {
            for (int colI = 0; colI < width; colI++)
            {
                var c = rows[rowI][colI];
                if (c == '.' || c == '+')
                {
                    continue;
                }

                IntVec2 direction;
                if (!GetDirection(c, out direction))
                {
                    return null;
                }

                // A cell whose predecessor along the block's axis holds the same character belongs
                // to a block already traced from its first cell, so it is skipped.
                IntVec2 prev = new IntVec2(colI - direction.x, rowI - direction.y);
                if (IsWithinBounds(prev, levelInfo.size) && rows[prev.row][prev.col] == c)
                {
                    continue;
                }

                IntVec2 position = new IntVec2(colI, rowI);
                int size;
                bool endFound = false;
                // Walks from the first cell until a '+' is met, which counts as the block's last
                // cell: '-+' gives size 2 and '--+' size 3. Leaving the grid, meeting another
                // character or passing MaxBlockSize without a '+' fails the parse.
                for (size = 2; size <= MaxBlockSize; size++)
                {
                    position = new IntVec2(position.x + direction.x, position.y + direction.y);
                    if (!IsWithinBounds(position, levelInfo.size))
                    {
                        return null;
                    }
                    var cAt = rows[position.row][position.col];
                    if (cAt == '+')
                    {
                        endFound = true;
                        break;
                    }
                    if (cAt != c)
                    {
                        return null;
                    }
                }
                if (!endFound)
                {
                    return null;
                }

                var block = new BlockInfo()
                {
                    isVertical = direction.y != 0,
                    isTarget = (c != '-' && c != '|'),
                    position = new IntVec2(colI, rowI),
                    size = size
                };
                levelInfo.blocks.Add(block);

                // A second target block fails the parse, and so does a level with none.
                if (block.isTarget)
                {
                    if (exitFound)
                    {
                        return null;
                    }
                    GetExitPosition(block.position, levelInfo.size, c, out levelInfo.exit);
                    exitFound = true;
                }
            }
        }

        return (exitFound ? levelInfo : null);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(boxRectangle.min, new Vector3(boxRectangle.xMax, boxRectangle.yMin, 0));
        Gizmos.DrawLine(new Vector3(boxRectangle.xMax, boxRectangle.yMin, 0), boxRectangle.max);
        Gizmos.DrawLine(boxRectangle.max, new Vector3(boxRectangle.xMin, boxRectangle.yMax, 0));
        Gizmos.DrawLine(new Vector3(boxRectangle.xMin, boxRectangle.yMax, 0), boxRectangle.min);

        Gizmos.color = Color.yellow;
        for (int rowI = 1; rowI < boxHeight; rowI++)
        {
            float offsetZ = (boxRectangle.height / boxHeight) * rowI;
            Gizmos.DrawLine(
                new Vector3(boxRectangle.xMin, boxRectangle.yMin + offsetZ, 0),
                new Vector3(boxRectangle.xMax, boxRectangle.yMin + offsetZ, 0)
            );
        }
        for (int colI = 1; colI < boxWidth; colI++)
        {
            float offsetX = (boxRectangle.width / boxWidth) * colI;
            Gizmos.DrawLine(
                new Vector3(boxRectangle.xMin + offsetX, boxRectangle.yMin, 0),
                new Vector3(boxRectangle.xMin + offsetX, boxRectangle.yMax, 0)
            );
        }
    }

    public class BlockInfo
    {
        public bool isVertical;
        public bool isTarget;
        public IntVec2 position;
        /// <summary>
        /// Number of cells covered, 2 or 3 when parsed; position is the top or left cell, and
        /// direction is the unit step from it towards the other cells.
        /// </summary>
        public int size = 2;

        public IntVec2 direction
        {
            get
            {
                return isVertical ? new IntVec2(0, 1) : new IntVec2(1, 0);
            }
        }
    }

    public class FirstMove
    {
        public IntVec2 fromPosition;
        public IntVec2 toPosition;
    }

    public class BoxInfo
    {
        public IntVec2 size;
        public IntVec2 exit;
        public bool isTutorial;
        public FirstMove firstMove;
        public List<BlockInfo> blocks = new List<BlockInfo>();
    }
}
