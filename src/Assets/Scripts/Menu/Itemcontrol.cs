using UnityEngine;

/// <summary>
/// Holds scene references only; Start and Update are empty, so nothing in this class acts on them.
/// </summary>
public class Itemcontrol : MonoBehaviour
{
    public GameObject CurrData;
    public GameObject TarData;
    public GameObject Progressbar;
    public GameObject MaxElePar;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
