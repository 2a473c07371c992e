using UnityEngine;

public class objControl : MonoBehaviour {
    private UISprite obj;

    void Start() {
        obj = GetComponent<UISprite>();
    }

    /// <summary>
    /// Swaps sprites by name, so sprite names must contain "idle" or "hover".
    /// </summary>
    public void OnIdle() {
        obj.spriteName = obj.spriteName.Replace("hover", "idle");
    }

    public void OnHover() {
        obj.spriteName = obj.spriteName.Replace("idle", "hover");
    }
}
