/*
 * Starts an endless iTween ping-pong that scales this object between its starting scale and a
 * uniform 0.6, one second each way with sine easing.
 */
using UnityEngine;
using System.Collections;

public class ScalePlane : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        ScalAnimItween(0.6f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void ScalAnimItween(float s)
    {
        Hashtable p = new Hashtable();
        p.Add("easeType", iTween.EaseType.easeInOutSine);
        p.Add("time", 1f);
        p.Add("looptype", "pingPong");
        p.Add("scale", new Vector3(s, s, s));
        iTween.ScaleTo(gameObject, p);
    }

}
