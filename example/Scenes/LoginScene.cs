// Scene 0 "Login": logo, sign-in, version check, first-run movie; also the crash-report check button.
using DajiaGame;
using UnityEngine;
using UnityEngine.UI;
using static Example.Builder;

namespace Example
{
    public static class LoginScene
    {
        public static void Build()
        {
            // Built first: its DBMessageControl already holds the dialog made under the persistent
            // root, which LoginControl reuses below, so this login shares the dialog that survives
            // scene loads.
            GameObject root = PersistentRoot.Build();
            Add<BelugaActivity>(Go("BelugaActivity"));

            GameObject canvas = Go("Canvas");
            Img("Background", canvas.transform);
            GameObject logo = Img("Logo", canvas.transform).gameObject;
            // The logo and movie start inactive; LoginControl gets both below, as LogoObj and
            // StartMovie.
            logo.SetActive(false);
            GameObject movie = Img("StartMovie", canvas.transform).gameObject;
            movie.SetActive(false);

            // The crash-report check: reporting starts in its Awake, the button throws.
            Button crash = Btn("CrashButton", canvas.transform, null, "Crash");
            crash.onClick.AddPersistentListener(Add<ThrowMeAnException>(crash.gameObject).CrashForMe);

            LoginControl login = Add<LoginControl>(Go("LoginControl"));
            login.LogoObj = logo;
            login.StartMovie = movie;
            // Taken from the persistent root rather than built here, unlike Main, which builds its
            // own dialog in its canvas.
            login.Dialog_View = root.GetComponent<DBMessageControl>().Dialog_View;
            login.LogoTexture = new Texture2D(256, 256);
            login.LogoTexture.name = "GameLogo";
        }
    }
}
