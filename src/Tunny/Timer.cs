/*
 * A single persistent clock that anchors local time to a server timestamp and manages energy
 * refills. GetOnlineTime sets the anchor once, and CheckEnergy waits for it. CheckEnergy then adds
 * 5 energy per whole 30 minutes since the stored timestamp, up to 50. After each server update,
 * AddReturn starts CheckEnergy again from the new timestamp, so the loop keeps running while
 * energy is below 50.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace Tunny
{
    public class Timer : MonoBehaviour
    {
        /// <summary>
        /// Set once the server time has arrived; CheckEnergy waits on it.
        /// </summary>
        bool IsHaveTime = false;
        float Seconds = 0;
        /// <summary>
        /// Server time minus the local Seconds at the moment it arrived, so TimeStamp plus Seconds
        /// tracks server time.
        /// </summary>
        double TimeStamp = 0;

        void Awake()
        {
            // The first instance becomes the static timer and any later one destroys its own
            // object.
            if (timer == null)
            {
                timer = this;
            }
            else if (timer != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
            // Running in the background keeps Seconds and the energy coroutines moving while the
            // app is not focused.
            Application.runInBackground = true;
            StartCoroutine(GetOnlineTime());
            dbmessagecontrol = FindObjectOfType<DBMessageControl>();
            playermainmessage = FindObjectOfType<PlayerMainMessage>();
        }

        EnergyInfo _EnergyInfo;

        public class EnergyInfo
        {
            public string fn { get; set; }
            public int uid { get; set; }
            public int energy { get; set; }
            public int ts { get; set; }
        }

        DBMessageControl dbmessagecontrol;
        PlayerMainMessage playermainmessage;

        public static Timer timer = null;

        public double GetLocalTime
        {
            get
            {
                return Seconds;
            }
        }

        public double GetTimeStamp
        {
            get
            {
                // Floors to whole seconds, e.g. 1000.9 becomes 1000.
                return RoundedDown(TimeStamp + Seconds);
            }
        }

        public string GetTimeNow
        {
            get
            {
                System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0).AddHours(8).AddSeconds(GetTimeStamp);
                return dt.TimeOfDay.ToString();
            }
        }

        private void Update()
        {
            Seconds += Time.deltaTime;
        }

        public IEnumerator GetOnlineTime()
        {
            WWW www = new WWW("http://games.cyvavex.example/timestamp/");
            float wwwTiemStar = Time.time;

            yield return www;
            // Adds the request's duration so the anchor covers time spent waiting, and subtracts
            // Seconds so GetTimeStamp does not count that span twice.
            TimeStamp += double.Parse(www.text) + (Time.time - wwwTiemStar) - Seconds;
            IsHaveTime = true;
        }

        public void DelegateFunc(IEnumerator func)
        {
            // Lets other objects run coroutines on this object, which survives scene loads.
            StartCoroutine(func);
        }


        public IEnumerator CheckEnergy(double TempTime)
        {
            if (MainManager.Manager != null)
            {
                MainManager.Manager.MyInfo.EnergyTime_te.text = string.Empty;
            }

            yield return new WaitUntil(() => IsHaveTime);
            // At 50 or more the loop stops, and no countdown is shown.
            if (playermainmessage.Player_Info.Energy >= 50)
            {
                yield break;
            }
            float disTime = (float)(GetTimeStamp - TempTime);//ts - db.ts
            float DisM = disTime / 60;
            // Energy comes in steps of 5 per whole 30 minutes: 95 minutes gives (int)3.17 × 5 =
            // 15.
            int AddEnergy = (int)(DisM / 30) * 5;

            // Seconds (on the Seconds clock) of the next 30-minute boundary, e.g. 66.7 min gives
            // (30 - 6.7) * 60 ≈ 1400 s from now.
            float NextTime = (30f - (DisM % 30)) * 60f + Seconds;//期限-現在

            int DisEnergy = 50 - playermainmessage.Player_Info.Energy;
            // Before the first 30 minutes pass, waits until EnergyTimer reports a full step or
            // that energy has reached 50, then checks again.
            if (AddEnergy <= 0)
            {
                yield return new WaitUntil(() => EnergyTimer(NextTime, TempTime));
                StartCoroutine(CheckEnergy(TempTime));
            }
            else if (AddEnergy > DisEnergy)
            {
                StartCoroutine(dbmessagecontrol.SetEnergyAndTs(value =>
                {
                    AddReturn(value);
                }, dbmessagecontrol.Uid, GetTimeStamp.ToString(), DisEnergy));
            }
            else if (AddEnergy <= DisEnergy)
            {
                StartCoroutine(dbmessagecontrol.SetEnergyAndTs(value =>
                {
                    AddReturn(value);
                }, dbmessagecontrol.Uid, GetTimeStamp.ToString(), AddEnergy));
            }
        }

        /// <summary>
        /// Polled every frame by WaitUntil. It shows an mm : ss countdown to one second past
        /// NextTime and returns true once a 5-energy step is due or energy has reached 50.
        /// </summary>
        private bool EnergyTimer(float NextTime, double TimeStmep)
        {
            if (playermainmessage.Player_Info.Energy < 50)
            {
                // Despite the name, this is the time left; it goes negative after the deadline,
                // which clears the text.
                float ElapsedTime = (NextTime + 1f) - Seconds;
                if (MainManager.Manager != null && ElapsedTime >= 0)
                {
                    MainManager.Manager.MyInfo.EnergyTime_te.text = ((int)(ElapsedTime / 60)).ToString("00") + " : " + ((int)(ElapsedTime % 60)).ToString("00");
                }
                else if (MainManager.Manager != null)
                {
                    MainManager.Manager.MyInfo.EnergyTime_te.text = string.Empty;
                }
                float disTime = (float)(GetTimeStamp - TimeStmep);//現在 - 以前
                float DisM = disTime / 60;
                int AddEnergy = (int)(DisM / 30) * 5;

                if (AddEnergy >= 5) return true;
                else return false;
            }
            else
            {
                return true;
            }
        }

        void AddReturn(string json)
        {
            _EnergyInfo = JsonMapper.ToObject<EnergyInfo>(json);
            // Without MainManager, energy comes straight from the reply; the new ts is stored in
            // either case and becomes the base for the next check.
            if (MainManager.Manager == null)
            {
                playermainmessage.Player_Info.Energy = _EnergyInfo.energy;
            }
            playermainmessage.Energy_Time = _EnergyInfo.ts;
            StartCoroutine(CheckEnergy(_EnergyInfo.ts));
        }

        double RoundedDown(double s)//無條件捨去
        {
            return System.Convert.ToInt32(System.Math.Floor(s));
        }

    }
}
