/// <summary>
/// Adds combat stats to a card, parsed from CharacterData strings. AOE is true only for the exact
/// string "1". The other fields go through int.Parse or float.Parse, which throw on malformed text
/// and read decimals using the current culture.
/// </summary>
public abstract class ICharacter : ICard {

    public bool AOE;
    public int HP;//生命值
    public int AD;//攻擊力
    public float AS;//攻速
    public float Dist;//索敵
    public float AOERange;//使用技能或攻擊範圍
    public float MS;//移動速度
    public string AtkAudio;
    public void SetCharacterInfo(CharacterData _CharacterInfo)
    {
        AOE = _CharacterInfo.AOE == "1" ? true : false;
        HP = int.Parse(_CharacterInfo.HP);
        AD = int.Parse(_CharacterInfo.AD);
        AS = float.Parse(_CharacterInfo.AS);
        Dist= float.Parse(_CharacterInfo.Dist);
        AOERange = float.Parse(_CharacterInfo.AOERange);
        MS = float.Parse(_CharacterInfo.MS);
        AtkAudio = _CharacterInfo.AtkAudio;
    }
}
