using UnityEngine;

/// <summary>
/// A block of the box puzzle; the manager bounds and snaps its moves and keeps the grid.
/// </summary>
public class BoxBlock : Common.DraggableObject
{
    public BoxManager manager;

    private BoxGenerator.BlockInfo info;
    private IntVec2 startCell;
    private Vector3 startPosition;

    /// <summary>
    /// Setting the info also records its cell as the start that Reset returns to.
    /// </summary>
    public BoxGenerator.BlockInfo Info
    {
        get
        {
            return info;
        }
        set
        {
            info = value;
            startCell = value.position;
        }
    }

    protected override Vector3 AdjustTargetPosition(Vector3 position)
    {
        return manager.AdjustTargetPosition(this, position);
    }

    protected override Vector3 AdjustFinalPosition(Vector3 position)
    {
        return manager.AdjustFinalPosition(this, position);
    }

    public void Reset()
    {
        info.position = startCell;
        transform.position = startPosition;
    }

    void Start()
    {
        startPosition = transform.position;
        onPicked += () => manager.CommenceMovement(this);
        onDropped += () => manager.CommitMovement(this);
    }
}
