/*
 * Runs a draggable bottle that reports each drop to a WitchcraftManager and then snaps back to
 * where it was picked up. Picking stores the current position, and dropping calls the manager
 * first, so the manager sees where the bottle landed. SetImage loads a sprite from Resources and
 * shows the bottle, while SetWinState hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using TORBEBEX;
using Common;

public class Bottle : MonoBehaviour
{
  public WitchcraftManager manager;
  public BottleList.BottleInfo info;
  private bool winState = false;
  private DraggableObject draggableObject;
  private BoxCollider2D boxCollider;
  private Vector3 initialPosition;

  /// <summary>
  /// Holds the id plus one, so 0 means no id has been set.
  /// </summary>
  private int id = 0;

  public Bounds bounds
  {
    get
    {
      return boxCollider.bounds;
    }
  }

  public Bottle(BottleList.BottleInfo info)
  {
    this.info = info;
  }

  public bool IsUsed()
  {
    // True only for a bottle that has been given an id and is now inactive, e.g. one hidden by
    // SetWinState(true).
    return id != 0 && this.gameObject.activeSelf == false;
  }

  public void SetWinState(bool isWin)
  {
    gameObject.SetActive(!isWin);
  }

  public void SetId(int id)
  {
    // Stores with an offset, so SetId(0) stores 1 and GetId then returns 0.
    this.id = id + 1;
  }

  public int GetId()
  {
    return id - 1;
  }

  public void SetImage(string path)
  {
    gameObject.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(path);
    gameObject.SetActive(true);
  }

  private void Awake() {
    draggableObject = GetComponent<DraggableObject>();
    draggableObject = GetComponent<DraggableObject>();
    boxCollider = gameObject.GetComponent<BoxCollider2D>();
  }

  private void Start()
  {
    draggableObject = GetComponent<DraggableObject>();
    boxCollider = gameObject.GetComponent<BoxCollider2D>();
    initialPosition = transform.position;
  }

  private void OnEnable()
  {
    draggableObject = GetComponent<DraggableObject>();
    draggableObject.onPicked += OnPicked;
    draggableObject.onDropped += OnDropped;
  }

  private void OnDisable()
  {
    draggableObject = GetComponent<DraggableObject>();
    draggableObject.onPicked -= OnPicked;
    draggableObject.onDropped -= OnDropped;
  }

  private void OnPicked()
  {
    initialPosition = transform.position;
  }

  private void OnDropped()
  {
    // The manager is called before the reset below, so its checks use the drop position.
    manager.OnBottleDropped(this);
    transform.position = initialPosition;
  }

  private void Update()
  {
    draggableObject = GetComponent<DraggableObject>();
    draggableObject.enabled = !winState;
  }
}
