/*
 * Sets up a scene when it starts. It stores the scene name in dataSystem and sends the player to
 * "Start" when no user code is saved. For "Play" it hides all four panels, then shows the game
 * panel, starts the creature check, and shows the tutorial when that option is "1".
 */
using UnityEngine;

public class dataControl : MonoBehaviour {
	public string SceneName;
	public GameObject Play_PanelGame;
	public GameObject Play_PanelPause;
	public GameObject Play_PanelGameover;
	public GameObject Play_PanelTutorial;
	
	// Start
	void Start () {
		dataSystem.useScene = SceneName;
		
		// User Check
		if(dataSystem.getUserStats("USRCODE") == string.Empty) {
			Application.LoadLevel("Start");
		}
		
		// Init
		switch(SceneName){
		case "Play":
			Play_PanelGame.SetActive(false);
			Play_PanelPause.SetActive(false);
			Play_PanelGameover.SetActive(false);
			Play_PanelTutorial.SetActive(false);
			break;
		}
		
		// Start
		switch(SceneName){
		case "Play":
			Play_PanelGame.SetActive(true);
			// The game panel must have a child at "UI/Creature" with a creatureControl component.
			Play_PanelGame.transform.FindChild("UI/Creature").GetComponent<creatureControl>().checkStart();
			
			if(dataSystem.getOption("TUTORIAL") == "1") {
				Play_PanelTutorial.SetActive(true);
			}
			break;
		}
	}
}
