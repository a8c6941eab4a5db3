/*
 * Carries the battle's coin and cup reward across the scene change. It applies the reward when the
 * Main scene loads, then removes itself.
 */
using UnityEngine;
using Tunny;

public class ResultMessage : MonoBehaviour {
    int Coin;
    int Cup;

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SetResultMessage(int _Coin,int _Cup)
    {
        Coin = _Coin;
        Cup = _Cup;
    }
    void OnLevelWasLoaded(int _level)
    {
        if (Application.loadedLevelName == "Main")
        {
            Tunny.MyInfo playingINfo = FindObjectOfType<Tunny.MyInfo>();
            playingINfo.MyInfo_Delegate(playingINfo.Change_GoldCoin("+", Coin));
			// The sign passed is "+" for a positive Cup and "-" otherwise.
			playingINfo.MyInfo_Delegate(playingINfo.Change_Rank(Cup>0?"+":"-", Cup));
            Destroy(gameObject);
        }
    }
}
