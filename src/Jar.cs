/*
 * Runs a draggable jar holding a whole number of litres up to its capacity, shown as text and on a
 * slider. On a drop it asks its TransfusionManager to pour into overlapping jars and then returns
 * to its start position. Initialize is called right after instantiation, after Awake has found the
 * child components and before Start, so Start records the configured plenum and position as the
 * state to restore on replay.
 */
using UnityEngine;
using UnityEngine.UI;
using TORBEBEX;
using Common;
using UnityEngine.SceneManagement;

public class Jar : MonoBehaviour
{
  public TransfusionManager manager;
  public int capacity;
  public int plenum;
  public string imagePath;

  private int initialPlenum;
  private Vector3 initialPosition;

  /// <summary>
  /// A value of -1 means this jar has no target and can never win.
  /// </summary>
  public int winPlenum = -1;

  private bool winState = false;

  private DraggableObject draggableObject;

  private Canvas canvas;
  private Text capacityText;
  private SpriteRenderer spriteRenderer;
  private BoxCollider2D boxCollider;
  private Slider slider;
  private Image image;

  public Bounds bounds
  {
    get
    {
      return boxCollider.bounds;
    }
  }

  /// <summary>
  /// Adds the whole amount, then clamps to capacity and returns what did not fit; e.g. capacity 3,
  /// plenum 2, adding 4 gives 6, so plenum becomes 3 and 3 is returned.
  /// </summary>
  public int AddLiqud(int maxAmountToAdd)
  {
    plenum += maxAmountToAdd;
    
    int surplus = 0;
    if (plenum > capacity)
    {
      surplus = plenum - capacity;
      plenum = capacity;
    }

    UpdateCapacity();
    return surplus;
  }

  public void SetPlenum(int newPlenum)
  {
    plenum = newPlenum;
    UpdateCapacity();
  }

  public bool IsWin()
  {
    return (winPlenum != -1) && (plenum == winPlenum);
  }

  private void UpdateCapacity()
  {
    // Shows the level as, e.g., "2/3L".
    capacityText.text = plenum.ToString() + "/" + capacity.ToString() + "L";
    slider.value = plenum;
  }


  public void SetWinState(bool state) {
    winState = state;
    draggableObject.enabled = !winState;

    // Leaving the win state restores the plenum and position recorded in Start.
    if (!winState) {
      plenum = initialPlenum;
      UpdateCapacity();
      transform.position = initialPosition;
    }
  }

  void PutObjectToFront() {
    // Raising both sorting orders by 3 draws the dragged jar over the others; PutObjectToBack
    // undoes it on drop, so the two calls must stay paired.
    spriteRenderer.sortingOrder += 3;
    canvas.sortingOrder += 3;
  }

  void PutObjectToBack() {
    spriteRenderer.sortingOrder -= 3;
    canvas.sortingOrder -= 3;
  }

  public void Initialize(TransfusionGenerator.JarInfo info) {
    this.capacity = info.capacity;
    this.plenum = info.initialPlenum;
    this.winPlenum = info.targetPlenum;
    transform.localPosition = info.position;
    this.imagePath = info.imagePath;

    image.sprite = Resources.Load<Sprite>(imagePath);
    image.rectTransform.localScale = new Vector3(info.scale, info.scale, 1);
  }

  void Awake()
  {
    slider = GetComponentInChildren<Slider>();
    slider.minValue = 0;
    draggableObject = GetComponent<DraggableObject>();
    spriteRenderer = GetComponent<SpriteRenderer>();
    boxCollider = gameObject.GetComponent<BoxCollider2D>();

    // Children are found by path, so the prefab needs "Canvas", "Canvas/CapacityText" and
    // "Canvas/Image".
    GameObject canvasObject = transform.FindChild("Canvas").gameObject;
    if (canvasObject != null)
    {
      canvas = canvasObject.GetComponent<Canvas>();
    }
    canvas.sortingOrder = 1;

    canvasObject = transform.FindChild("Canvas/CapacityText").gameObject;
    if (canvasObject != null)
    {
      capacityText = canvasObject.GetComponent<Text>();
    }

    canvasObject = transform.FindChild("Canvas/Image").gameObject;
    if (canvasObject != null)
    {
      image = canvasObject.GetComponent<Image>();
    }
  }

  void Start()
  {
    initialPlenum = plenum;
    initialPosition = transform.position;
    // The slider range is set here rather than in Awake, so it uses the capacity given by
    // Initialize.
    slider.maxValue = capacity;
    slider.value = plenum;
    UpdateCapacity();
  }

  void OnEnable()
  {
    draggableObject.onPicked += OnPicked;
    draggableObject.onDropped += OnDropped;
  }

  void OnDisable()
  {
    draggableObject.onPicked -= OnPicked;
    draggableObject.onDropped -= OnDropped;
  }

  private void OnPicked()
  {
    PutObjectToFront();
    manager.OnJarPicked();
  }

  private void OnDropped()
  {
    PutObjectToBack();
    manager.OnJarDropped(this);
    // The manager pours first, using the drop position for overlap tests, and only then is the jar
    // moved back.
    transform.position = initialPosition;
  }
}
