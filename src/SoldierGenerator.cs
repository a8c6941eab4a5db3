/*
 * Loads soldier prefabs and icons at startup into parallel lists. To spawn a soldier from a card,
 * it charges the player, instantiates the card's prefab and attaches an initialised Soldier, which
 * the player then tracks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SoldierGenerator : MonoBehaviour {

    private DataControl Data_Control;
    public Sprite[] SoldierIconLirary;
    public GameObject[] SoldierLirary;
    public List<GameObject> CardObjectLirary = new List<GameObject>();
    public List<Sprite> CardIconLirary = new List<Sprite>();

    void Awake()
    {
        //物件級變數區塊
        Data_Control = FindObjectOfType<DataControl>();
        SoldierIconLirary = Resources.LoadAll<Sprite>("ICON/Soldier");
        SoldierLirary = Resources.LoadAll<GameObject>("Soldier");
        // Icon i is paired with prefab i by position, so the icon folder needs at least as many
        // sprites as the prefab folder.
        for (int i = 0; i < SoldierLirary.Length;i++ )
        {
            CardObjectLirary.Add(SoldierLirary[i]);
            CardIconLirary.Add(SoldierIconLirary[i]);
        }
    }

    public void SpwanSoldier(PlayerMessage _Player,Card _Card)
    {
        _Player.SetEnergy(-_Card.EN);
        GameObject newSoldierPrefab = Instantiate(_Card.Prefab,
                                         Vector3.zero,
                                         Quaternion.identity) as GameObject;

        //生成的產物Prefab由隊伍控制是否讓玩家能控制
        Soldier solider = newSoldierPrefab.AddComponent<Soldier>();
        solider.Init(_Player,_Card);
        _Player.AddSolder(solider);
    }
}
