using UnityEngine;

public class BoomEffect : MonoBehaviour
{
    public Animator Boom_Anim;
    public float timer = 0;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // Removes the object halfway through the layer 0 state's length.
        if (timer >= (Boom_Anim.GetCurrentAnimatorStateInfo(0).length / 2))
        {
            Destroy(gameObject);
        }
    }
}
