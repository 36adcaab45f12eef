/*
 * On each pointer click, casts a ray from the perspective camera, up to 1000 units, against the
 * "Animal" layer only, and passes the hit object's mission number to the map logic.
 */
using UnityEngine;

public class MapLevelSelect : MonoBehaviour
{
    Camera camera;
    public Transform levelLogic;
    MapScreenLogic mapLogic;

    void Start()
    {
        mapLogic = levelLogic.GetComponent<MapScreenLogic>();
        camera = CameraSelector.GetPerspective();
    }

    void Update()
    {
        if (Pointer.IsClicked())
        {
            Vector2 screenPos = Pointer.Position();
            Vector3 hitPos = new Vector3();

            int layer = 1 << LayerMask.NameToLayer("Animal");
            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y));

            Physics.Raycast(ray, out hit, 1000, layer);

            if (hit.transform != null)
            {
                // Reads the mission number from the object's name after its first five characters,
                // so a name ending in "12" after five characters gives mission 12.
                int mission = int.Parse(hit.transform.name.Substring(5));
                mapLogic.SetCurrentMission(mission, LevelType.None);
            }
        }
    }
}
