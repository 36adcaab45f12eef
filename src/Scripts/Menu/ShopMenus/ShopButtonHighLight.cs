/*
 * Flashes this button while the game is paused. Unscaled real time builds up in
 * flashIntervalCounter, and each time it passes flashInterval the alpha is tweened up and back
 * down. A copy of plusParticles is then spawned as a child and destroyed 2 s later.
 */
using UnityEngine;
using System.Collections;

public class ShopButtonHighLight : MonoBehaviour
{
    public GameObject plusParticles;
    public float flashInterval = 3.0f;
    private float flashIntervalCounter = 0.0f;
    private float realTimeLast = 0.0f;

    private Transform plusParticlesTemp;
    // Use this for initialization
    void Start()
    {
        realTimeLast = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        // The counter resets even when the game is not paused, so a flash happens only if the
        // interval ends during a pause.
        if (flashIntervalCounter > flashInterval)
        {
            flashIntervalCounter = 0.0f;

            if (PauseGame.IsPaused())
            {

                FlashPlusHilight(0.25f);

                plusParticlesTemp = (Instantiate(plusParticles) as GameObject).transform;
                plusParticlesTemp.parent = transform;

                plusParticlesTemp.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                StartCoroutine(DestroyPlusParticles());
            }
        }

        // Uses a real-time delta, so the timing keeps running while time scale is zero.
        flashIntervalCounter = flashIntervalCounter + (Time.realtimeSinceStartup - realTimeLast);
        realTimeLast = Time.realtimeSinceStartup;
    }

    IEnumerator DestroyPlusParticles()
    {
        float endTime = Time.realtimeSinceStartup + 2.0f;
        while (Time.realtimeSinceStartup < endTime)
            yield return 0;
        Destroy(plusParticlesTemp.gameObject);
    }

    void FlashPlusHilight(float speed)
    {
        iTween.ColorTo(gameObject, iTween.Hash("a", 1.0, "ignoretimescale", true, "includechildren", false, "time", speed));
        StartCoroutine(iTweenHack(speed));
    }

    /// <summary>
    /// Waits the fade-in time in real time, then fades the alpha back to 0 over the same duration.
    /// </summary>
    IEnumerator iTweenHack(float delay)
    {
        float endtime = Time.realtimeSinceStartup + delay;

        while (Time.realtimeSinceStartup < endtime)
            yield return 0;

        iTween.ColorTo(gameObject, iTween.Hash("a", 0.0, "ignoretimescale", true, "includechildren", false, "time", delay));
    }
}
