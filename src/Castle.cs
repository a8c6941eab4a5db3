using UnityEngine;

/// <summary>
/// A side's castle. Full HP is 1000 plus 10 % per tower level above 1, as Build_View shows it
/// (level 3 gives 1200). Every 10 HP lost knocks out one coin, counted in DropCoin; at 0 HP the
/// owner's side is over.
/// </summary>
public class Castle : MonoBehaviour
{
    PlayerMessage Player_Message;

    HPDisplay HP_Display;

    GameObject CoinPrefab;

    public int MaxHP;

    public int CurrentHP;

    public int DropCoin;

    /// <summary>
    /// Takes the owner's layer, so the other side's TargetLayer finds the castle's collider.
    /// </summary>
    public void Init(PlayerMessage _PlayerMessage, int _TowerLevel)
    {
        Player_Message = _PlayerMessage;
        gameObject.layer = Player_Message.gameObject.layer;

        MaxHP = 1000 + 1000 * (_TowerLevel - 1) * 10 / 100;
        CurrentHP = MaxHP;
        DropCoin = 0;

        CoinPrefab = Resources.Load<GameObject>("Coin/Coin");
        HP_Display = GetComponentInChildren<HPDisplay>(true);
        HP_Display.HPDisplayValueChage(CurrentHP, MaxHP);
    }

    public void Hurt(int Value)
    {
        // Hits on a fallen castle are ignored, so setOver runs only once.
        if (CurrentHP <= 0)
            return;

        CurrentHP -= Value;
        if (CurrentHP < 0)
            CurrentHP = 0;

        // Coins are counted from the HP lost in total, so small hits add up: 1000 HP down to 975
        // has dropped 2 coins.
        int tempCoin = (MaxHP - CurrentHP) / 10 - DropCoin;
        for (int i = 0; i < tempCoin; i++)
        {
            // Each coin flies off by itself through CoinClass.
            Instantiate(CoinPrefab, transform.position + new Vector3(0, 1, -0.5f), Quaternion.identity);
        }
        DropCoin += tempCoin;

        HP_Display.HPDisplayValueChage(CurrentHP, MaxHP);

        if (CurrentHP == 0)
        {
            Player_Message.setOver();
        }
    }
}
