/*
 * Runs before a game. Without a user code it loads Intro. Otherwise it resets game stats, takes
 * the game inventory and posts the user code with each item to /game/ingame. On result code 1 it
 * stores the cash, gold and action point values from the reply and loads Play after one second. A
 * network error, an empty body or any other code shows a localized message and loads Main after
 * 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class inGameControl : MonoBehaviour {
    
    IEnumerator Start() {

        if (dataSystem.getUserStats("USRCODE") == string.Empty) {

            Application.LoadLevel("Intro");
            yield break;
        }

        GameObject.Find("Label").GetComponent < UILabel > ().text = dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 12);
        dataSystem.resetGameStats();
        dataSystem.takeGameInven();
        
        // online requester. ( inGame )
        Hashtable udata = new Hashtable();
        udata.Add("USRCODE", dataSystem.getUserStats("USRCODE"));
        
        if (dataSystem.usrGameInven.Count > 0) {
            
            foreach(DictionaryEntry item in dataSystem.usrGameInven)
            {
                
                // Each item is sent as item[<key>] with a minus sign before its value, e.g. key 3
                // with value 2 gives item[3] = "-2".
                udata.Add("item[" + item.Key.ToString() + "]", "-" + item.Value.ToString());
            }
        }
        
        WWW www = SimpleWWW.ConnWWW.url("/game/ingame", udata);
        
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
                
                dataSystem.setUserStats("Cash", data[1][0].Value);
                dataSystem.setUserStats("Gold", data[1][1].Value);
                dataSystem.setUserStats("ActionPoint", data[1][2].Value);
                dataSystem.setUserStats("ActionPointDate", data[1][3].Value);
                dataSystem.chkActionDate = (int)Time.time;

                yield return new WaitForSeconds(1.0f);
                Application.LoadLevel("Play");
                break;

            default:

                dataLog.systemMessage(dataUtil.loadLocale("system_locale", dataSystem.getOption("LANG"), 1));
                yield return new WaitForSeconds(1.5f);
                Application.LoadLevel("Main");
                break;
        }
    }
}
