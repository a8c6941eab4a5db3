/// <summary>
/// A card in play: a hand slot of CardControl, or the AI's card (prefab Card/CardPrefabs) that is
/// refilled before each play. Its values come from ICard.SetCardInfo.
/// </summary>
public class Card : ICard
{
}
