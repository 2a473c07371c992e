/*
 * Plays game-over effects. effBest shows the second effect object at once. effLevelup waits four
 * seconds, then shows the first one and adds a looping 7 fps level-up animation to the
 * Info/grpChar/Character child. checkStart only clears a private flag.
 */
using UnityEngine;
using System.Collections;

public class gameoverControl : MonoBehaviour {

    public GameObject[] effectObject;
    private bool inStatus = true;
    
    // Use this for initialization
    void Start() {
    
    }
    
    public void checkStart() {
    
        if (inStatus) {
            inStatus = false;
        }
    }
    
    public void effLevelup() {

        StartCoroutine("WaitLvupAnimationRequest");
    }

    public void effBest() {

        effectObject[1].SetActive(true);
    }

    IEnumerator WaitLvupAnimationRequest()
    {

        yield return new WaitForSeconds(4.0F);
        effectObject[0].SetActive(true);

        UISpriteAnimation objChar = transform.FindChild("Info/grpChar/Character").gameObject.AddComponent < UISpriteAnimation > ();
        objChar.framesPerSecond = 7;
        objChar.namePrefix = "character_1_lvup_";
        objChar.loop = true;

    }

}
