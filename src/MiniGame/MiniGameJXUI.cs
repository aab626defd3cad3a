/*
 * Displays the JX mini-game's state and forwards its input. Initialize subscribes to the game's
 * combo, hp, score, gold and gem updates, so the labels, the hp bar and the floating combo texts
 * follow them. Pause and Resume show or hide a panel and add or remove a zero time scale keyed by
 * this component. Counting plays a countdown tween and calls back when it ends.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame {
    public class MiniGameJXUI : MonoBehaviour {

        [SerializeField]
        ToggleGuageBar hpBar;
        [SerializeField]
        Text scoreText;
        [SerializeField]
        Text goldText;
        [SerializeField]
        Text gemText;

        [Header("Combo")]
        [SerializeField]
        private TextPool textPool = null;

        [Header("Counting")]
        [SerializeField]
        Text countingText;
        [SerializeField, SuffixLabel("/each count")]
        float countingTime = 1;
        [SerializeField]
        float countingTextScale = 3;

        MiniGameField_JX game;
        [SerializeField]
        GameObject pausePanel;

        public void Pause() {
            pausePanel.gameObject.SetActive(true);
            TimeManager.AddTimeScale(0, this);
        }

        public void Resume() {
            pausePanel.gameObject.SetActive(false);
            TimeManager.RemoveTimeScale(this);
        }

        public void Exit() {
        }

        public void Initialize(MiniGameField_JX game) {
            this.game = game;

            game.OnCombo += Combo;
            hpBar.Initialize(game.maxHp, game.hp);
            game.hp.OnUpdate += hp => {
                hpBar.SetValue(hp);
            };

            game.score.AddUpdateEvent(score => scoreText.text = score.ToString());
            game.gold.AddUpdateEvent(gold => goldText.text = gold.ToString());
            game.gem.AddUpdateEvent(gem => gemText.text = gem.ToString());

        }

        private void Combo(int combo, Vector3 position) {
            textPool.Float( $"Combo {combo}", position);
        }

        public void Up() {
            game.Up();
        }

        public void Down() {
            game.Down();
        }

        [Button]
        public void Counting(int count = 3, System.Action OnComplete = null) {
            countingText.gameObject.SetActive(true);
            Sequence seq = DOTween.Sequence();
            countingText.Fade(0);
            countingText.transform.localScale = Vector3.one * countingTextScale;
            for (int i = count; 0 < i; i--) {
                // Copied on each pass so each OnStart shows its own number rather than the shared
                // loop variable's final value.
                var number = i;
                countingText.SetInt(i);
                Tweener tweener = countingText.DOFade(1, countingTime)
                .OnStart(() => {
                    countingText.SetInt(number);
                }).OnComplete(() => {
                    countingText.Fade(0);
                });
                // Append makes the numbers play one after another, and Join runs the scale tween
                // alongside the fade just appended.
                seq.Append(tweener);
                var sc = countingText.transform.DOScale(1, countingTime).OnComplete(() => {
                    countingText.transform.localScale = Vector3.one * countingTextScale;
                });
                seq.Join(sc);
            }
            seq.OnComplete(() => {
                countingText.gameObject.SetActive(false);
                OnComplete?.Invoke();
            });
        }

    }
}
