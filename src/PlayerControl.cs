/*
 * Caches the GameMessage, the SoldierGenerator and this object's PlayerMessage at Start.
 * Card_Button is set in the Inspector, and nothing else runs.
 */
using UnityEngine;
using UnityEngine.UI;



public class PlayerControl : MonoBehaviour {

    GameMessage Game_Message;

    PlayerMessage Player_Message;

    SoldierGenerator Soldier_Generator;

    public Button[] Card_Button;

    // Use this for initialization
    void Start()
    {

        Game_Message = FindObjectOfType<GameMessage>();

        Soldier_Generator = FindObjectOfType<SoldierGenerator>();

        Player_Message = GetComponent<PlayerMessage>();
    }
}
