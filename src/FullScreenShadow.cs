using UnityEngine;

/// <summary>
/// Attached to an object to scale to the correct proportion to cover the screen
/// </summary>
public class FullScreenShadow : MonoBehaviour
{
    /// <summary>
    /// Shrinks the sprite size used in the divisor, so the overlay comes out a little larger than
    /// the screen.
    /// </summary>
    static float SIZE = -0.07f;

    SpriteRenderer _sprite;

    /// <summary>
    /// Scale sprite to stretch across screen
    /// </summary>
    void Start()
    {
        _sprite = gameObject.GetComponent<SpriteRenderer>();

        float width = _sprite.sprite.bounds.size.x + SIZE; //your image width
        float height = _sprite.sprite.bounds.size.y + SIZE ; //your image height
        // Orthographic size is half the visible height. For example, size 5 on a 1920x1080 screen
        // gives a height of 10 and a width of 10/1080*1920, about 17.8 world units.
        float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        transform.localScale = new Vector2(worldScreenWidth/width,  worldScreenHeight/ height);
    }

    void Update()
    {
    }
}
