/// <summary>
/// Holds one card's descriptive fields and its combat stats, all as strings. The two copy methods
/// fill them from CardData and CharacterData.
/// </summary>
[System.Serializable]
public class SoldierData
{
    public string ID;
    public string Name;
    public string Icon;
    public string Typ;
    public string Rank;
    public string LV;
    public string EN;
    public string Prefab;
    public string Card_Element;

    public string Explain;

    public string AOE;
    public string HP;
    public string AD;
    public string AS;
    public string Dist;
    public string AOERange;
    public string MS;
    public string AtkAudio;
    

    /// <summary>
    /// Copies only the card fields; the combat fields stay unchanged until SetCharacterInfo runs.
    /// </summary>
    public void SetCardInfo(CardData tempCardData) {
        ID = tempCardData.ID;
        Name = tempCardData.Name;
        Icon = tempCardData.Icon;
        Typ = tempCardData.Typ;
        Rank = tempCardData.Rank;
        LV = tempCardData.LV;
        EN = tempCardData.EN;
        Prefab = tempCardData.Prefab;
        Card_Element = tempCardData.Card_Element;
        Explain = tempCardData.Explain;
        
    }

    /// <summary>
    /// Stats are copied as strings with no parsing, so converting them to numbers falls to whoever
    /// reads them.
    /// </summary>
    public void SetCharacterInfo(CharacterData _CharacterInfo){
        AOE = _CharacterInfo.AOE;
        HP = _CharacterInfo.HP;
        AD = _CharacterInfo.AD;
        AS = _CharacterInfo.AS;
        Dist = _CharacterInfo.Dist;
        AOERange = _CharacterInfo.AOERange;
        MS = _CharacterInfo.MS;
        AtkAudio = _CharacterInfo.AtkAudio;
    }
}
