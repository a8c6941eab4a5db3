/*
 * Moves two background layers for a parallax effect. setPos places each layer between x 0 and a
 * fraction of EndPos, and the second layer moves twice as far as the first.
 */
using UnityEngine;

public class BackgroundMoveControl : MonoBehaviour {

    float MoveSpeed;
    public Transform[] BgImageArr;
    /// <summary>
    /// This array has room for two layers, so BgImageArr may hold at most two transforms or Start
    /// overflows it.
    /// </summary>
    float[] BgImageLastPosArr = new float[2];

    // Use this for initialization
    void Start () {
        for (int i = 0; i < BgImageArr.Length; i++)
        {
            BgImageLastPosArr[i] = BgImageArr[i].position.x;
        }
       
    }

    // Update is called once per frame
    void Update () {

    }

    public void setPos(float _MoveSpeed , float EndPos) {
        MoveSpeed = _MoveSpeed;
        // Lerp clamps MoveSpeed to 0..1. With EndPos 9 and MoveSpeed 0.5, layer 0 lands at x 1.5
        // and layer 1 at x 3.
        BgImageArr[0].position = Vector3.Lerp(new Vector3(0, BgImageArr[0].position.y, BgImageArr[0].position.z), new Vector3(EndPos/3, BgImageArr[0].position.y, BgImageArr[0].position.z), MoveSpeed);
        BgImageArr[1].position = Vector3.Lerp(new Vector3(0, BgImageArr[1].position.y, BgImageArr[1].position.z), new Vector3(EndPos/1.5f, BgImageArr[1].position.y, BgImageArr[1].position.z), MoveSpeed);
    }
}
