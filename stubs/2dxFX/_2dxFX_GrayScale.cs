// This file stands in for the 2DxFX grey-scale sprite effect: turns its object's sprite grey.
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour
{
    private void Awake()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            float grey = (sprite.color.r + sprite.color.g + sprite.color.b) / 3f * 0.5f;
            sprite.color = new Color(grey, grey, grey, sprite.color.a);
        }
    }
}
