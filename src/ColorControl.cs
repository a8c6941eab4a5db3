/*
 * Flashes a renderer's materials when hurt and fades them back to white over the following frames.
 * SetColor tints the first material with one of four fixed colours.
 */
using UnityEngine;

public class ColorControl : MonoBehaviour {
    public MeshRenderer rend;
    public float ColorTimer;

    // Use this for initialization
    void Start () {
        rend = GetComponent<MeshRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        if (!rend.material.HasProperty("_Color")) {
            print(gameObject.name);
        }
        try {
            if (gameObject.activeSelf)
            {
                // A red value above 1 marks the flash set by HurtColor, whose channels exceed 1.
                if (rend.material.color.r > 1)
                {
                    // The fade counts frames, not time. The first frame gives 20 + (1 − 20) × 0.15
                    // = 17.15 per channel; the seventh frame reaches 1.05, snaps every material to
                    // white and resets the timer.
                    ColorTimer += 0.15f;
                    for (int a = 0; a < rend.materials.Length; a++)
                    {
                        rend.materials[a].color = Color.Lerp(new Color(20, 20, 20, 1), Color.white, ColorTimer);
                    }
                    if (ColorTimer >= 1)
                    {
                        for (int a = 0; a < rend.materials.Length; a++)
                        {
                            rend.materials[a].color = Color.white;
                        }
                        ColorTimer = 0;
                    }
                }
            }
        }
        catch (System.Exception ex) {
            print(ex + gameObject.name);
            return;
        }
	}

    public void SetColor(int Index) {
        switch (Index) {
            case 0:
                rend.material.color = Color.white;
                break;
            case 1:
                rend.material.color = new Color(1, 1, 1, 0.5f);
                break;
            case 2:
                rend.material.color = new Color(0, 0.5f, 0, 0.5f);
                break;
            case 3:
                rend.material.color = new Color(0.5f, 0, 0, 0.5f);
                break;
        }
    }

    public void HurtColor(){
        for (int a = 0; a < rend.materials.Length; a++)
        {
            if(rend)
                rend.materials[a].color = new Color(30, 30, 30, 1);
        }
        // Resetting the timer restarts the fade from the beginning if a hit lands mid-fade.
        ColorTimer = 0;
    }
}
