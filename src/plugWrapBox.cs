/*
 * Runs a single reusable popup dialog with a title, summary text and okay, cancel and close
 * buttons. Awake renames the object to WrapBox, destroys itself if another copy exists, caches the
 * child objects and starts the panel transparent. Callers set the confirm and close types and wire
 * button events through setOkayEvent and setCancelEvent. They then call setText, which fills the
 * labels, resizes the frame around the summary and fades the panel in. onClose fades the dialog
 * out and then destroys it or only deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class plugWrapBox : MonoBehaviour {

	/// <summary>
	/// Fixed frame size; zero or less keeps the size taken from the summary label.
	/// </summary>
	public int setWidth;
	public int setHeight;
	
	private string objName = "WrapBox";
	/// <summary>
	/// True destroys the dialog on close; false only deactivates it.
	/// </summary>
	private bool CloseType = true;
	/// <summary>
	/// True shows separate okay and cancel buttons; false shows only the cancel button, relabelled
	/// with the okay text.
	/// </summary>
	private bool ConfirmType;
	private bool inStatus = true;
	
	private GameObject _Wrap;
	private GameObject _Title;
	private GameObject _Summary;
	private GameObject _btnOkay;
	private GameObject _btnCancel;
	private GameObject _btnClose;
	
	// Use this for initialization
	void Awake() {
		
		// If another object already named WrapBox is found, this instance destroys itself.
		if(GameObject.Find(objName) != null && GameObject.Find(objName) != this.gameObject) {
			Destroy(this.gameObject);
		}
		
		this.gameObject.name = objName;
		
		_Wrap = this.transform.Find("Wrap").gameObject;
		_Title = this.transform.Find("Wrap/Title").gameObject;
		_Summary = this.transform.Find("Wrap/Summary").gameObject;
		_btnOkay = this.transform.Find("Wrap/btnOkay").gameObject;
		_btnCancel = this.transform.Find("Wrap/btnCancel").gameObject;
		_btnClose = this.transform.Find("Wrap/btnClose").gameObject;
		
		this.GetComponent<UIPanel>().alpha = 0;
		_Wrap.transform.localScale = new Vector3(0, 0, 1);
	}

	void Start () {
		runResize();
	}
	
	public void runResize() {
		// Frame size is the summary size plus 100 by 200, raised to at least 380 by 280; for
		// example, a 200 by 50 label gives 300 by 250, which becomes 380 by 280.
		int _custWidth = (int)(_Summary.GetComponent<UILabel>().localSize.x + 100);
		int _custHeight = (int)(_Summary.GetComponent<UILabel>().localSize.y + 200);
		
		if(setWidth > 0) {
			_custWidth = setWidth;
		}
		
		if(setHeight > 0) {
			_custHeight = setHeight;
		}
		
		_Wrap.GetComponent<UISprite>().width 	= (_custWidth >= 380) ? _custWidth : 380;
		_Wrap.GetComponent<UISprite>().height 	= (_custHeight >= 280) ? _custHeight : 280;
		
		// With a 380 by 280 frame, the close button sits at (190, 135), the title at (-145, 100)
		// and the summary at (-135, 60).
		_btnClose.transform.localPosition	 	= new Vector3(0 + (_Wrap.GetComponent<UISprite>().localSize.x / 2), 0 + (_Wrap.GetComponent<UISprite>().localSize.y / 2) - 5, 0);
		_Title.transform.localPosition		 	= new Vector3(0 - (_Wrap.GetComponent<UISprite>().localSize.x / 2) + 45, 0 + (_Wrap.GetComponent<UISprite>().localSize.y / 2) - 40,  0);
		_Summary.transform.localPosition 		= new Vector3(0 - (_Wrap.GetComponent<UISprite>().localSize.x / 2) + 55, 0 + (_Wrap.GetComponent<UISprite>().localSize.y / 2) - 80,  0);
		
		// In single-button mode the cancel button is centred 55 units above the frame bottom and
		// copies the okay label, so setOkayText must run before this.
		if(ConfirmType == false) {
			_btnCancel.transform.localPosition	 	= new Vector3(0, 0 - (_Wrap.GetComponent<UISprite>().localSize.y / 2) + 55, 0);
			_btnCancel.transform.Find("Label").GetComponent<UILabel>().text = _btnOkay.transform.Find("Label").GetComponent<UILabel>().text;
			_btnOkay.SetActive(false);
		}
		else {
			_btnOkay.transform.localPosition		= new Vector3(+ 85, 0 - (_Wrap.GetComponent<UISprite>().localSize.y / 2) + 55, 0);
			_btnCancel.transform.localPosition	 	= new Vector3(- 85, 0 - (_Wrap.GetComponent<UISprite>().localSize.y / 2) + 55, 0);
		}
	}
	
	public void runAlpha() {
		
		TweenAlpha _Alpha = this.gameObject.AddComponent<TweenAlpha>();
		_Alpha.from = 0;
		_Alpha.to = 1;
		_Alpha.duration = 0.2f;
		_Alpha.Play();
	}
	
	public void setConfirmType(bool n) {
		ConfirmType = n;
	}
	
	public void setCloseType(bool n) {
		CloseType = n;
	}
	
	public void onClose() {
		// inStatus stops repeated clicks from starting a second fade-out while one is running.
		if(inStatus == true) {
			inStatus = false;
			StartCoroutine("WaitDestroyRequest");
		}
	}
	
	IEnumerator WaitDestroyRequest() {
		
		TweenAlpha _Alpha = this.gameObject.AddComponent<TweenAlpha>();
		_Alpha.from = 1;
		_Alpha.to = 0;
		_Alpha.duration = 0.2f;
		_Alpha.Play();
		
		// The wait matches the 0.2 second tween, so the object is removed only after it has faded
		// out.
		yield return new WaitForSeconds(0.2f);
		inStatus = true;
		
		if(CloseType == true) {
			Destroy(this.gameObject);
		}
		else {
			this.gameObject.SetActive(false);
		}
	}
	
	/*
		* setOkayEvent
	*/
	public void setOkayEvent(EventDelegate n) {
		// The target button depends on ConfirmType at the time of the call, so setConfirmType must
		// come first. onClose is added after the caller's handler, so the dialog closes once that
		// handler runs.
		EventDelegate.Add((ConfirmType == true) ? _btnOkay.GetComponent<UIButton>().onClick : _btnCancel.GetComponent<UIButton>().onClick, n);
		EventDelegate.Add((ConfirmType == true) ? _btnOkay.GetComponent<UIButton>().onClick : _btnCancel.GetComponent<UIButton>().onClick, new EventDelegate(this, "onClose"));
	}
	
	/*
		* setOkayText
	*/
	public void setOkayText(string n) {
		_btnOkay.transform.Find("Label").GetComponent<UILabel>().text = n;
	}
	
	/*
		* setCancelEvent
	*/
	public void setCancelEvent(EventDelegate n) {
		// The same handler is attached to both the cancel button and the corner close button.
		EventDelegate.Add(_btnCancel.GetComponent<UIButton>().onClick, n);
		EventDelegate.Add(_btnClose.GetComponent<UIButton>().onClick, n);
	}
	
	/*
		* setCancelText
	*/
	public void setCancelText(string n) {
		_btnCancel.transform.Find("Label").GetComponent<UILabel>().text = n;
	}
	
	/*
		* setTitle
	*/
	public void setTitle(string n) {
		_Title.GetComponent<UILabel>().text = n;
	}
	
	/*
		* setSummary
	*/
	public void setSummary(string n) {
		_Summary.GetComponent<UILabel>().text = n;
	}
	
	/*
		* setText
	*/
	public void setText(string __title, string __summary, string __okaytext, string __canceltext) {
		setTitle(__title);
		setSummary(__summary);
		setOkayText(__okaytext);
		setCancelText(__canceltext);
		
		// Resizing runs after the texts are set because the frame size and button labels depend on
		// them.
		runResize();
		runAlpha();
	}
}
