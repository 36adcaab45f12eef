/*
 * Starts an endless iTween ping-pong that scales this object between its starting scale and a
 * uniform 0.35, 0.2 seconds each way with sine easing.
 */
using UnityEngine;
using System.Collections;

public class ScaleAnim : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        ScalAnimItween(0.35f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void ScalAnimItween(float s)
    {
        Hashtable p = new Hashtable();
        p.Add("easeType", iTween.EaseType.easeInOutSine);
        p.Add("time", 0.2f);
        p.Add("looptype", "pingPong");
        p.Add("scale", new Vector3(s, s, s));
        iTween.ScaleTo(gameObject, p);
    }

}
