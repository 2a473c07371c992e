/*
 * Calls dataSystem.checkPlayInfo once on start, then checks the Pause button in every LateUpdate.
 * While it is held, onQuit builds a confirm WrapBox with four localized texts, and that box's okay
 * event calls runQuit, which quits the application.
 */
using UnityEngine;

public class mainControl : MonoBehaviour {
	
	RaycastHit scrTouched;
	
	void Start() {
		dataSystem.checkPlayInfo();
	}
	
	void LateUpdate () {
		if(Input.GetButton("Pause")) {
			onQuit();
		}
	}
	
	void onQuit() {
		// A new box is added only when no object named WrapBox can be found at this moment.
		if(GameObject.Find("WrapBox") == null) {
			GameObject wrapBox = NGUITools.AddChild(GameObject.Find("UI Root/Camera/Anchor"), Resources.Load("WrapBox") as GameObject);
			wrapBox.GetComponent<plugWrapBox>().setConfirmType(true);
			wrapBox.GetComponent<plugWrapBox>().setText(
				dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 19),
				dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 20),
				dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 21),
				dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 22)
			);
			// EventDelegate finds runQuit by its name, so renaming that method leaves the okay
			// button without a target.
			wrapBox.GetComponent<plugWrapBox>().setOkayEvent(new EventDelegate(this, "runQuit"));
		}
	}
	
	
	public void runQuit() {
		Application.Quit();
	}
}
