using UnityEngine;

/// <summary>
/// The three buildings beside a castle, its first three children in the order of
/// Building_1..3_Level. Each shows its level on a TextMesh under it.
/// </summary>
public class AdornmentControl : MonoBehaviour
{
    Transform[] Adornment = new Transform[3];

    int[] Level = new int[3];

    public void Init(int _Level1, int _Level2, int _Level3)
    {
        Level[0] = _Level1;
        Level[1] = _Level2;
        Level[2] = _Level3;
        for (int i = 0; i < Adornment.Length; i++)
        {
            Adornment[i] = transform.GetChild(i);
            SetLevelText(i);
        }
    }

    /// <summary>
    /// Shows building _Index one level lower, as the server has just set it, with a boom on it.
    /// </summary>
    public void Demote(int _Index)
    {
        Level[_Index]--;
        SetLevelText(_Index);
        GameObject BoomPrefab = Resources.Load<GameObject>("Effect/Boom");
        Instantiate(BoomPrefab, Adornment[_Index].position + new Vector3(0, 0, -1), Quaternion.identity);
    }

    /// <summary>
    /// The building's x, for the camera to glide to.
    /// </summary>
    public float GetAdornmentPos(int _Index)
    {
        return Adornment[_Index].position.x;
    }

    void SetLevelText(int _Index)
    {
        Adornment[_Index].GetComponentInChildren<TextMesh>().text = "Lv." + Level[_Index];
    }
}
