/*
 * Scrolls a background sprite straight down at scrollRate units per second and wraps it back up by
 * twice its height once it falls below a reset line. In play mode it stays still until
 * RandomizePosition fires, after the time needed to scroll one sprite height; that call shifts it
 * up by a random amount and turns play on. In edit mode Update reruns Start every frame and moves
 * the sprite whatever play says.
 */
namespace BeastBreaker.Arenas.Background;

using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[ExecuteInEditMode]
public class ArenaBackgroundSpriteView : MonoBehaviour
{
    public bool play = false;
    public float scrollRate = 4000;
    public float resetMargin = 4000;
    [SerializeField] private SpriteRenderer spriteRenderer;

    private float resetY;

    public void Initialize(ArenaBackgroundBrushDefinition definition)
    {
        spriteRenderer.sprite = definition.sprites[Random.Range(0, definition.sprites.Length)];
    }

    private void OnEnable()
    {
        Start();
    }

    private void Start()
    {
        Sprite sprite = GetComponent<SpriteRenderer>().sprite;

        // Example: a sprite 2000 tall with a margin of 4000 gives resetY = -(1000 + 4000) = -5000.
        resetY = -((sprite.bounds.size.y / 2) + resetMargin);
        CancelInvoke(nameof(RandomizePosition));
        // CancelInvoke first so that repeated Start calls, from OnEnable and from every edit-mode
        // frame, leave only one pending call.
        Invoke(nameof(RandomizePosition), sprite.bounds.size.y / scrollRate);
    }

    private void Update()
    {
        if (!Application.isPlaying) Start();
        if (!play && Application.isPlaying) return;

        transform.position += new Vector3(0, -1, 0) * scrollRate * Time.deltaTime;

        if (transform.position.y < resetY)
        {
            Sprite sprite = GetComponent<SpriteRenderer>().sprite;
            float newY = sprite.bounds.size.y * 2;
            transform.position += new Vector3(0, newY, 0);
        }
    }

    private void RandomizePosition()
    {
        Sprite sprite = GetComponent<SpriteRenderer>().sprite;
        float newY = Random.Range(-(sprite.bounds.size.y / 2), 10000);

        if (Application.isPlaying) play = true;
        transform.position += new Vector3(0, newY, 0);
    }
}
