using UnityEngine;

/// <summary>
/// The loading overlay shown while a server request runs. The static calls show and hide the one
/// in the scene (its LoadingObj) and do nothing while there is none.
/// </summary>
public class LoadingViwe : MonoBehaviour
{
    static LoadingViwe Loading_Viwe;

    public GameObject LoadingObj;

    void Awake()
    {
        Loading_Viwe = this;
    }

    public static void ShowLoading()
    {
        if (Loading_Viwe)
            Loading_Viwe.LoadingObj.SetActive(true);
    }

    public static void HideLoading()
    {
        if (Loading_Viwe)
            Loading_Viwe.LoadingObj.SetActive(false);
    }
}
