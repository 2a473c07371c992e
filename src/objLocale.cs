/*
 * Builds a UILabel's text from locale entries. lineTitle entries joined by spaces go to this
 * label, lineSummary entries joined by line breaks go to the child named Summary, and each <br />
 * becomes a line break. Update re-renders whenever the LANG option differs from the last language
 * used.
 */
using UnityEngine;

public class objLocale : MonoBehaviour {
	
	public int[] lineTitle;
	public int[] lineSummary;
	public string useLocale = string.Empty;
	
	string useLang = string.Empty;
	
	void Start() {
		
		setText();
		
	}
	
	void Update() {
		
		if(useLang != dataSystem.getOption("LANG")) {
			setText();
		}
		
	}
	
	void setText() {
		
		useLang = dataSystem.getOption("LANG");
			
		
		string tLineTitle = string.Empty;
		
		for(int i=0;i<lineTitle.Length;i++) {
			

			// The separator is added only after the first entry, and empty arrays leave the label
			// empty.
			tLineTitle += (tLineTitle != string.Empty ? " " : string.Empty) + dataUtil.loadLocale(useLocale, useLang, lineTitle[i]);

		}
		
		
		this.GetComponent<UILabel>().text = tLineTitle.Replace("<br />", "\n");
		
		
		string tLineSummary = string.Empty;
		
		for(int i=0;i<lineSummary.Length;i++) {
			

			tLineSummary += (tLineSummary != string.Empty ? "\n" : string.Empty) + dataUtil.loadLocale(useLocale, useLang, lineSummary[i]);

		}
		
		(transform.FindChild("Summary")).GetComponent<UILabel>().text = tLineSummary.Replace("<br />", "\n");
		
	}
	
}
