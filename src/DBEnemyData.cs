namespace Tunny
{
    /// <summary>
    /// An enemy's data; the server sends it in the same form as any player.
    /// </summary>
    [System.Serializable]
    public class DBEnemyData : DBPlayerInfo
    {
    }
}
