/*
 * Keeps a sprite readable against the camera background. It turns near-black on very light
 * backgrounds and white on all others.
 */
using UnityEngine;

public class BGColorInverter : MonoBehaviour 
{
    [SerializeField] tk2dBaseSprite _sprite;
    
    float grayscale;

    private void Update()
    {
        SwitchColor();
    }

    private void SwitchColor()
    {
        // The sprite is updated only when the background's grayscale changes. The cache starts at
        // 0, so a black background leaves the sprite in its serialized colour.
        if(Game.Instance.WorldCamera.backgroundColor.grayscale != grayscale)
        {
            grayscale = Game.Instance.WorldCamera.backgroundColor.grayscale;
            // A background with grayscale above 0.9, such as white at 1.0, gets a 0.05 grey
            // sprite. Anything else gets white.
            if(grayscale > 0.9f)
            {
                _sprite.color = new Color(0.05f, 0.05f, 0.05f, 1);
            }
            else
            {
                _sprite.color = Color.white;
            }
        }
    }
}
