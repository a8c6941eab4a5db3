/// <summary>
/// Adds effect stats parsed from EffectData strings. Unlike ICharacter, AOE goes through
/// bool.Parse, so it must read "true" or "false" in any letter case, not "1".
/// </summary>
public abstract class IEffect : ICard {

    public int SkillType;
    public int Value;
    public bool AOE;
    public float AOERange;
    public int Buff;
    public void SetCharacterInfo(EffectData _EffectInfo)
    {
        SkillType = int.Parse(_EffectInfo.SkillType);
        AOE = bool.Parse(_EffectInfo.AOE);
        Value = int.Parse(_EffectInfo.Value);
        AOERange = float.Parse(_EffectInfo.AOERange);
        Buff = int.Parse(_EffectInfo.Buff);
    }
}
