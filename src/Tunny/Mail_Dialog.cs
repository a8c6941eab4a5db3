/*
 * Mail detail dialog. OnEnable hides both reward objects and the receive button, SetText fills the
 * title and body, and SetGift reveals the rewards whose amounts are not "0". Gold always uses
 * Gift[0]. Cat coins use Gift[0] when there is no gold and Gift[1] otherwise, so with both amounts
 * both slots are shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tunny
{
    public class Mail_Dialog : MonoBehaviour
    {
        /// <summary>
        /// 標題
        /// </summary>
        public Text Title;

        /// <summary>
        /// 內文
        /// </summary>
        public Text Nevin;

        /// <summary>
        /// 獎勵按鈕
        /// </summary>
        public Button ReceiveGift;

        /// <summary>
        /// 獎勵=>因在Dialog內部有兩種回收方式，所以改用兩個物件
        /// </summary>
        public GameObject[] Gift;

		AudioClip GetCoin;
		void Start()
		{
			GetCoin = Resources.Load<AudioClip> ("Audio/GetCoin");
		}

		/// <summary>
		/// Resets on every opening, so SetGift has to run after the dialog is enabled for rewards
		/// to stay visible.
		/// </summary>
		void OnEnable()
		{
			foreach (GameObject go in Gift) {
				go.SetActive (false);
			}

			if (ReceiveGift != null) {
				ReceiveGift.gameObject.SetActive (false);
			}
		}

        public void SetText(string title, string nevin)
        {
            Title.text = title;
            Nevin.text = nevin;
        }

        /// <summary>
        /// Amounts arrive as strings and "0" means none. The receive button only logs the amount
        /// and plays the coin sound, and each icon is picked at random from
        /// MainManager.Manager.TestSprite.
        /// </summary>
        public void SetGift(string GoldCoin, string CatCoin)
        {

            // Clearing first keeps a reused dialog from also running the listeners of a previous
            // mail.
            ReceiveGift.onClick.RemoveAllListeners();

            if (!GoldCoin.Equals("0"))
            {
                ReceiveGift.onClick.AddListener(() => print("Get GoldCoin " + GoldCoin));
                ReceiveGift.onClick.AddListener(() => AudioControl.AudioPlay(GetCoin));

                ReceiveGift.gameObject.SetActive(true);
                Gift[0].SetActive(true);
                Gift[0].transform.GetChild(0).GetComponent<Image>().sprite = MainManager.Manager.TestSprite[Random.Range(0, MainManager.Manager.TestSprite.Length)];
            }
            if (!CatCoin.Equals("0"))
            {
                ReceiveGift.onClick.AddListener(() => print("Get CatCoin " + CatCoin));
                ReceiveGift.onClick.AddListener(() => AudioControl.AudioPlay(GetCoin));

                ReceiveGift.gameObject.SetActive(true);
                if (GoldCoin.Equals("0"))
                {
                    Gift[0].SetActive(true);
                    Gift[0].transform.GetChild(0).GetComponent<Image>().sprite = MainManager.Manager.TestSprite[Random.Range(0, MainManager.Manager.TestSprite.Length)];
                }
                else
                {
                    Gift[1].SetActive(true);
                    Gift[1].transform.GetChild(0).GetComponent<Image>().sprite = MainManager.Manager.TestSprite[Random.Range(0, MainManager.Manager.TestSprite.Length)];
                }
            }
        }
    }

}
