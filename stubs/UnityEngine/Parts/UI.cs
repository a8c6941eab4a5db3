// Stand-in for Unity's UI package and TextMeshPro: graphics, buttons, toggles, slider, scroll view (written from the project's calls).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] Sprite m_OverrideSprite;
        [SerializeField] float m_FillAmount = 1;
        // Shows sprite unless an override is set.
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : sprite; set => m_OverrideSprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        [SerializeField] Image m_Image;
        // The target graphic: the Image on the same object unless one was set.
        public Image image { get => m_Image != null ? m_Image : (m_Image = GetComponent<Image>()); set => m_Image = value; }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        // A change fires onValueChanged.
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text;
    }
}
