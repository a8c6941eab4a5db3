/*
 * Spawns a coin that receives a new Rigidbody2D, a random upward kick (x from -100 to 100, y from
 * 300 to 450) and a random spin, then plays the coin sound. It fades over 1.75 seconds and then
 * destroys itself.
 */
using UnityEngine;

public class CoinClass : MonoBehaviour {
    private float LifeTime = 1.75f;
    private SpriteRenderer Sprite_Render;
    private Rigidbody2D Rb2d;
    private AudioClip CoinAudio;
    // Use this for initialization
    void Start () {
        CoinAudio = Resources.Load<AudioClip>("Audio/Coin");
        Sprite_Render = GetComponentInChildren<SpriteRenderer>();
        Rb2d = gameObject.AddComponent<Rigidbody2D>();
        Rb2d.AddForce(new Vector2(Random.Range(-100,100),Random.Range(300,450)));
        Rb2d.AddTorque(Random.Range(-360, 360));
        AudioControl.AudioPlay(CoinAudio);
    }

    // Update is called once per frame
    void Update () {
        LifeTime -= Time.deltaTime;
        // Alpha equals the seconds left, so 0.5 seconds remaining gives alpha 0.5.
        Sprite_Render.color = new Color(1, 1, 1, LifeTime);
        if(LifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
