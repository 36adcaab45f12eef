/*
 * Plays a train's sound, with an optional fade based on the object tagged SoldierVehicle. The
 * volume falls with that object's squared distance to the closest point on the line from
 * startPoint to endPoint, and it is recomputed every frame. In levels whose names contain "33",
 * the train_travel animation runs at 0.74 speed.
 */
using UnityEngine;
[AddComponentMenu("Troopers/Vehicle/Train")]
public class Train : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    private Transform targetPoint;

    public bool useFake3DAudio ;
    public float fake3DAudioVolumeMax = 1;
    public float fake3DAudioDistanceMax = 75;

    void Start ()
    {
        GameObject temp = GameObject.FindGameObjectWithTag("SoldierVehicle");
        if (temp != null)
        {
            targetPoint = temp.transform;
        }
        if (useFake3DAudio && targetPoint != null)
        {
            
            // With fake3DAudioDistanceMax 75 and the vehicle 15 from the track line, the distance
            // squared is 225, giving 1 - 225 / 5625 = 0.96 of the maximum volume.
            float distFB = (Functions.ClosestPointOnLine(startPoint.position,endPoint.position,targetPoint.position)- targetPoint.position).sqrMagnitude;
            
            audio.volume = fake3DAudioVolumeMax * (1 - distFB / (fake3DAudioDistanceMax * fake3DAudioDistanceMax));
        }
        if (audio != null)
        {
            // Effect volume scales whatever volume was set above, including the faded one.
            audio.volume *= GameSettings.audioEffectVolume;
            audio.Play();
        }

        if (Application.loadedLevelName.Contains("33"))
        {
            animation["train_travel"].speed = 0.74f;
        }
        else {
            
            Debug.Log("normal   speed  train");
        }
        
        
    }
    void Update()
    {
        if (targetPoint != null && useFake3DAudio)
        {
            // Pausing the game pauses the sound; the isPlaying check below starts it again on the
            // first unpaused frame.
            if (PauseGame.IsPaused() && audio != null)
            {
                audio.Pause();
            }
            else if (useFake3DAudio && audio != null)
            {
                float distFB = (Functions.ClosestPointOnLine(startPoint.position,endPoint.position,targetPoint.position)- targetPoint.position).sqrMagnitude;

                audio.volume = fake3DAudioVolumeMax * (1 - distFB / (fake3DAudioDistanceMax * fake3DAudioDistanceMax));
                audio.volume *= GameSettings.audioEffectVolume;
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
            }
        }
    }
}
