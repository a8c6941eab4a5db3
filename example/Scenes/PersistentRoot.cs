// The objects the Login scene holds that live through every scene load: server link, player data,
// server clock, sound, music, loading overlay and the dialog the server calls show on failure.
using UnityEngine;
using UnityEngine.UI;
using Tunny;
using static Example.Builder;

namespace Example
{
    public static class PersistentRoot
    {
        /// <summary>Root "GameControl" (DBMessageControl, PlayerMainMessage, Timer keep it with DontDestroyOnLoad).</summary>
        public static GameObject Build()
        {
            GameObject root = Go("GameControl");
            DBMessageControl db = Add<DBMessageControl>(root);
            Add<PlayerMainMessage>(root);
            Add<Tunny.Timer>(root);

            GameObject audio = Go("AudioControl", root.transform);
            Add<AudioSource>(audio);
            Add<AudioControl>(audio);
            GameObject bgm = Go("BGMControl", root.transform);
            Add<AudioSource>(bgm).clip = Resources.Load<AudioClip>("Audio/BGM");
            Add<BGMControl>(bgm);

            GameObject canvas = Go("Canvas", root.transform);
            LoadingViwe loading = Add<LoadingViwe>(Go("LoadingViwe", canvas.transform));
            loading.LoadingObj = Go("Loading", loading.transform, false);
            Label("Text", loading.LoadingObj.transform, "Loading...");
            db.Dialog_View = Dialog(canvas.transform);
            return root;
        }

        /// <summary>Inactive "Dialog" with its message text and the three buttons Dialog_View shows.</summary>
        public static Dialog_View Dialog(Transform parent)
        {
            GameObject go = Go("Dialog", parent, false);
            Img("Background", go.transform);
            Dialog_View view = Add<Dialog_View>(go);
            view.Nevin = Label("Nevin", go.transform);
            view.Confirm1_bu = Btn("Confirm1", go.transform);
            Tmp("Confirm", view.Confirm1_bu.transform, "確定", "VariableLa");
            view.Confirm2_bu = Btn("Confirm2", go.transform);
            Tmp("Confirm", view.Confirm2_bu.transform, "確定", "VariableLa");
            view.Cancle_bu = Btn("Cancle", go.transform);
            Tmp("Cancel", view.Cancle_bu.transform, "取消", "VariableLa");
            return view;
        }
    }
}
