// Stand-in for the publisher's sign-in/billing SDK (DajiaGame): DJBeluga answers every call
// through the callback the game hands it (payment on the next frame). Sign-in is a member log-in of the BELUGA_UID
// setting; Google payment always answers unpaid unless a test's own call set Paid.
using System;
using UnityEngine;

namespace DajiaGame
{
    public class DJBeluga
    {
        static DJBeluga Instance;

        /// <summary>
        /// Stand-in only: false (unpaid) unless a test sets it. No setting reaches it.
        /// </summary>
        public static bool Paid;

        public static DJBeluga GetInstance()
        {
            if (Instance == null)
                Instance = new DJBeluga();
            return Instance;
        }

        public void Init(string appId, string apiKey)
        {
        }

        /// <summary>
        /// Answers with a member log-in; the uid is the BELUGA_UID setting (the server stand-in's
        /// signed-in player 1000006 when unset).
        /// </summary>
        public void AuthClient(string appId, string apiKey, byte[] logo, string bundleIds, bool useOriginalImage,
                               string alertTitle, string alertMsg, Action<string, Action> callback, Action action)
        {
            string uid = Environment.GetEnvironmentVariable("BELUGA_UID");
            if (string.IsNullOrEmpty(uid))
                uid = "1000006";
            callback("{\"function\":\"MemberLogin\",\"uid\":" + int.Parse(uid) + ",\"name\":\"Beluga" + uid + "\",\"code\":0}", action);
        }

        /// <summary>
        /// Unpaid answers response 1. Paid answers response 0 with a verified purchase, and the
        /// callback is handed the action that credits it.
        /// </summary>
        public void GooglePayment(string itemId, string base64, string clientId, string clientSecret, string refreshToken,
                                  Action<string, Action> callback, Action action)
        {
            string json = !Paid ? "{\"response\":1,\"status\":\"unpaid\"}"
                : "{\"response\":0,\"status\":\"paid\",\"order\":{\"productId\":\"" + itemId + "\",\"purchaseState\":0},"
                  + "\"verify_result\":{\"purchaseState\":0,\"consumptionState\":0}}";
            // The store answers on a later frame, after the tap that asked, as the SDK's Android callback does.
            new GameObject("GooglePayment").AddComponent<LaterAnswer>().Answer = () => callback(json, action);
        }

        public void fbLoadFriendsList()
        {
            Debug.Log("DJBeluga: fbLoadFriendsList");
        }

        public void fbGameInvite(string message, string linkName, Action<string, Action> callback)
        {
            callback("{\"function\":\"fbGameInvite\",\"code\":0}", null);
        }

        public void fbAppInvite(string appUrl, string picUrl, Action<string, Action> callback)
        {
            callback("{\"function\":\"fbAppInvite\",\"code\":0}", null);
        }
    }

    /// <summary>
    /// The SDK's component that the log-in scene holds; it does nothing here.
    /// </summary>
    public class BelugaActivity : MonoBehaviour
    {
    }

    class LaterAnswer : MonoBehaviour
    {
        public Action Answer;

        void Update()
        {
            Destroy(gameObject);
            Answer();
        }
    }
}
