/*
 * Scales the sprite uniformly so its width equals the main orthographic camera's view width; for
 * example, size 5 and aspect 0.5 give 5 units.
 */
using UnityEngine;

public class FitScreenWidthSprite : MonoBehaviour
{
    private void Awake()
    {
        var sr = GetComponent<SpriteRenderer>();
        float screenHeight = Camera.main.orthographicSize * 2;
        Vector2 worldScreen = new Vector2(Camera.main.aspect * screenHeight, screenHeight);
        Vector2 spriteSize = sr.sprite.bounds.size;
        transform.localScale = transform.localScale * worldScreen.x / spriteSize.x;
    }
}
