/*
 * Switches a button between two sprite names on each press; the normal, pressed and hover states
 * and the background sprite all get the same name.
 */
using UnityEngine;

public class UIToggleBtn : MonoBehaviour {

	public UIImageButton imageBtn;
	public UISprite backgroundSprite;
    public string normalSprite;
    public string toggleSprite;
	/// <summary>
	/// Starts true, so the first press shows toggleSprite.
	/// </summary>
	private bool toggle = true;

	private void OnPress(bool isDown) {
        Debug.Log("pressed ");
		// Only the press-down event flips the state; the release is ignored.
		if (isDown) {
			toggle = !toggle;

            if (toggle)
            {
                imageBtn.normalSprite = normalSprite;
                imageBtn.pressedSprite = normalSprite;
                imageBtn.hoverSprite = normalSprite;
                backgroundSprite.spriteName = normalSprite;
			} else {
                imageBtn.normalSprite = toggleSprite;
                imageBtn.pressedSprite = toggleSprite;
                imageBtn.hoverSprite = toggleSprite;
                backgroundSprite.spriteName = toggleSprite;
			}
		}
	}
}
