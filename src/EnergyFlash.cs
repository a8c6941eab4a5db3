/*
 * Slides this object from 2 units left to 2 units right of its parent over one second, then
 * restarts. The ends are recomputed every frame, so the sweep follows a moving parent.
 */
using UnityEngine;

public class EnergyFlash : MonoBehaviour
{
    Vector3 StartPos;
    Vector3 TargetPos;
    Transform myparent;
    float Speed = 0.015f;
    float SpeedValue;


    void Start()
    {
        myparent = transform.parent;
    }
    // Update is called once per frame
    void Update()
    {
        StartPos = myparent.position - new Vector3(2, 0, 0);
        TargetPos = myparent.position + new Vector3(2, 0, 0);

        SpeedValue += Time.deltaTime;
        transform.position = Vector3.Lerp(StartPos, TargetPos, SpeedValue);
        if (SpeedValue >= 1)
        {
            SpeedValue = 0;
        }
    }
    
    
}
