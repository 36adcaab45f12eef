/*
 * Repeatedly animates an icon every delay seconds: a rotation shake, then a local jump by JumpDis,
 * then a move back to the local position recorded at Start. iTween chains the steps by calling
 * doJump and JumpBack by name through oncomplete.
 */
using UnityEngine;
using System.Collections;

public class NewYearIconAnimate : MonoBehaviour {

    private Vector3 OrgPos;
    public float delay = 4;
    public float ShakeTime = 1;
    public float JumpTime = 1;
    public Vector3 ShakeRotateMax = new Vector3(1, 1, 1);
    public Vector3 JumpDis = new Vector3(1, 1, 1);
    void Start()
    {
        OrgPos = transform.localPosition;
        StartCoroutine(ShakeDelay(delay));
    }

    private IEnumerator ShakeDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        doShake();
        // Each run starts the next wait, so the cycle repeats for the object's life. With the
        // defaults one cycle takes 1 + 1 + 0.5 = 2.5 s, inside the 4 s delay.
        StartCoroutine(ShakeDelay(delay));
    }

    private void doShake()
    {
        iTween.ShakeRotation(gameObject, iTween.Hash(
                                    "amount", ShakeRotateMax,
                                    "time", ShakeTime,
                                    "oncomplete", "doJump",
                                    "oncompletetarget",gameObject
            ));
    }

    private void doJump()
    {
        iTween.MoveBy(gameObject, iTween.Hash(
                                    "amount", JumpDis,
                                    "time", JumpTime,
                                    "islocal", true,
                                    "oncomplete", "JumpBack",
                                    "oncompletetarget", gameObject
            ));
    }

    private void JumpBack()
    {
        iTween.MoveTo(gameObject, iTween.Hash(
                                    "position", OrgPos,
                                    "time", JumpTime / 2,
                                    "islocal", true
            ));
    }

}
