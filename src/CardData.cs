/*
 * Holds one card's descriptive fields, all as strings, in a serializable class so Unity can store
 * and show it.
 */
using UnityEngine;

[System.Serializable]
public class CardData 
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



	/// <summary>
	/// Overwrites every field with the values from tempCardData. tempCardData must not be null.
	/// </summary>
	public void SetCardDataInfo( CardData tempCardData )
	{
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
}
