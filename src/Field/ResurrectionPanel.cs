/*
 * Revive prompt for a stage. The static Float reads the resurrection state from StageManager and
 * fills the cached panel with the gold, the attempt number and which revive buttons are usable.
 * While the panel is floating, time runs at a 0.01 scale, and it is restored when the panel
 * closes. Each button runs its action and then closes the panel.
 */
using Doozy.Engine.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Field
{
    public class ResurrectionPanel : MonoBehaviour {
        [SerializeField]
        Text titleText;

        [SerializeField]
        Text contentText;

        /// <summary> 現在所持ゴールド </summary>
        [SerializeField]
        Text goldText;

        /// <summary> 広告無効の文字 </summary>
        [SerializeField]
        GameObject noADText;

        /// <summary> 広告で復活するボタン </summary>
        [SerializeField]
        Button adResButton;

        /// <summary> お金で復活するボタン </summary>
        [SerializeField]
        Button goldResButton;

        /// <summary> ゲームオーバーするボタン </summary>
        [SerializeField]
        Button gameOverButton;

        /// <summary> パネル </summary>
        [SerializeField]
        FloatingUI panel;

        private void Awake()
        {
            // The time-scale entry is keyed by this component, so closing removes the same entry
            // that floating added.
            panel.OnFloat += () => TimeManager.AddTimeScale(0.01f, this);
            panel.OnClose += () => TimeManager.RemoveTimeScale(this);
        }

        void Start()
        {
            // The ad and gold handlers bind to the resurrection object read once here.
            var res = StageManager.resurrection;

            // 通常処理
            adResButton.onClick.AddListener(res.AdRes);
            goldResButton.onClick.AddListener(res.GoldRes);
            gameOverButton.onClick.AddListener(StageManager.instance.GameOver);

            // 共通処理
            // 閉じる(時間戻す)
            adResButton.onClick.AddListener(panel.Close);
            // The close listeners are added after the action listeners, so each action runs before
            // the close restores time.
            goldResButton.onClick.AddListener(panel.Close);
            gameOverButton.onClick.AddListener(panel.Close);
        }

        public static void Float()
        {
            var res = StageManager.resurrection;

            const string namae = "Field.UI.ResurrectionPanel";
            var panel = CacheObjectManager.GetAsStatic<ResurrectionPanel>(namae);
            panel.Float(res.resCount, res.maxResCount, res.resGold, res.canGoldRes, res.canAdRes);
        }

        public void Float(int resCount, int maxResCount, int resGold, bool canGoldRes, bool canAdRes)
        {
            goldText.text = resGold.ToString();
            // The attempt shown is one-based: resCount 0 with maxResCount 3 reads as attempt 1 of
            // 3.
            titleText.text = Translator.GetText("ask_revive").Replace("{current}", resCount + 1).Replace("{max}", maxResCount);
            contentText.text = Translator.GetText("revive_count").Replace("{max}", maxResCount);
            goldResButton.interactable = canGoldRes;
            adResButton.interactable = canAdRes;
            // The no-ad label is shown exactly when the ad button is disabled.
            noADText.SetActive(!canAdRes);
            panel.Float();
        }
    }
}
