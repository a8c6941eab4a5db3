/*
 * Settings panel that mirrors the language choice and the music and sound toggles from
 * MainManager.Manager. It writes changes back to it and to PlayerPrefs under the keys language,
 * music and soundschool. Initialization reflects the current state before it attaches this
 * script's listeners.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tunny
{
    public class GameSetting_View : MonoBehaviour
    {
        public Button CT_Bu;
        public Button EN_Bu;

        public Toggle Music_Tgl;
        public Toggle Soundschool_Tgl;

        private TMPro.TextMeshProUGUI[] MeshPro_Te;

		/// <summary>
		/// Click sound loaded in Awake, which replaces any value assigned in the inspector.
		/// </summary>
		public AudioClip _Audio;

        void Awake()
        {
			_Audio = Resources.Load<AudioClip> ("Audio/MainButton");
            MeshPro_Te = GetComponentsInChildren<TMPro.TextMeshProUGUI>(true);
            Initialization();
        }

        void Start()
        {

        }

        void Initialization()
        {
            // Language 0 selects CT_Bu and any other value selects EN_Bu. Invoking onClick here
            // does not run OnClick_Language, which is attached only afterwards.
            if (MainManager.Manager.GetCurrLanguage == 0)
            {
                CT_Bu.onClick.Invoke();
            }
            else
            {
                EN_Bu.onClick.Invoke();
            }

            // Setting isOn before the onValueChanged listeners are added means these assignments
            // neither play a sound nor write PlayerPrefs.
            Music_Tgl.isOn = MainManager.Manager.GetMusicOn;
            Soundschool_Tgl.isOn = MainManager.Manager.GetSoundschoolOn;

            CT_Bu.onClick.AddListener(() => OnClick_Language(0));
            EN_Bu.onClick.AddListener(() => OnClick_Language(1));
            // Each toggle's state is stored as 1 or 0 in PlayerPrefs and also passed on as the
            // bool itself.
            Music_Tgl.onValueChanged.AddListener((bool value) => OnChange_Music(value ? 1 : 0, value));
            Soundschool_Tgl.onValueChanged.AddListener((bool value) => OnChange_Soundschool(value ? 1 : 0, value));

            foreach (TMPro.TextMeshProUGUI te in MeshPro_Te)
            {
                if (te.tag.Equals("VariableLa"))
                {
                    te.text = MainManager.Manager.GetLanguage(te.name);
                }
            }
        }

        /// <summary>
        /// Persists the index, makes it current in MainManager.Manager, and relabels every
        /// VariableLa text on this panel at once.
        /// </summary>
        void OnClick_Language(int index)
        {
            PlayerPrefs.SetInt("language", index);
            MainManager.Manager.GetCurrLanguage = index;

            foreach (TMPro.TextMeshProUGUI te in MeshPro_Te)
            {
                if (te.tag.Equals("VariableLa"))
                {
                    te.text = MainManager.Manager.GetLanguage(te.name);
                }
            }
        }

        /// <summary>
        /// Plays the click, then mutes the BGMControl source when the toggle is turned off.
        /// </summary>
        void OnChange_Music(int index,bool value)
        {
			AudioControl.AudioPlay (_Audio);
			BGMControl.Audio_Source.mute = !value;
            PlayerPrefs.SetInt("music", index);
            MainManager.Manager.GetMusicOn = value;

        }

        /// <summary>
        /// Works like OnChange_Music but mutes the AudioControl effects source.
        /// </summary>
        void OnChange_Soundschool(int index, bool value)
        {
			AudioControl.AudioPlay (_Audio);
			AudioControl.Audio_Source.mute = !value;
            PlayerPrefs.SetInt("soundschool", index); 
            MainManager.Manager.GetSoundschoolOn = value;
        }
    }
}
