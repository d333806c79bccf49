/*
 * While playAnimation is on, scrolls a tiled offset sprite's UV offset each frame, horizontally or
 * vertically, by speed units per second.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Texture Scroller")]
public class UITextureScroller : MonoBehaviour 
{
    public UITiledOffsetSprite spriteTarget;

    protected bool mInitDone = false;
    public bool playAnimation = false;

	public enum Direction
	{
		Vertical,
		Horizontal
	}

	public Direction direction = Direction.Horizontal;

	public float speed = 0.2f;

	void Awake() 
	{
        mInitDone = true;

		if (spriteTarget == null)
		{
            spriteTarget = gameObject.GetComponent<UITiledOffsetSprite>();
		}

		// Halves the sprite's inner rect along the scroll direction so that the offset has room to
		// slide; it finds the sprite on the same object when none is assigned.
		if (direction == Direction.Vertical) {
            spriteTarget.uvModifiers = new Rect(0, 0, 1, 0.5f);
		} else {
            spriteTarget.uvModifiers = new Rect(0, 0, 0.5f, 1);
		}
	}

    void Update()
    {
        Rect rect = spriteTarget.uvModifiers;
        if (playAnimation)
        {
            // The offset grows by speed times frame time and wraps into 0 to 1. For example, 0.99
            // + 0.02 = 1.01 becomes 0.01, and -0.1 becomes 0.9.
            if (direction == Direction.Vertical)
            {
                rect.y += speed * Time.deltaTime;
                while (rect.y < 0) rect.y += 1f;
                while (rect.y > 1f) rect.y %= 1f;
            }
            else
            {
                rect.x += speed * Time.deltaTime;
                while (rect.x < 0) rect.x += 1f;
                while (rect.x > 1f) rect.x %= 1f;
            }
            // The offset is written back only while playing, so it stays where it stopped.
            spriteTarget.uvModifiers = rect;
        }
    }
}
