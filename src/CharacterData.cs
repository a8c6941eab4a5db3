/*
 * Serializable character stats, all kept as strings that callers must parse.
 */
using UnityEngine;

[System.Serializable]
public class CharacterData 
{
	public string ID;
	public string AOE;
	public string HP;
	public string AD;
	public string AS;
	public string Dist;
	public string AOERange;
	public string MS;
	public string AtkAudio;
}
