using UnityEngine;

public class tutorialControl : MonoBehaviour {

    // Use this for initialization
    void Start() {
    
        if (dataSystem.getOption("TUTORIAL") == "1") {
            dataSystem.setOption("TUTORIAL", "0");
            setTextLang();
            // Time stays frozen until onContinue sets timeScale back to 1.
            Time.timeScale = 0;
        } else {

            onContinue();
        }
    }
    
    public void onContinue() {

        Time.timeScale = 1;
        Destroy(gameObject);
    }

    void setTextLang() {

        // Each Tutorial_0k child gets locale line k-1; all these child paths must exist under this
        // object.
        transform.FindChild("Tutorial_01/Tutorial").GetComponent < plugTooltip > ().setText(dataUtil.loadLocale("tutorial_locale", dataSystem.getOption("LANG"), 0));
        transform.FindChild("Tutorial_02/Tutorial").GetComponent < plugTooltip > ().setText(dataUtil.loadLocale("tutorial_locale", dataSystem.getOption("LANG"), 1));
        transform.FindChild("Tutorial_03/Tutorial").GetComponent < plugTooltip > ().setText(dataUtil.loadLocale("tutorial_locale", dataSystem.getOption("LANG"), 2));
        transform.FindChild("Tutorial_04/Tutorial").GetComponent < plugTooltip > ().setText(dataUtil.loadLocale("tutorial_locale", dataSystem.getOption("LANG"), 3));
        transform.FindChild("Tutorial_05/Tutorial").GetComponent < plugTooltip > ().setText(dataUtil.loadLocale("tutorial_locale", dataSystem.getOption("LANG"), 4));
        transform.FindChild("Tutorial_06/Tutorial").GetComponent < plugTooltip > ().setText(dataUtil.loadLocale("tutorial_locale", dataSystem.getOption("LANG"), 5));
        transform.FindChild("Tutorial_07/Tutorial").GetComponent < plugTooltip > ().setText(dataUtil.loadLocale("tutorial_locale", dataSystem.getOption("LANG"), 6));

        transform.FindChild("Continue/Label").GetComponent < UILabel > ().text = dataUtil.loadLocale("tutorial_locale", dataSystem.getOption("LANG"), 7);
    }
}
