/*
 * Gives each obstacle a random sprite at start; the int Random.Range excludes its max, so every
 * index is in range.
 */
using UnityEngine;

public class ObstacleElement : MonoBehaviour
{
    [SerializeField]
    Sprite[] sprites;

    SpriteRenderer spriteRenderer;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        var index = UnityEngine.Random.Range(0, sprites.Length);
        spriteRenderer.sprite = sprites[index];
    }
}
