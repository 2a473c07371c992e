/*
 * On Start, fills the "Text" and "Summary" labels with main_locale entries 2 and 3 in the current
 * language.
 */
using UnityEngine;

using SimpleJSON;

/*******************************************
 * SkyDrop - 페이지 3 다국어
 *******************************************/
public class objPage3Lang : MonoBehaviour
{
	private void Start() {
		transform.FindChild("Text").GetComponent<UILabel>().text		= dataUtil.loadLocale("main_locale",dataSystem.getOption("LANG"),2);
		transform.FindChild("Summary").GetComponent<UILabel>().text		= dataUtil.loadLocale("main_locale",dataSystem.getOption("LANG"),3);
	}
}
