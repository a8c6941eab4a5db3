// Scene 1 "StartPage": the loading page (progress bar, rotating tips) that goes on to Main.
using UnityEngine;
using UnityEngine.UI;
using static Example.Builder;

namespace Example
{
    public static class StartPageScene
    {
        public static void Build()
        {
            GameObject canvas = Go("Canvas");
            Img("Background", canvas.transform);
            Slider slider = Add<Slider>(Go("LoadingSlider", canvas.transform));
            Add<TutorialControl>(Label("Tutorial", canvas.transform).gameObject);

            GameObject control = Go("StartPageControl");
            Add<LoadControl>(control).LoadingSlider = slider;
            Add<StartPageControl>(control);
        }
    }
}
