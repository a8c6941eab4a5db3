/*
 * Shows the end-of-battle panel. SetResult works out the cup and gold figures from the outcome,
 * then ResultCheck picks the language sprites, outcome images, background and sound, and reveals
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DajiaGame;

public class ResultControl : MonoBehaviour {
    public Text CupTxt;
    public Text GoldTxt;
    public Image Mask;
    public Image CatImage;
    public GameObject ResultGroup;
    public GameObject[] ResultTxtArr;
    public GameObject[] BgArr;
    public Sprite[] ImageArr;
    public GameObject WinStar;
    public Sprite[] Win_ImageArr;
    public Image Win_Image;
    public Sprite[] Lose_ImageArr;
    public Image Lose_Image;
    int Currlanguage;
    int Cup;
    int Gold;
    AudioClip WinAudio;
    AudioClip LoseAudio;
	// Use this for initialization
	void Start () {
        Currlanguage = PlayerPrefs.GetInt("language");
        ResultGroup.SetActive(false);
        WinAudio = Resources.Load<AudioClip>("Audio/Win");
        LoseAudio = Resources.Load<AudioClip>("Audio/Lose");

	}
	
	// Update is called once per frame
	void Update () {
	}

    public void SetResult(int _Value)
    {
        // These figures match those stored in ResultMessage: a win gives 2 cups and 1000 plus the
        // battle's TempCoin, and anything else gives -1 cups and 500.
        if (_Value == 1)
        { 
            Cup = 2;
            GameMessage gamemsg = FindObjectOfType<GameMessage>();
            Gold = 1000 + gamemsg.TempCoin;
        }
        else
        { 
            Cup = -1;
            Gold = 500;
        }
        CupTxt.text = "" + Cup;
        GoldTxt.text = "" + Gold;
        ResultCheck(_Value);
    }

    public void ResultCheck(int _Value)
    {
        // The saved language value indexes the sprite arrays, so each array needs one entry per
        // supported language.
        Win_Image.sprite = Win_ImageArr[Currlanguage];
        Lose_Image.sprite = Lose_ImageArr[Currlanguage];
        
        Mask.gameObject.SetActive(true);
        // _Value indexes the text, image and background arrays, so they need entries for 0 and 1;
        // an empty background slot is skipped.
        ResultTxtArr[_Value].SetActive(true);
        CatImage.overrideSprite = ImageArr[_Value];
        if (BgArr[_Value])
        {
            BgArr[_Value].SetActive(true);
        }
        if (_Value == 1)
        {
            AudioControl.AudioPlay(WinAudio);
            WinStar.SetActive(true);
        }
        else
        { 
            AudioControl.AudioPlay(LoseAudio);
        }
        
        ResultGroup.SetActive(true);
    }
}
