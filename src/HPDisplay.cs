/*
 * Animates a health bar by scaling its first child along x. HPDisplayValueChage sets the target
 * width and enables the component, and Update lerps toward it.
 */
using UnityEngine;

public class HPDisplay : MonoBehaviour
{

    Transform HPbar;
    float MaxValue = 8, CurrentValue = 8, TargetValue, Speed;
    public TextMesh HPText;

    // Use this for initialization
    void Start()
    {
        HPbar = gameObject.transform.GetChild(0);
        // The child's starting x scale counts as full health.
        MaxValue = HPbar.localScale.x;

        enabled = false;
        Speed = 0;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The step is 0.15 per frame, not per second, so the lerp ends on the seventh frame, when
        // Speed reaches 1.05; Lerp clamps the overshoot.
        Speed += 0.15f;
        HPbar.localScale = Vector3.Lerp(new Vector3(CurrentValue, 1, 1), new Vector3(TargetValue, 1, 1), Speed);
        if (Speed >= 1)
        {
            Speed = 0;
            // An empty bar hides the whole display; in either case Update then stops until the
            // next value change.
            if(HPbar.localScale.x <= 0)
            {
                gameObject.SetActive(false);
            }
            enabled = false;
        }
    }

    public void HPDisplayValueChage(int CurrentHP, int MaxHP)
    {
        Speed = 0;
        if(!HPbar) HPbar = gameObject.transform.GetChild(0);
        if (HPText)
        {
            HPText.text = string.Empty + CurrentHP.ToString() + "/" + MaxHP.ToString();
        }
        else
        {
            HPText = GetComponentInChildren<TextMesh>();
        }

        CurrentValue = HPbar.localScale.x;
        // Float math keeps fractions: MaxValue 8 with 30 of 120 HP gives a target of 2.
        TargetValue = MaxValue * CurrentHP / MaxHP;

        gameObject.SetActive(true);
        HPText.color = Color.black;
        enabled = true;
    }
}
