/*
 * Gives the play background a random theme atlas at start, then each frame slides it opposite to
 * the Character's x position.
 */
using UnityEngine;

public class bgControl : MonoBehaviour {
	//Object
	public GameObject Play_PanelBackground;

	//Sprite
	public UIAtlas[] Theme;

	private GameObject objChar;

	void Start () {
		int ranNo = Random.Range(0,Theme.Length);
		Play_PanelBackground.GetComponent<UISprite>().atlas = Theme[ranNo];
		Play_PanelBackground.GetComponent<UISprite>().spriteName = "game_theme_01";
		Play_PanelBackground.GetComponent<UISprite>().width = 900;
		Play_PanelBackground.GetComponent<UISprite>().height = 480;

		objChar = GameObject.Find("Character");
	}
	
	// Update is called once per frame
	void Update () {
		// Example: Character at x = 400 puts the background at x = -50; y and z are kept.
		Play_PanelBackground.transform.localPosition = new Vector3(-(objChar.transform.localPosition.x / 8),Play_PanelBackground.transform.localPosition.y,Play_PanelBackground.transform.localPosition.z);
	}
}
