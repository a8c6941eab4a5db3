/*
 * Manages a row of timed reward crates, where each button under Group is a slot holding at most
 * one crate whose unlock time grows with its quality. GetDatabase fills the first free slot after
 * an arrival animation on GetBase, while OnlineCreat fills it at once. Update then counts each
 * filled slot down, changes its sprite through three stages and makes the button clickable when
 * time runs out. Clicking an opened slot plays a card reveal on CardAnimator, then hides and frees
 * the slot. Slot state lives in databaseType, indexed in step with the buttons, texts and
 * animators collected in Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Tunny
{
    public class FreeDatabase : MonoBehaviour
    {
        public GameObject Group;
        public GameObject GetBase;
        public Animator CardAnimator;
        Button[] DataBase_bu;
        TextMeshProUGUI[] Time_te;
        Animator[] animator;

        /// <summary>
        /// Per-slot crate data, where null marks an empty slot; it has one entry per button found
        /// under Group.
        /// </summary>
        DatabaseType[] databaseType;
        public DatabaseSprite databaseSprite;

        AudioClip DatabaseBonus_Audio;
        private void Awake()
        {
            DatabaseBonus_Audio = Resources.Load<AudioClip>("Audio/DatabaseBonus");
            // The three lookups include inactive children and are all indexed by slot number, so
            // Group's hierarchy must give each slot its text, button and animator in the same
            // order.
            Time_te = Group.GetComponentsInChildren<TextMeshProUGUI>(true);
            DataBase_bu = Group.GetComponentsInChildren<Button>(true);
            animator = Group.GetComponentsInChildren<Animator>(true);
            databaseType = new DatabaseType[DataBase_bu.Length];
            for (int i = 0; i < DataBase_bu.Length; i++)
            {
                // This copy of i lets each listener capture its own slot index instead of the
                // shared loop variable, whose final value would be DataBase_bu.Length.
                int temp = i;
                DataBase_bu[i].onClick.AddListener(() =>
                {
                    OnClick_Base(temp);
                });
            }
        }

        private void Start()
        {
            // Restores the player's crates not yet collected (flag N), without the arrival animation.
            PlayerMainMessage playermainmessage = MainManager.Manager.playermainmessage;
            foreach (BoxClass box in new BoxClass[] { playermainmessage.Box_1, playermainmessage.Box_2, playermainmessage.Box_3 })
                if (box.IsGet == 0) OnlineCreat(box.Quality, 0, box.Time);
        }

        private void Update()
        {
            for (int i = 0; i < databaseType.Length; i++)
            {
                if (databaseType[i] != null)
                {
                    // The unlock time is (Type+1) hours counted from StartTime, in the same
                    // seconds unit as Timer.timer.GetTimeStamp; e.g. Type 2 with 4000 s elapsed
                    // gives 3*3600 - 4000 = 6800 s left.
                    double RemainSec = ((databaseType[i].Type + 1) * 3600) - (Timer.timer.GetTimeStamp - databaseType[i].StartTime);

                    if (RemainSec <= 0)
                    {
                        Time_te[i].text = "00:00:00";
                        // This branch runs every frame after expiry, so the open animation starts
                        // as soon as the slot button is visible.
                        OpenBaseAnimator(databaseType[i].Type, i);
                        DataBase_bu[i].interactable = true;
                        DataBase_bu[i].transform.FindChild("Database").GetComponent<Image>().sprite = ChangeSprite(databaseType[i].Type, 2);
                    }
                    else
                    {
                        // Formats the remaining time as hh:mm:ss; e.g. 6800 s gives 6800/3600 =
                        // 01, 6800/60%60 = 53 and 6800%60 = 20, so "01:53:20".
                        Time_te[i].text = string.Format("{0}:{1}:{2}", ((int)RemainSec / 3600).ToString("00"), ((int)RemainSec / 60 % 60).ToString("00"), ((int)RemainSec % 60).ToString("00"));
                        // Below half the total duration the middle sprite (stage 1) is shown; e.g.
                        // Type 2 switches at 3*1800 = 5400 s left. Above that it shows stage 0,
                        // and after expiry stage 2.
                        if (RemainSec > 0 && RemainSec < ((databaseType[i].Type + 1) * 1800))
                        {
                            DataBase_bu[i].transform.FindChild("Database").GetComponent<Image>().sprite = ChangeSprite(databaseType[i].Type, 1);
                        }
                        else
                        {
                            DataBase_bu[i].transform.FindChild("Database").GetComponent<Image>().sprite = ChangeSprite(databaseType[i].Type, 0);
                        }
                    }
                }
            }
        }
   
        /// <summary>
        /// Maps crate quality 0 to 3 to its sprite set and returns the stage sprite at index; any
        /// other Type returns null.
        /// </summary>
        Sprite ChangeSprite(int Type,int index)
        {
            switch (Type)
            {
                case 0:
                    return databaseSprite.Breakage_base[index];
                case 1:
                    return databaseSprite.Copper_base[index];
                case 2:
                    return databaseSprite.Silver_base[index];
                case 3:
                    return databaseSprite.Gold_base[index];
            }
            return null;
        }

        /// <summary>
        /// Skipped while the slot button is hidden, e.g. during GetDatabase's arrival animation, so
        /// the open state is applied only once the slot is visible again.
        /// </summary>
        void OpenBaseAnimator(int Type, int index)
        {
            if (DataBase_bu[index].gameObject.activeSelf)
            { 
                switch (Type)
                {
                    case 0:
                        animator[index].SetBool("Breakage", true);
                        break;
                    case 1:
                        animator[index].SetBool("Copper", true);
                        break;
                    case 2:
                        animator[index].SetBool("Silver", true);
                        break;
                    case 3:
                        animator[index].SetBool("Gold", true);
                        break;
                }
                animator[index].enabled = true;
            }
        }

        void OnClick_Base(int index)
        {
            // The card sprite comes from MainManager's TestSprite by slot index, so that array
            // needs at least as many entries as there are slots.
            CardAnimator.transform.FindChild("Card").GetComponent<Image>().sprite = MainManager.Manager.TestSprite[index];
            CardAnimator.gameObject.SetActive(true);
            AudioControl.AudioPlay(DatabaseBonus_Audio);
            switch (databaseType[index].Type)
            {
                case 0:
                    CardAnimator.SetTrigger("Breakage");
                    break;
                case 1:
                    CardAnimator.SetTrigger("Copper");
                    break;
                case 2:
                    CardAnimator.SetTrigger("Silver");
                    break;
                case 3:
                    CardAnimator.SetTrigger("Gold");
                    break;
            }
            // Hiding, disabling and nulling the slot makes it free for the next GetDatabase or
            // OnlineCreat and stops Update from processing it.
            DataBase_bu[index].gameObject.SetActive(false);
            DataBase_bu[index].interactable = false;
            databaseType[index] = null;
        }

        /// <summary>
        /// Coroutine that waits 2 seconds, claims the first empty slot and plays GetBase's arrival
        /// animation toward it (triggers Base1, Base2, ... by slot). It shows the slot button once
        /// the animator reaches its finishing state. If every slot is full, it does nothing.
        /// </summary>
        public IEnumerator GetDatabase(int Type, int CardId, double StartTime)
        {
            yield return new WaitForSeconds(2);
            for (int i = 0; i < databaseType.Length; i++)
            {
                if (databaseType[i] == null)
                {
                    DatabaseType temp = new DatabaseType();
                    temp.Type = Type;
                    temp.CardId = CardId;
                    temp.StartTime = StartTime;
                    databaseType[i] = temp;
                    // The button stays hidden during the animation; Update still counts this slot
                    // down, but OpenBaseAnimator skips it until the button reappears.
                    DataBase_bu[i].gameObject.SetActive(false);
                    Animator tempanimator = GetBase.GetComponent<Animator>();
                    GetBase.GetComponent<Image>().sprite = ChangeSprite(Type, 0);
                    tempanimator.SetTrigger("Start");
                    tempanimator.SetTrigger("Base" + (i + 1));
                    tempanimator.enabled = true;
                    yield return new WaitUntil(() => tempanimator.GetCurrentAnimatorStateInfo(0).IsName("Finsh"));
                    DataBase_bu[i].gameObject.SetActive(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Fills the first empty slot at once with a visible button. When all slots are taken it
        /// only logs a warning and the crate is not placed.
        /// </summary>
        public void OnlineCreat(int Type, int CardId, double StartTime)
        {
            for (int i = 0; i < databaseType.Length; i++)
            {
                if (databaseType[i] == null)
                {
                    DatabaseType temp = new DatabaseType();
                    temp.Type = Type;
                    temp.CardId = CardId;
                    temp.StartTime = StartTime;
                    databaseType[i] = temp;
                    DataBase_bu[i].gameObject.SetActive(true);
                    return;
                }
            }
            Debug.LogWarning("DataBass Is Emprty " + databaseType.Length);
        }

        /// <summary>
        /// Type is the crate quality, from 0 (Breakage) to 3 (Gold), as read by ChangeSprite;
        /// StartTime uses the same unit as Timer.timer.GetTimeStamp.
        /// </summary>
        class DatabaseType
        {
            public int Type = 0;
            public int CardId = 0;
            public double StartTime;
        }

        /// <summary>
        /// Serializable so the sprite arrays can be set in the Inspector; Update reads stages 0 to
        /// 2, so each array needs at least three sprites.
        /// </summary>
        [System.Serializable]
        public class DatabaseSprite
        {
            public Sprite[] Gold_base;
            public Sprite[] Silver_base;
            public Sprite[] Copper_base;
            public Sprite[] Breakage_base;
        }
    }
}
