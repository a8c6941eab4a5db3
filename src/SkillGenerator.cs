/*
 * Loads every skill prefab and icon from Resources once. It then spawns a skill for a played card,
 * charges its energy cost and initialises it with the player and card.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillGenerator : MonoBehaviour {
    private DataControl Data_Control;

    private Sprite[] SkillIconLirary;
    private GameObject[] SkillLirary;

    public List<GameObject> CardObjectLirary = new List<GameObject>();
    public List<Sprite> CardIconLirary = new List<Sprite>();

    private void Awake()
    {
        
        Data_Control = FindObjectOfType<DataControl>();
        SkillIconLirary = Resources.LoadAll<Sprite>("ICON/Skill");
        SkillLirary = Resources.LoadAll<GameObject>("Skill");
        for (int a = 0; a < SkillLirary.Length; a++)
        {
            CardObjectLirary.Add(SkillLirary[a]);
            // Icons are paired with prefabs by array position, so the icon folder needs at least
            // as many sprites as there are prefabs.
            CardIconLirary.Add(SkillIconLirary[a]);
        }

    }

    public void SpwanSkill(PlayerMessage _Player, Card _Card)
    {
        _Player.SetEnergy(-_Card.EN);
        // Card.ID is used directly as an index into the loaded prefab list.
        GameObject tempSkill = Instantiate(CardObjectLirary[_Card.ID], Vector3.zero, Quaternion.identity) as GameObject;
        Skill tempSkillInfo = tempSkill.GetComponent<Skill>();
        tempSkillInfo.Init(_Player, _Card);
    }


}
