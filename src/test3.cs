/*
 * At Start, parses the inspector string tempString into a DBEnemyData with LitJson.
 */
using UnityEngine;
using LitJson;

public class test3 : MonoBehaviour
{
    public Tunny.DBEnemyData tempEnemyData;
    public string tempString;
    void Start()
    {
        tempEnemyData = JsonMapper.ToObject<Tunny.DBEnemyData>(tempString);
    }

    void Update()
    {

    }
}
