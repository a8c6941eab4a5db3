/*
 * On start, finds the scene's LoadControl and asks it to load game index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartPageControl : MonoBehaviour {

    private LoadControl Load_Control;

    void Start()
    {
        Load_Control = FindObjectOfType<LoadControl>();
        Load_Control.LoadGame(2);
    }
}
