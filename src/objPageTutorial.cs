/*
 * Tutorial pager that shows one grpPage/Page_N child at a time. onNext advances only when the next
 * page exists, onPrev stops at 1, and onClose destroys the pager.
 */
using UnityEngine;

public class objPageTutorial : MonoBehaviour {
	
	public int usePage = 1;
	private int maxPage = 33;
	
	void Start() {
		
		selectPage();
		
	}
	
	public void onClose() {
		Destroy(this.gameObject);
	}
	
	public void onNext() {
		if(transform.FindChild("grpPage/Page_" + (usePage+1)) != null) {
			usePage++;
			selectPage();
		}
	}
	
	public void onPrev() {
		if(usePage > 1) {
			usePage--;
			selectPage();
		}
	}
	
	void selectPage() {
		for(int i=1;i<=maxPage;i++) {
			// Pages are looked up by number, so only Page_1 to Page_33 are toggled, and missing
			// numbers are skipped.
			if(transform.FindChild("grpPage/Page_" + i) != null) {
				(transform.FindChild("grpPage/Page_" + i)).gameObject.SetActive(usePage == i);
			}
		}
	}
	
}
