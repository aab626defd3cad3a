/*
 * Pause menu for a stage. Float_ pauses the stage, shows the floating panel and registers Resume
 * as a back-button event. Resume closes the panel, resumes the stage and registers Float_ again.
 * The panel also floats when the application is paused. Awake wires the buttons and, where they
 * are assigned, a camera-shake toggle stored in PlayerPrefs and a language dropdown.
 */
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using Doozy.Engine.UI;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Field
{
	public class PausePanel : MonoBehaviour {
		[SerializeField]
		FloatingUI panel;
		
		[SerializeField]
		Button gameButton;

		[SerializeField]
		Button retryButton;

		[SerializeField]
		Button exitButton;

		[Header("Shake")]
		[SerializeField]
		Toggle shakeToggle;
		
		[Header("Language")]
		[SerializeField]
		Dropdown languageDropdown;
		
		string[] languages;

		private void OnApplicationPause(bool pause)
		{
			if (pause)
				Float_();
		}

		public static void Float()
		{
			const string namae = "Field.UI.PausePanel";
			var panel = CacheObjectManager.GetAsStatic<PausePanel>(namae);
			panel.Float_();
		}

		public static void Load()
		{
			const string namae = "Field.UI.PausePanel";
			CacheObjectManager.LoadAsStatic<PausePanel>(namae);
		}

		public void Float_()
		{
			StageManager.stage.Pause();
			gameObject.SetActive(true);
			panel.Float();

			InputManager.AddBackButtonEvent(Resume);
		}

		public void Resume()
		{
			panel.Close();
			StageManager.stage.Resume();

			InputManager.AddBackButtonEvent(Float_);
		}

		void Awake()
		{
			InputManager.AddBackButtonEvent(Float_);

			retryButton.onClick.AddListener(StageManager.instance.Retry);
			exitButton.onClick.AddListener(StageManager.instance.Exit);
			gameButton.onClick.AddListener(Resume);

			if(shakeToggle != null)
			{
				shakeToggle.onValueChanged.AddListener(SetShake);
				// With no stored preference, shake defaults to on (1); SetShake then applies that
				// value to the camera and the toggle.
				SetShake(PlayerPrefs.GetInt("CAMERA_SHAKE", 1) == 1 ? true : false);
			}

			if (languageDropdown != null)
			{
				languages = Translator.languages;
				languageDropdown.AddOptions(languages.Select(t => new Dropdown.OptionData(t)).ToList());
				languageDropdown.value = languages.IndexOf(Translator.language);
			}
		}

		public void SetShake(bool flag)
		{
			// Without a shake instance, only the preference and the toggle change.
			if (ProCamera2DShake.Instance != null)
				ProCamera2DShake.Instance.enabled = flag;
			PlayerPrefs.SetInt("CAMERA_SHAKE", flag ? 1 : 0);
			shakeToggle.isOn = flag;
		}

		public void SelectLanguage(int index)
		{
			// The index matches languages because the dropdown options were built from that array
			// in the same order.
			Translator.SwitchLanguage(languages[index]);
		}
	}
}
