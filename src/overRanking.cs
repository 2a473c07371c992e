/*
 * Fills the game-over world ranking two seconds after start. The JSON is requested from
 * /ranking/world with the player's USRCODE only while dataSystem.dataRankingWorld is null, so
 * later runs reuse it. Element 0 must be 1. Element 1 holds the player's row at [0] with five
 * fields and the world list at [1].
 */
using UnityEngine;
using System.Collections;

public class overRanking : MonoBehaviour {

    private bool inStatus = true;

    void Start () {
        if (inStatus)
        {
            StartCoroutine("WaitRequest");
        }
	}
	
	private System.Collections.IEnumerator WaitRequest()
    {
        inStatus = false;

        yield return new WaitForSeconds(2);

        // 최초실행
        if (dataSystem.dataRankingWorld == null)
        {
            System.Collections.Hashtable udata = new System.Collections.Hashtable();
            udata.Add("USRCODE", dataSystem.getUserStats("USRCODE"));

            WWW www = SimpleWWW.ConnWWW.url("/ranking/world", udata);
            yield return www;

            // A failed or empty reply shows locale message 0 and leaves the cache null, so the
            // next run sends the request again.
            if (www.error != null || www.text == string.Empty)
            {
                dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0));
                inStatus = true;
                yield break;
            }
            dataSystem.dataRankingWorld = SimpleJSON.JSON.Parse(www.text);
        }
        // A status other than 1 shows the same message and adds no rows.
        if (dataSystem.dataRankingWorld[0].AsInt != 1)
        {
            dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0));
            inStatus = true;
            yield break;
        }

        GameObject objGrid = transform.FindChild("Grid").gameObject;
        GameObject defObj = (GameObject)Resources.Load("Page/ItemGameoverRanking");

        // 개인랭킹
        GameObject userObj = NGUITools.AddChild(objGrid, defObj);
        userObj.GetComponent<objWorldRanking>().setUser(dataSystem.dataRankingWorld[1][0][0].Value,
                                                        dataSystem.dataRankingWorld[1][0][1].Value,
                                                        dataSystem.dataRankingWorld[1][0][2].Value,
                                                        dataSystem.dataRankingWorld[1][0][3].Value,
                                                        dataSystem.dataRankingWorld[1][0][4].Value);

        yield return new WaitForSeconds(0.1f);

        // 세계랭킹
        if (dataSystem.dataRankingWorld[1][1].Count > 0)
        {
            for (int i = 0; i < dataSystem.dataRankingWorld[1][1].Count; i++)
            {
                // At most ten world rows are shown. Each starts at zero scale, and its TweenScale
                // delay grows by 0.1 seconds per row, so the rows pop in one after another.
                if (i >= 10)
                    break;
                SimpleJSON.JSONNode wr = dataSystem.dataRankingWorld[1][1][i];

                GameObject worldRanking = NGUITools.AddChild(objGrid, defObj);
                worldRanking.transform.localScale = new Vector3(0, 0, 1);
                worldRanking.GetComponent<objWorldRanking>().setWorld(wr[0].Value, wr[1].Value, wr[2].Value, wr[3].Value, (i + 1).ToString());
                worldRanking.GetComponent<TweenScale>().delay = 0.1f * (i + 1);
            }
        }

        yield return new WaitForSeconds(0.5f);

        inStatus = true;
    }
}
