using UnityEngine;

/// <summary>
/// Empty component, so adding it changes nothing.
/// </summary>
public class test2 : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {

    }
}
