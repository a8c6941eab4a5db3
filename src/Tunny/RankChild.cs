/*
 * Fills one leaderboard row: places 0 to 2 show a medal sprite, later places show their 1-based
 * number, and the name and score are set as given.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Tunny
{
    public class RankChild : MonoBehaviour
    {
        public Image Head;
        public Image No_img;
        public Text Name;
        public TextMeshProUGUI No_text;
        public TextMeshProUGUI Score;
        public Sprite[] No_Sprite;

        public void SetScore(int index, string name, string score)
        {
            if (index < 3)
            {
                No_img.gameObject.SetActive(true);
                No_img.sprite = No_Sprite[index];
            }
            else
            {
                No_img.gameObject.SetActive(false);
                No_text.gameObject.SetActive(true);
                // E.g. index 4 hides the medal and shows "5"; for places 0 to 2 No_text is left as
                // it was.
                No_text.text = (index + 1).ToString();
            }
            Score.text = score;
            Name.text = name;
        }
    }
}
