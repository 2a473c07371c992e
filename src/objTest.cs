/*
 * Logs dataUtil.number_format results at start for sample numeric strings of four to ten digits.
 */
using UnityEngine;

public class objTest : MonoBehaviour {

    void Start() {

        string str = "1234567890";
        Debug.Log(dataUtil.number_format(str));
        Debug.Log(dataUtil.number_format("1234"));
        Debug.Log(dataUtil.number_format("12345"));
        Debug.Log(dataUtil.number_format("123456"));
        Debug.Log(dataUtil.number_format("1234567"));

    }

}
