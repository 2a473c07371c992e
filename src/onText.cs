/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class onText : MonoBehaviour {
    void Start(){
    }

    void Update(){
    }
}
