/*
 * Animates a card button with a small state machine run from Update, and Update is enabled only
 * while an animation plays. Start saves the layout position as the origin, shifts the card right
 * by Index slots, hides cards with Index 3 or more, and turns Update off. Spawn fades the card in
 * while it rises 100 units above its slot, then slides it back down, with its Button disabled
 * until the slide ends. FadeOut fades the given Image to clear and then deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
public class CardMove : MonoBehaviour
{
    /// <summary>
    /// 自己的Index
    /// </summary>
    public int Index;
    public int PosIndex;
    private float Timer;
    private float speed;
    private Image myImage;
    public RectTransform myRectTransform;
    private Vector2 OriginalPos, CurrentPos, TargetPos;
    public int Status = -1;//-1IDLE 0 FADEOUT 1 Spawn
    private int CurrentAnimIndex;
    private float Space = 115;
    void Start()
    {
        myRectTransform = this.GetComponent<RectTransform>();
        myImage = this.GetComponent<Image>();
        OriginalPos = TargetPos = CurrentPos = myRectTransform.anchoredPosition;
        // Each slot is Space wide, so Index 2 sits 230 units right of the origin.
        myRectTransform.anchoredPosition = OriginalPos + new Vector2(Index * Space, 0);
        this.enabled = false;
        if (Index >=3)
        {
            this.gameObject.SetActive(false);
        }
        PosIndex = Index;
    }

    // Update is called once per frame
    void Update()
    {
        if (Status == 1)
        {
            if (CurrentAnimIndex == 0)
            {
                // Speed grows with time, so the fade-in starts slowly and speeds up. At 60 fps the
                // first frame adds about 0.007 to Timer.
                speed += Time.deltaTime * 2.5f;
                Timer += speed * Time.deltaTime * 10;
                myImage.color = Color.Lerp(Color.clear, Color.white, Timer);
            }
            else if (CurrentAnimIndex == 1)
            {
                speed += Time.deltaTime * 2.5f;
                Timer += speed * Time.deltaTime * 10;

            }
            // Lerp clamps Timer to 1, so a last step past 1 lands exactly on TargetPos.
            myRectTransform.anchoredPosition = Vector2.Lerp(CurrentPos, TargetPos, Timer);
        }
        else if (Status == 0)
        {
            // The fade-out gains speed at 1 per second instead of 2.5, so it runs slower than the
            // spawn.
            speed += Time.deltaTime * 1f;
            Timer += speed * Time.deltaTime * 10;
            myImage.color = Color.Lerp(Color.white, Color.clear, Timer);
        }
        // Reaching 1 ends the current phase. Every exit from here resets Timer so the next phase
        // starts at 0.
        if(Timer >= 1)
        {
            Timer = 0;
            if (Status == 0)
            {
                this.gameObject.SetActive(false);
                Status = -1;
                this.enabled = false;
            }
            else if(Status ==1)
            {
                if(CurrentAnimIndex == 0)
                {
                    CurrentAnimIndex++;
                    // The second phase starts where the rise ended and targets the slot itself at
                    // y 0, which undoes the 100-unit lift.
                    CurrentPos = myRectTransform.anchoredPosition;
                    TargetPos = OriginalPos + new Vector2(PosIndex * Space, 0);
                    Timer = 0;
                    // The slide starts at speed 0.5 instead of 0, so it finishes faster than the
                    // fade-in.
                    speed = 0.5f;
                    Status = 1;
                }
                else if (CurrentAnimIndex == 1)
                {
                    // This re-enables the Button that Spawn disabled, so the card can only be
                    // clicked after it has settled.
                    GetComponent<Button>().enabled = true;
                    Status = -1;
                    this.enabled = false;
                }
            }
        }
    }
    public void FadeOut(Image _Image)
    {
        this.enabled = true;
        myImage = _Image;
        Status = 0;
        Timer = 0;
        speed = 0;
    }
    public void Spawn(int _Index,int _PosIndex)
    {
        Status = 1;
        Timer = 0;
        speed = 0;
        CurrentAnimIndex = 0;
        // Clicks are blocked for the whole two-phase animation.
        GetComponent<Button>().enabled = false;
        PosIndex = _PosIndex;
        // The card snaps to its new slot before rising, which replaces any earlier position.
        myRectTransform.anchoredPosition = OriginalPos + new Vector2(PosIndex * Space, 0);
        CurrentPos = myRectTransform.anchoredPosition;
        TargetPos = OriginalPos + new Vector2(PosIndex * Space, 100);
        this.gameObject.SetActive(true);
        this.enabled = true;
    }
}
