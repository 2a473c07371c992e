/*
 * Sends the game inventory to /game/outgame after a run and returns to Main; without a user code
 * it loads Intro instead. On result code 1 it calls setInven for each game-inventory entry, clears
 * the game inventory, and stores the cash, gold and action point values from the reply. It
 * replaces the stored inventory when the reply holds an inventory object. It then resets game
 * stats, unloads unused assets and loads Main after one second. Errors, an empty body or any other
 * code show a localized message and load Main after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class outGameControl : MonoBehaviour {
    
    IEnumerator Start() {

        if (dataSystem.getUserStats("USRCODE") == string.Empty) {

            Application.LoadLevel("Intro");
            yield break;
        }

        // online requester. ( outGame )
        Hashtable udata = new Hashtable();
        udata.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
        
        foreach(DictionaryEntry item in dataSystem.usrGameInven)
        {
            
            udata.Add("I[" + item.Key.ToString() + "]", item.Value.ToString());
        }

        WWW www = SimpleWWW.ConnWWW.url("/game/outgame", udata);

        yield return www;
        if (www.error != null || www.text == string.Empty) {

            dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 0));
            yield return new WaitForSeconds(1.5f);
            Application.LoadLevel("Main");
            yield break;
        }
        
        var data = SimpleJSON.JSON.Parse(www.text);
        
        switch (data[0].AsInt)
        {

            case 1:
                foreach(DictionaryEntry item in dataSystem.usrGameInven)
                {

                    // Keys and values must parse as ints. These entries are cleared again by
                    // clearInven below when the reply carries an inventory object.
                    dataSystem.setInven(int.Parse(item.Key.ToString()), int.Parse(item.Value.ToString()));
                }
                dataSystem.clearGameInven();

                dataSystem.setUserStats("Cash", data[1][0].Value);
                dataSystem.setUserStats("Gold", data[1][1].Value);
                dataSystem.setUserStats("ActionPoint", data[1][2].Value);
                dataSystem.setUserStats("ActionPointDate", data[1][3].Value);
                dataSystem.chkActionDate = (int)Time.time;

                // Index 7 replaces the whole stored inventory, e.g. {"5":"3"} leads to setInven(5,
                // 3).
                if (data[1][7].AsObject != null) {


                    dataSystem.clearInven();

                    // inventory.
                    foreach(System.Collections.Generic.KeyValuePair<string, SimpleJSON.JSONNode> item in data[1][7].AsObject)
                    {

                        dataSystem.setInven(int.Parse(item.Key), int.Parse(item.Value));
                    }
                }

                dataSystem.resetGameStats();

                Resources.UnloadUnusedAssets();
                yield return new WaitForSeconds(1.0f);
                Application.LoadLevel("Main");
                break;

            default:

                dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 1));
                yield return new WaitForSeconds(1.5f);
                Application.LoadLevel("Main");
                break;
        }

    }
}
