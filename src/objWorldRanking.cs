/*
 * Fills one row of the world ranking board with name, level, score, country flag and rank badge.
 * setUser builds the player's own row, named ItemWorldRanking_00000, with background 02 and a
 * looping pink highlight. setWorld builds the other rows, named by rank zero-padded to five
 * digits, with background 01.
 */
using UnityEngine;

public class objWorldRanking : MonoBehaviour {
	
	public void setUser(string _name,string _level,string _flag,string _score,string _ranking) {
		
		setName(_name);
		setLevel(_level);
		setScore(_score);
		// An empty country code falls back to EN before dataSystem.checkCountry picks the flag
		// sprite.
		setFlag(_flag != string.Empty ? _flag : "EN");
		// The rank is shown only when one is given and the score is positive; otherwise it becomes
		// 0, which is drawn as "-".
		setRanking(_ranking != string.Empty ? int.Parse(_score) > 0 ? int.Parse(_ranking) : 0 : 0);
		
		this.name = "ItemWorldRanking_00000";
		GetComponent<UISprite>().spriteName = "board_background_type_a_02";
		
		setHighlight();
	}
	
	public void setWorld(string _name,string _level,string _flag,string _score,string _ranking) {
		
		setName(_name);
		setLevel(_level);
		setScore(_score);
		setFlag(_flag != string.Empty ? _flag : "EN");
		setRanking(_ranking != string.Empty ? int.Parse(_score) > 0 ? int.Parse(_ranking) : 0 : 0);
		
		for(int i=_ranking.Length; i<5; i++) _ranking = "0" + _ranking;
		
		this.name = "ItemWorldRanking_" + _ranking;
		GetComponent<UISprite>().spriteName = "board_background_type_a_01";
	}
	
	public void setName(string n) {
		transform.FindChild("Name").GetComponent<UILabel>().text = n;
	}
	
	public void setLevel(string n) {
		transform.FindChild("Level").GetComponent<UILabel>().text = n;
	}
	
	public void setScore(string n) {
		transform.FindChild("Score").GetComponent<UILabel>().text = dataUtil.number_format(n);
	}
	
	public void setRanking(int n) {
		
		GameObject objectRanking = transform.FindChild("Ranking").gameObject;
		
		if(1 <= n && n <= 3) {
			objectRanking.GetComponent<UISprite>().spriteName = "ranking_best_" + n.ToString ();
			objectRanking.transform.FindChild("Label").gameObject.SetActive(false);
		} else {
			objectRanking.GetComponent<UISprite>().enabled = false;
			objectRanking.transform.FindChild("Label").GetComponent<UILabel>().text = n > 0 ? n.ToString () : "-";
		}
		
	}
	
	public void setFlag(string n) {
		transform.FindChild("Flag").GetComponent<UISprite>().spriteName = "NATIONAL_FLAG_" + dataSystem.checkCountry(n);
	}
	
	// ------------------------------------ Highlight
	
	public void setHighlight() {
		
		TweenColor h = this.gameObject.AddComponent<TweenColor>();
		h.to = new Color32(255,105,255,255);
		
		// The curve rises from 0 to 1 at half time and falls back to 0, so each 2-second loop
		// fades to the target colour and back.
		h.animationCurve = new AnimationCurve(new Keyframe(0,0),new Keyframe(0.5f,1),new Keyframe(1,0));
		h.duration = 2.0f;
		h.style = UITweener.Style.Loop;
		h.Play();
	}
	
	
}
