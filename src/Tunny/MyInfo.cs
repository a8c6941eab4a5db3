/*
 * Displays the player's stats from PlayerMainMessage and animates changes to them. Each Change_
 * coroutine sets a TextMeshPro label to the sign and amount and triggers its Add animation. It
 * waits until the animator is back in the Null state, then adds to the stored stat and redraws.
 * The Move_ coroutines first play a coin flight and then chain into the matching Change_.
 * MyInfo_Delegate lets other objects run these coroutines on this component, and labels tagged
 * VariableLa are translated in Awake and again on enable after a language change.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Tunny
{
    public class MyInfo : MonoBehaviour
    {
        public Text Star_te;
        public Text Energy_te;
        public TextMeshProUGUI EnergyTime_te;
        public Text CatCoin_te;
        public Text GoldCoin_te;
        public Text Rank_te;
        /// <summary>
        /// All TextMeshPro children in hierarchy order; the Change_ methods use fixed indices (0
        /// star, 1 energy, 3 cat coin, 4 gold coin, 5 rank), so that order must hold.
        /// </summary>
        TextMeshProUGUI[] Add_te;
        /// <summary>
        /// Language last applied to the labels; it starts at 0, so Awake translates
        /// unconditionally.
        /// </summary>
        int language;
        Text[] Text_te;
        public Animator CatCoin_move;
        public Animator GoldCoin_move;

        PlayerMainMessage playermainmessage;
        OnPointer[] OnPointer_arr;
        private void Awake()
        {
            Add_te = gameObject.GetComponentsInChildren<TextMeshProUGUI>(true);
            OnPointer_arr = gameObject.GetComponentsInChildren<OnPointer>(true);
            Text_te = gameObject.GetComponentsInChildren<Text>(true);
            playermainmessage = MainManager.Manager.playermainmessage;
            Set_MyInfo();
            Initialization();
        }

        void Set_MyInfo()
        {
            // Without player data the texts keep their current values.
            if (playermainmessage != null)
            {
                Star_te.text = playermainmessage.Player_Info.Star.ToString();
                Energy_te.text = playermainmessage.Player_Info.Energy.ToString();
                CatCoin_te.text = playermainmessage.Player_Info.CatCoin.ToString();
                GoldCoin_te.text = playermainmessage.Player_Info.GoldCoin.ToString();
                Rank_te.text = playermainmessage.Player_Info.Cup.ToString();
            }
        }

        void Initialization()
        {
            foreach (var item in Text_te)
            {
                if (item.gameObject.tag.Equals("VariableLa"))
                {
                    item.text = MainManager.Manager.GetLanguage(item.name);
                }
            }
        }

        /// <summary>
        /// Public because MainManager calls it directly after a language change, in addition to
        /// Unity calling it on enable.
        /// </summary>
        public void OnEnable()
        {
            Set_MyInfo();
            if (MainManager.Manager.GetCurrLanguage != language)
            {
                Initialization();
                language = MainManager.Manager.GetCurrLanguage;
            }
            // The energy timer label is switched on only below 50 energy, e.g. at 49.
            if (playermainmessage.Player_Info.Energy < 50)
            {
                EnergyTime_te.enabled = true;
            }
        }

        void OnDisable()
        {
            // Disables every TextMeshPro child and hides both coin flights, so no change label or
            // flight is visible when the view reopens.
            foreach (var item in Add_te)
            {
                item.enabled = false;
            }
            CatCoin_move.gameObject.SetActive(false);
            GoldCoin_move.gameObject.SetActive(false);
        }

        /// <summary>
        /// The coroutine runs on this component, so Unity stops it if this object is deactivated.
        /// </summary>
        public void MyInfo_Delegate(IEnumerator fn)
        {
            StartCoroutine(fn);
        }

        /// <summary>
        /// AddLess only affects the label text; the stat changes by index, so the sign of index
        /// decides the direction of the change.
        /// </summary>
        public IEnumerator Change_Star(string AddLess, int index)
        {
            Add_te[0].text = AddLess + index;
            Add_te[0].GetComponent<Animator>().SetTrigger("Add");
            // The stat is updated only after the label animation returns to the Null state; if it
            // never does, the value is never applied.
            yield return new WaitUntil(() => Add_te[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Null"));
            playermainmessage.Player_Info.Star += index;
            Set_MyInfo();
        }

        public IEnumerator Change_Energy(string AddLess, int index)
        {
            Add_te[1].text = AddLess + index;
            Add_te[1].GetComponent<Animator>().SetTrigger("Add");
            yield return new WaitUntil(() => Add_te[1].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Null"));
            playermainmessage.Player_Info.Energy += index;
            Set_MyInfo();
        }

        public IEnumerator Change_CatCoin(string AddLess, int index)
        {
            Add_te[3].text = AddLess + index;
            Add_te[3].GetComponent<Animator>().SetTrigger("Add");
            yield return new WaitUntil(() => Add_te[3].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Null"));
            playermainmessage.Player_Info.CatCoin += index;
            Set_MyInfo();
        }

        public IEnumerator Change_GoldCoin(string AddLess, int index)
        {
            Add_te[4].text = AddLess + index;
            Add_te[4].GetComponent<Animator>().SetTrigger("Add");
            yield return new WaitUntil(() => Add_te[4].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Null"));
            playermainmessage.Player_Info.GoldCoin += index;
            Set_MyInfo();
        }

        public IEnumerator Change_Rank(string AddLess, int index)
        {
            Add_te[5].text = AddLess + index;
            Add_te[5].GetComponent<Animator>().SetTrigger("Add");
            yield return new WaitUntil(() => Add_te[5].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Null"));
            // Rank cannot go below zero; e.g. Cup 5 with index -8 leaves it at 5 and skips the
            // redraw.
            if (playermainmessage.Player_Info.Cup + index >= 0)
            {
                playermainmessage.Player_Info.Cup += index;
                Set_MyInfo();
            }
           
        }

        public IEnumerator Move_GoldCoin(int index)
        {
            GoldCoin_move.gameObject.SetActive(true);
            GoldCoin_move.SetTrigger("GoldCoin");
            // The short wait gives the animator time to leave Null after the trigger; checking at
            // once could still see the old state and end immediately.
            yield return new WaitForSeconds(0.1f);
            yield return new WaitUntil(() => GoldCoin_move.GetCurrentAnimatorStateInfo(0).IsName("Null"));
            GoldCoin_move.gameObject.SetActive(false);
            // The gold change runs as a separate coroutine, so this one finishes without waiting
            // for it.
            StartCoroutine(Change_GoldCoin("+", index));
        }

        public IEnumerator Move_CatCoin(int index)
        {
            CatCoin_move.gameObject.SetActive(true);
            CatCoin_move.SetTrigger("CatCoin");
            yield return new WaitForSeconds(0.1f);
            yield return new WaitUntil(() => CatCoin_move.GetCurrentAnimatorStateInfo(0).IsName("Null"));
            CatCoin_move.gameObject.SetActive(false);
            StartCoroutine(Change_CatCoin("+", index));
        }
    }
}
