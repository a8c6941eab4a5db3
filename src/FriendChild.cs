/*
 * Holds inspector-set references for one friend-list row: its index, head image, name, rank, send
 * button and toggle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class FriendChild : MonoBehaviour
{
    public int FriendIndex;
    public Image Head;
    public Text Name;
    public Text Rank;
    public Button Send;
    public Toggle Toggle;
}
