using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The local player's hand in battle. Its children are the slots, one per deck card, each with
/// Card, CardMove, Button and Image, all at the first slot's place: CardMove spreads them and
/// shows slots 0..2. Slot i holds PlayerMessage.GetCard(i); a played slot fades out and the next
/// unplayed slot spawns into its place.
/// </summary>
public class CardControl : MonoBehaviour
{
    GameMessage Game_Message;

    PlayerMessage Player_Message;

    Card[] Cards;

    /// <summary>
    /// The next slot to spawn; slots 0..2 start in the hand.
    /// </summary>
    int NextIndex = 3;

    /// <summary>
    /// Called by the local PlayerMessage once its deck is shuffled.
    /// </summary>
    public void Init()
    {
        Game_Message = FindObjectOfType<GameMessage>();
        Player_Message = Game_Message.PlayerA;
        Cards = GetComponentsInChildren<Card>(true);

        for (int i = 0; i < Cards.Length; i++)
        {
            Cards[i].SetCardInfo(Player_Message.GetCard(i));
            Cards[i].GetComponent<Image>().sprite = Cards[i].Icon;
            // The index is copied because the lambda would otherwise capture the loop variable.
            int temp = i;
            Cards[i].GetComponent<Button>().onClick.AddListener(() => { OnClick_Card(temp); });
        }
    }

    /// <summary>
    /// Plays slot _Index while the battle runs and the player has its energy: Typ 0 spawns a
    /// soldier, Typ 1 a skill.
    /// </summary>
    public void OnClick_Card(int _Index)
    {
        if (!Game_Message.IsStart || !Player_Message.DetectCardEN(Player_Message.GetCard(_Index)))
            return;

        Card tempCard = Cards[_Index];
        if (tempCard.Typ == 0)
            Player_Message.GetSoldierGenerator().SpwanSoldier(Player_Message, tempCard);
        else if (tempCard.Typ == 1)
            Player_Message.GetSkill_Generator().SpwanSkill(Player_Message, tempCard);

        // The button is switched off at once so the fading card cannot be played twice.
        tempCard.GetComponent<Button>().enabled = false;
        CardMove tempCardMove = tempCard.GetComponent<CardMove>();
        tempCardMove.FadeOut(tempCard.GetComponent<Image>());

        if (NextIndex < Cards.Length)
        {
            Cards[NextIndex].GetComponent<CardMove>().Spawn(NextIndex, tempCardMove.PosIndex);
            NextIndex++;
        }
    }
}
