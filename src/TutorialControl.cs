/*
 * Cycles battle tips in a Text on the same object. A random tip is shown on Start, then Update
 * advances to the next one every five seconds, wrapping at the end. The saved language setting
 * chooses between two parallel arrays of tips.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialControl : MonoBehaviour {
    /// <summary>
    /// Seconds since the last tip change, accumulated from Time.deltaTime.
    /// </summary>
    float timer;
    /// <summary>
    /// Index into both tip arrays; it always stays within the length of the first array.
    /// </summary>
    int CurrentIndex;
    Text Tutorial_Txt;
    /// <summary>
    /// Read once in Start, so a language change made during this scene is not picked up by this
    /// component.
    /// </summary>
    int Currlanguage;
    /// <summary>
    /// Tips in the default language; this array's length drives both the random start and the
    /// wrap-around.
    /// </summary>
    string[] Tutorial_Arr_Ch = new string[] {
                        "戰鬥60秒後會魚糧會加速"
                        ,"所有的兵都會優先攻擊最靠近的敵人"
                        ,"主動進攻並摧毀對方城堡，可降低對方的最高建築一級"
                        ,"遭受攻擊或偷竊會被對方列入復仇名單"
                        ,"建築每蓋滿1,6,11,...級就不再降低，但超過的部分仍可能被摧毀。"
                        ,"戰鬥獲得的金幣可用來蓋建築產生戰鬥BUFF效果"
                        ,"每場戰鬥都會獲得金幣，但金幣要盡量花光以免被偷走"
                        ,"遠距離範圍傷害有命中時間差，跑快點也許能閃開。"
                        ,"建築BUFF每提高一級加1%，目前開放到100%"
                        ,"戰鬥獎勵來源：基本獎勵＋敵城損耗＋敵建築降級損失"
                        ,"1費小兵訣竅：可抵銷高傷害及大範圍攻擊"
                        ,"2費法師訣竅:大範圍小傷害可打到後方小兵或城堡"
                        ,"3費鐵槍訣竅: 走的慢打得少，但血量超多，防守靠他。"
                        ,"4費忍者訣竅:高速奔赴前線，偷襲補刀，合作愉快。"
                        ,"5費大劍訣竅:中範圍中傷害，一個打十個，同歸於盡。"
                        ,"6費鐵斧訣竅:不但血多,還可複數中傷害，真是小兵剋星。"
                        ,"7費雙槍訣竅:射的又快又遠，專打慢兵，可惜血少又貴。"
                        ,"8費龍騎訣竅:近距離複數大傷害，擋路者死，千萬別靠近。"
                        ,"9費鐵槌訣竅:單打冠軍，屠龍高手，就怕小兵圍毆。"
    };
    /// <summary>
    /// English tips in the same order as the default array. Both hold 19 entries, and a shorter
    /// English array would throw once the index passed its end.
    /// </summary>
    string[] Tutorial_Arr_En = new string[] {
						"After battling for 60 seconds, the speed of the accumulation of the feedstuff will be increased"
                        ,"All soldiers will attack the enemies that are closest to them"
                        ,"Assaulting the enemy's castle helps degrade 1 level of its highest building."
                        ,"You will be included in the list of revenge by the enemies that were attacked by you or were the targets of your pilferage."
                        ,"When the levels of your buildings reach 1, 6, and 11, they can't be degraded. However, the extra parts can still be destroyed. "
                        ,"Coins earned in the battles can be used for buildings, which help generate the buff effects when in battles."
                        ,"You will earn coins in every battle, but you better use up them lest they should be stolen. "
                        ,"There is hitting time difference between distant attack and the normal one, so you may escape from the distant attack if you run fast."
                        ,"When you are upgraded by 1 level, the construction buff raised by 1%; it can be increased to 100% at the most.  "
                        ,"Sources of the battle bonuses: basic bonus + damage of the enemy's castle + degradation of the enemy's construction."
                        ,"1.Tip for Soldier Cost: It helps offset the big harm caused by a large scope of attack. "
                        ,"2.Tip for Master Cost: It does little harm but hits the little soldiers and castles from behind within a large scope. "
                        ,"3.Tip for Iron Gun Cost: It walks slowly and shoots merely few targets, but it has so much HP! And it's beneficial for defense. "
                        ,"4.Tip for Ninja Cost: It rushes forward at high speed, and is always benefited from its own sneak attack. "
                        ,"5.Tip for Sword Cost: It does harm in a middle range of attack. One blow hits 10 targets, which die simutaneously. "
                        ,"6.Tip for Iron Axe Cost: It has much HP and can do harm over and over; it surely is the little soldiers' head-butts."
                        ,"7.Tip for Double-headed Spear Cost: It's fast and its shot range is broad. It's useful when dealing with slow soldiers, but expensive and has very little HP."
                        ,"8.Tip for Dragon Ride Cost: It can do big harm to several targets. Don't try getting in the way and please keep away from it. It's dangerous!"
                        ,"9.Tip for Hammer Cost: It's not only the singles champion but the best dragon killer. However, it's afraid of troops of little soldiers. "
    };

	// Use this for initialization
	void Start () {
        Currlanguage =  PlayerPrefs.GetInt("language");
        // The Text must sit on this same GameObject.
        Tutorial_Txt = GetComponent<Text>();
        // Random.Range with int bounds excludes the maximum, so the start index is 0 to 18 for 19
        // tips.
        CurrentIndex = Random.Range(0, Tutorial_Arr_Ch.Length);
        
        // Languages other than 0 and 1 leave whatever text the component already had.
        switch(Currlanguage)
        {
            case 0:
                Tutorial_Txt.text = Tutorial_Arr_Ch[CurrentIndex];
                break;
            case 1:
                Tutorial_Txt.text = Tutorial_Arr_En[CurrentIndex];
                break;
        }
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
	    // Resetting to 0 drops any overshoot past five seconds, so each interval lasts at least
	    // five seconds.
	    if (timer >= 5.0f)
        {
            timer = 0;
            // Wraps to the first tip after the last; for example, index 18 of 19 goes to 0.
            CurrentIndex = CurrentIndex >= Tutorial_Arr_Ch.Length - 1 ? 0 : CurrentIndex+1;
			// The same language choice as in Start, repeated on each change.
			switch(Currlanguage)
            {
                case 0:
                    Tutorial_Txt.text = Tutorial_Arr_Ch[CurrentIndex];
                    break;
                case 1:
                    Tutorial_Txt.text = Tutorial_Arr_En[CurrentIndex];
                    break;
            }
        }
	}
}
