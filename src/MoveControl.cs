/*
 * Slides the object along x by Speed × Dir × GameSpeed each frame, using the speed and facing that
 * Soldier supplies.
 */
using UnityEngine;

public class MoveControl : MonoBehaviour {

    private GameMessage Game_Message;
    private float Speed;
    private int Dir;

	// Use this for initialization
	void Start () {
        Game_Message = FindObjectOfType<GameMessage>();
	}
	
	// Update is called once per frame
	void Update () {
        transform.position = new Vector3(transform.position.x + (Speed * Dir * Game_Message.GameSpeed), transform.position.y, transform.position.z);
    }

    public void SetMove(float _Value, int _Dir){
        // GameMessage is looked up here as well, because Soldier calls this right after
        // AddComponent, before Start has run.
        Game_Message = FindObjectOfType<GameMessage>();
        this.enabled = true;
        Speed = _Value;
        Dir = _Dir;
    }
}
