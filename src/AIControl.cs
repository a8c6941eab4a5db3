/*
 * Plays an AI opponent's hand. Each frame, once the match has started and the linked
 * PlayerMessage's energy is exactly 10, it loads the next card from that player's shuffled
 * CardDataList into one shared Card component and spawns it through SoldierGenerator. A card with
 * ID 1 is instead spawned three times by a coroutine, and Update pauses until the coroutine ends.
 * Play stops after eight cards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AIControl : MonoBehaviour {

    GameMessage Game_Message;

    public PlayerMessage Player_Message;

    SoldierGenerator Soldier_Generator;

    Card EnemyCard;

    public int currentCardIndex;

    public int CardNum;

    // Use this for initialization
    void Awake()
    {

        Game_Message = FindObjectOfType<GameMessage>();

        Soldier_Generator = FindObjectOfType<SoldierGenerator>();

        GameObject tempCardPrefab = Resources.Load<GameObject>("Card/CardPrefabs");

        // This Card is the component on the loaded prefab itself, not an instance, so each play
        // overwrites its data.
        EnemyCard = tempCardPrefab.GetComponent<Card>();
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (Game_Message.IsStart && Player_Message.Energy == 10f)
        {
            EnemyCard.SetCardInfo(Player_Message.CardDataList[currentCardIndex]);

            if (EnemyCard.ID == 1)
            {
                print("連續出三張：" + EnemyCard.Name);
                StartCoroutine(SpwanMultipleSolider());
                // Disabling stops Update but not the coroutine already running, which turns the
                // component back on at its end.
                enabled = false;
            }
            else {
                Soldier_Generator.SpwanSoldier(Player_Message , EnemyCard);
            }
            currentCardIndex++;
            CardNum++;
            if (CardNum == 8) {
                enabled = false;
            }
        }
    }

    IEnumerator SpwanMultipleSolider()
    {
        yield return new WaitForSeconds(0f);
        print("連續出三張.ID:"+EnemyCard.Name);
        Soldier_Generator.SpwanSoldier(Player_Message , EnemyCard);
        yield return new WaitForSeconds(0.3f);
        print("連續出三張.ID:" + EnemyCard.Name);
        Soldier_Generator.SpwanSoldier(Player_Message, EnemyCard);
        yield return new WaitForSeconds(0.3f);
        print("連續出三張.ID:" + EnemyCard.Name);
        Soldier_Generator.SpwanSoldier(Player_Message, EnemyCard);
        // Play resumes only while fewer than eight cards have gone out, which matches the stop in
        // Update.
        enabled = CardNum < 8;
    }
}
