/*
 * Switches the sprite between its idle and hover variants by replacing one word with the other in
 * the current sprite name.
 */
using UnityEngine;

public class objControl : MonoBehaviour {
    private UISprite thisSprite;

    void Start() {
        thisSprite = GetComponent<UISprite>();
    }

    public void OnIdle() {
        thisSprite.spriteName = thisSprite.spriteName.Replace("hover", "idle");
    }

    public void OnHover() {
        thisSprite.spriteName = thisSprite.spriteName.Replace("idle", "hover");
    }
}
