/*
 * Builds the game-over friend ranking three seconds after the object starts. Friend scores from
 * dataSystem.dataFriends and the player's own score are merged into one id-to-score map and
 * ordered from highest to lowest. Each entry above zero becomes an OverRanking row under the Grid
 * child, with one row added every 0.2 seconds. The player's row is filled from getUserStats, and
 * friend rows come from each friend's Hashtable.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class objGameover : MonoBehaviour {

    void Start()
    {
        StartCoroutine("WaitRankingRequest");
    }

    // 전체랭킹 불러오기 - UI 표시
    private System.Collections.IEnumerator WaitRankingRequest()
    {
        // insert userScore
        yield return new WaitForSeconds(3f);

        // Keys are user ids and must be unique: SortedDictionary.Add throws if the player's id is
        // also a friend key.
        System.Collections.Generic.SortedDictionary<string, int> tmpScore = new System.Collections.Generic.SortedDictionary<string, int>();
        foreach (System.Collections.DictionaryEntry data in dataSystem.dataFriends)
        {
            System.Collections.Hashtable friend = data.Value as System.Collections.Hashtable;
            tmpScore.Add(data.Key.ToString(), int.Parse(friend["Score"].ToString()));
        }
        tmpScore.Add(dataSystem.getUserStats("USRID"), int.Parse(dataSystem.getUserStats("Score")));
        // orderby is stable and the dictionary enumerates by key, so after the Reverse below equal
        // scores come out in descending id order; ids a and b both at 500 give b first, then a.
        var sortedDict = from entry in tmpScore orderby entry.Value ascending select entry;

        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, int>> myList = System.Linq.Enumerable.ToList(sortedDict);
        myList.Reverse();
        int rank = 0;

        foreach (System.Collections.Generic.KeyValuePair<string, int> listScore in myList)
        {
            int listVal = listScore.Value;
            // Zero or negative scores get no row and use up no rank number, so rank counts only
            // the rows shown.
            if (listVal > 0)
            {
                GameObject tmpObj = NGUITools.AddChild(transform.Find("Grid").gameObject, (GameObject)Resources.Load("Page/OverRanking"));
                System.Collections.Hashtable hashTemp;
                if (listScore.Key == dataSystem.getUserStats("USRID"))
                {
                    hashTemp = new System.Collections.Hashtable();
                    hashTemp.Add("ID", dataSystem.getUserStats("USRID"));
                    hashTemp.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
                    hashTemp.Add("Name", dataSystem.getUserStats("USRNAME"));
                    hashTemp.Add("Score", dataSystem.getUserStats("Score"));
                    hashTemp.Add("Picture", dataSystem.getUserStats("ImageURL"));
                }
                else
                {
                    hashTemp = dataSystem.dataFriends[listScore.Key] as System.Collections.Hashtable;
                }
                tmpObj.name = "OverRanking_" + (++rank);
                tmpObj.transform.FindChild("Name").GetComponent<UILabel>().text = hashTemp["Name"].ToString();
                tmpObj.transform.FindChild("Score").GetComponent<UILabel>().text = hashTemp["Score"].ToString();
                tmpObj.transform.FindChild("Profile").GetComponent<objLoadProfile>().url = hashTemp["Picture"].ToString();
                // The first three rows use sprites ranking_best_1 to ranking_best_3 and hide the
                // number label; later rows clear the sprite and show the rank as text.
                if (rank <= 3)
                {
                    tmpObj.transform.FindChild("Ranking").GetComponent<UISprite>().spriteName = "ranking_best_" + rank;
                    tmpObj.transform.FindChild("Ranking").GetComponent<UILabel>().enabled = false;
                }
                else
                {
                    tmpObj.transform.FindChild("Ranking").GetComponent<UISprite>().spriteName = "none";
                    tmpObj.transform.FindChild("Ranking").GetComponent<UILabel>().text = rank.ToString();
                }
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

}
