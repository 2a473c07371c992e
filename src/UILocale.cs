/*
 * Fills a UILabel on the same object with line UseLine of locale UseLocale, and checks the LANG
 * option each frame so the text is reloaded when the language changes.
 */
using UnityEngine;

public class UILocale : MonoBehaviour {

    public string UseLocale;
    public int UseLine;
    private string UseLang;

    // Use this for initialization
    void Start() {

        changeLocale();
    }

    // Update is called once per frame
    void Update() {

        if (dataSystem.getOption("LANG") != null && UseLang != dataSystem.getOption("LANG")) {

            changeLocale();
        }
    }

    private void changeLocale() {

        if (dataSystem.getOption("LANG") != null) {

            // The language is recorded even without a label, so Update stops calling changeLocale
            // for this language.
            UseLang = dataSystem.getOption("LANG");

            if (GetComponent < UILabel > () != null) {

                GetComponent < UILabel > ().text = dataUtil.loadLocale(UseLocale, UseLang, UseLine);
            }
        }
    }
}
