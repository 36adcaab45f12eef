/*
 * Drives the rotating preview model in the gun upgrade scene. Start looks up the gun, three gear
 * models and four highlight objects by name and keeps them in static fields. Other scripts can
 * then call the static showGunComponent to pick what is visible. Update spins the model slowly on
 * its own until a drag from pointerSlider takes over; once that push has decayed, the StartRotate
 * coroutine hands control back to the idle spin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gunShow : MonoBehaviour
{
    public static GameObject Gun;

    public static GameObject fangdanyi;

    public static GameObject xunzhang;

    public static GameObject xuezi;

    /// <summary>
    /// Highlight objects keyed by gun part. The dictionary is static, so it outlives a scene load
    /// and is cleared again in Start.
    /// </summary>
    public static Dictionary<string, GameObject> Dic_redCube = new Dictionary<string, GameObject>();
    public PointerSlider pointerSlider;
    /// <summary>
    /// Per-frame turn in tenths of a degree. The idle spin raises it to about 4, while a drag can
    /// push it up to ±92.
    /// </summary>
    float rollSpeed;
    private Transform activeTransform;
    /// <summary>
    /// True while the idle spin runs. A drag sets it false and StartRotate sets it back.
    /// </summary>
    private  bool rotate = true;
    // Use this for initialization
    void Start()
    {
        // Without this, reloading the scene would make the Add calls below throw on keys left from
        // the previous load.
        Dic_redCube.Clear();

        Gun = GameObject.Find("kuang");

        fangdanyi = GameObject.Find("fangdanyi");
         xunzhang = GameObject.Find("jun-zhang");
         xuezi = GameObject.Find("xie-zi");

        // These are hidden only after the lookups, because GameObject.Find does not return
        // inactive objects.
        fangdanyi.SetActive(false);
         xunzhang.SetActive(false);
         xuezi.SetActive(false);
         Dic_redCube.Add("qiangtou", GameObject.Find("qiangtou_red"));
         Dic_redCube.Add("qianshen", GameObject.Find("qiangshen_red"));
         Dic_redCube.Add("miaozhunjing", GameObject.Find("miaozhunjing_red"));
         Dic_redCube.Add("zidan", GameObject.Find("zidan_red"));

        showGunComponent(PlayerUpgrades.Type.Barrel);
        activeTransform = transform;
        activeTransform.localRotation = Quaternion.Euler(0, -240, 0);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 newAngle = transform.localRotation.eulerAngles;
        // Only deltas larger than one unit either way count, so small jitter leaves the idle spin
        // alone.
        if (pointerSlider.GetDelta() > 1.0f || pointerSlider.GetDelta() < -1.0f)
        {
            // The first drag after idling discards the idle speed, so the push starts from zero;
            // later drags in the same burst add to it. A delta of 40 adds 10.
            if (rotate)
                rollSpeed = 0;
            rollSpeed += pointerSlider.GetDelta() / 4;
            rotate = false;
        }
        if (!rotate)
        {
            if (rollSpeed > 92)
                rollSpeed = 92;
            if (rollSpeed < -92)
                rollSpeed = -92;
            // Once the speed has decayed into the band just around zero, it is zeroed and the idle
            // spin is scheduled to resume after 0.4 s.
            if (rollSpeed < 0.1f && rollSpeed > 0.0f)
            {
                StartCoroutine(StartRotate());
                rollSpeed = 0;
            }
            if (rollSpeed > -0.1f && rollSpeed < 0.0f)
            {
                StartCoroutine(StartRotate());
                rollSpeed = 0;
            }
            // Speed decays toward zero at 36 per second, so a speed of 10 fades out in about 0.28
            // s.
            if (rollSpeed > 0)
                rollSpeed -= Time.deltaTime * 36;
            else rollSpeed += Time.deltaTime * 36;
        }
        else
            if (rollSpeed < 4)
                rollSpeed += Time.deltaTime * 2;
        // At an idle speed of 4 the model turns 0.4 degrees per frame.
        newAngle.y += rollSpeed * 0.1f;
        transform.localRotation = Quaternion.Euler(newAngle);
    }

    /// <summary>
    /// 显示指定条目所对应的模型
    /// </summary>
    /// <param name="type">指定的条目</param>
    public static void showGunComponent(PlayerUpgrades.Type type)
    {
        // Clears every highlight first; the Unity null check skips entries whose objects were not
        // found in the scene.
        foreach (GameObject sss in Dic_redCube.Values)
        {

            if (sss)
            {
                sss.gameObject.SetActive(false);
            }
            
        }

        Gun.gameObject.SetActive(false);
        fangdanyi.gameObject.SetActive(false);
        xunzhang.gameObject.SetActive(false);
        xuezi.gameObject.SetActive(false);

        // The four gun parts share the gun model and differ only in their highlight. Armor, Rank
        // and Boots each show their own model. A type not listed here leaves everything hidden.
        switch (type)
        {
            case PlayerUpgrades.Type.Muzzle:
                Gun.gameObject.SetActive(true);
                Dic_redCube["qiangtou"].SetActive(true);
                break;
            case PlayerUpgrades.Type.Barrel:
                Gun.gameObject.SetActive(true);
                Dic_redCube["qianshen"].SetActive(true);
                break;
            case PlayerUpgrades.Type.Scope:
                Gun.gameObject.SetActive(true);
                Dic_redCube["miaozhunjing"].SetActive(true);
                break;
            case PlayerUpgrades.Type.Magazine:
                Gun.gameObject.SetActive(true);
                Dic_redCube["zidan"].SetActive(true);
                break;

            case PlayerUpgrades.Type.Armor:
                fangdanyi.gameObject.SetActive(true);
                break;
                
            case PlayerUpgrades.Type.Rank:
                xunzhang.gameObject.SetActive(true);
                break;
                
            case PlayerUpgrades.Type.Boots:
                xuezi.gameObject.SetActive(true);
                break;
        }
    }

    IEnumerator StartRotate()
    {
        yield return new WaitForSeconds(0.4f);
        rotate = true;
    }
}
