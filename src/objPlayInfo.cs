/*
 * Fills the play record panel on Start. Each stat gets a localized title from charstats_locale and
 * a value string from dataSystem.getPlayInfo. Values are shown exactly as stored, except PLAYTIME,
 * which is parsed as seconds and shown as clock text.
 */
using UnityEngine;

using SimpleJSON;

/*******************************************
 * SkyDrop - 각종 플레이 기록 값
 *******************************************/
public class objPlayInfo : MonoBehaviour
{
	private void Start()
	{
		transform.Find("BestWave").GetComponent<UILabel>().text			= dataUtil.loadLocale("charstats_locale",dataSystem.getOption("LANG"),0);
		transform.Find("BestWave/Value").GetComponent<UILabel>().text	= dataSystem.getPlayInfo("BESTWAVE");
		
		transform.Find("BestScore").GetComponent<UILabel>().text		= dataUtil.loadLocale("charstats_locale",dataSystem.getOption("LANG"),1);
		transform.Find("BestScore/Value").GetComponent<UILabel>().text	= dataSystem.getPlayInfo("BESTSCORE");
		
		transform.Find("BestGainGold").GetComponent<UILabel>().text		= dataUtil.loadLocale("charstats_locale",dataSystem.getOption("LANG"),2);
		transform.Find("BestGainGold/Value").GetComponent<UILabel>().text	= dataSystem.getPlayInfo("BESTGAINGOLD");
		
		// Total
		transform.Find("PlayGame").GetComponent<UILabel>().text			= dataUtil.loadLocale("charstats_locale",dataSystem.getOption("LANG"),3);
		transform.Find("PlayGame/Value").GetComponent<UILabel>().text	= dataSystem.getPlayInfo("PLAYGAME");
		
		transform.Find("PlayTime").GetComponent<UILabel>().text			= dataUtil.loadLocale("charstats_locale",dataSystem.getOption("LANG"),4);
		// PLAYTIME must parse as an integer; otherwise int.Parse throws and the labels after it
		// stay unset.
		int _mtime		= int.Parse(dataSystem.getPlayInfo("PLAYTIME"));
		// Integer division already floors, so Mathf.Floor changes nothing; 3725 seconds gives hour
		// 1, then min 2 and sec 5.
		int _hour 		= (int)Mathf.Floor(_mtime/3600);
		int _min 		= (int)Mathf.Floor((_mtime-_hour*3600)/60);
		int _sec 		= (int)Mathf.Floor((_mtime-(_hour*3600)-_min*60)%60);
		// The hour appears only when above 0 and is not padded; minutes and seconds are padded to
		// two digits, so 3725 shows "1:02:05" and 65 shows "01:05".
		transform.Find("PlayTime/Value").GetComponent<UILabel>().text	= (_hour > 0 ? _hour.ToString() + ":" : string.Empty) + (_min.ToString().Length != 2 ? "0" : string.Empty) + _min.ToString() + ":" + (_sec.ToString().Length > 1 ? string.Empty : "0") + _sec.ToString();
		
		transform.Find("PlayTotalGainGold").GetComponent<UILabel>().text		= dataUtil.loadLocale("charstats_locale",dataSystem.getOption("LANG"),6);
		transform.Find("PlayTotalGainGold/Value").GetComponent<UILabel>().text	= dataSystem.getPlayInfo("PLAYGAINGOLD");
		
		transform.Find("PlayTotalUseGold").GetComponent<UILabel>().text			= dataUtil.loadLocale("charstats_locale",dataSystem.getOption("LANG"),7);
		transform.Find("PlayTotalUseGold/Value").GetComponent<UILabel>().text	= dataSystem.getPlayInfo("PLAYUSEGOLD");
		
		// This label uses locale index 5, while the gold totals above use 6 and 7.
		transform.Find("DestroyMeteor").GetComponent<UILabel>().text		= dataUtil.loadLocale("charstats_locale",dataSystem.getOption("LANG"),5);
		transform.Find("DestroyMeteor/Value").GetComponent<UILabel>().text	= dataSystem.getPlayInfo("DESTROYMETEOR");
	}
}
