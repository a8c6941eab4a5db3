using UnityEngine;

/// <summary>
/// The log object that ChageScene makes once from its Log prefab. It keeps itself across scene
/// loads, so later scenes find it and make no other.
/// </summary>
public class Log_Tunny : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
