/*
 * On Start, labels the world and friend ranking tabs with main_locale entries 0 and 1 in the
 * current language.
 */
using UnityEngine;

using SimpleJSON;

/*******************************************
 * SkyDrop - 페이지 2 다국어
 *******************************************/
public class objPage2Lang : MonoBehaviour
{
	private void Start() {
		transform.FindChild("Ranking_01_World/Label").GetComponent<UILabel>().text		= dataUtil.loadLocale("main_locale",dataSystem.getOption("LANG"),0);
		transform.FindChild("Ranking_02_Friend/Label").GetComponent<UILabel>().text		= dataUtil.loadLocale("main_locale",dataSystem.getOption("LANG"),1);
	}
}
