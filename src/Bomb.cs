/*
 * Lets the player drag a bomb onto stars. On drop, each star whose bounds overlap the bomb's box
 * collider is destroyed, one per unit of bomb power, until the power runs out. Start reads the
 * power from the manager's level info and deactivates a bomb that has none. While enabled, the
 * bomb receives pick and drop events from its draggable component and passes them to the tutorial.
 * After an explosion the bomb hides, plays its sound and later reappears or deactivates. Replay
 * restores its position, power and visibility.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public ConstellationManager manager;
    public int bombPower;
    public AudioClip explosionAudioClip;

    private new Renderer renderer;
    private Common.DraggableObject draggableObject;
    /// <summary>
    /// Kept from Start so Replay can restore the full power after some was spent.
    /// </summary>
    private int initialBombPower;
    private Vector3 initialPosition;
    private bool isExplosion;

    void Awake()
    {
        renderer = GetComponent<Renderer>();
        draggableObject = GetComponent<Common.DraggableObject>();
    }

    void Start () {
        initialPosition = transform.position;
        initialBombPower = manager.levelInfo.bombPower;
        bombPower = initialBombPower;
        gameObject.SetActive(bombPower > 0);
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

    void OnPicked()
    {
        manager.tutorial.OnObjectPicked(gameObject);
    }

    void OnDropped()
    {
        bool isTutorialEvent = manager.tutorial.OnObjectDropped();
        isExplosion = false;
        var bounds = gameObject.GetComponent<BoxCollider2D>().bounds;
        foreach (var star in manager.stars)
        {
            // Power is checked per star, so with power 2 and three overlapping stars only the
            // first two in the manager's list are destroyed.
            if (bombPower <= 0 || !bounds.Intersects(star.bounds))
            {
                continue;
            }
            isExplosion = true;
            star.Destroy();
            bombPower--;
        }
        manager.UpdateIntersection();
        if (isExplosion)
        {
            if (!isTutorialEvent)
            {
                manager.tutorial.Deactivate();
            }
            SoundManager.instance.PlayOneShot(explosionAudioClip);
            renderer.enabled = false;
            // Hidden at once but kept active until the sound ends, then deactivated if no power
            // is left, else shown again so it can be dragged again.
            Invoke("DeactivateIfDrained", explosionAudioClip.length);
        }
        if (manager.IsWin())
        {
            manager.OnWin();
        }
    }

    public void Replay()
    {
        draggableObject.MoveToTargetPosition(false);
        transform.position = initialPosition;
        bombPower = initialBombPower;
        renderer.enabled = true;
        gameObject.SetActive(bombPower > 0);
    }

    void DeactivateIfDrained()
    {
        if (bombPower == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            renderer.enabled = true;
        }
    }
}
