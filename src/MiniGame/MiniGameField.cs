/*
 * Base for a mini-game scene. Awake loads the effect table, takes the player's mini-game state,
 * creates score, gold and gem counters at zero and calls Play at once. Play spends one ticket and
 * hands over to the subclass's Play_, or logs an error and starts nothing when no ticket is left.
 * Exit and Finish both refresh tickets and report the results to the player; Exit then loads the
 * store scene, while Finish shows the game-over panel.
 */
using DarkTonic;
using MiniGame;
using Sirenix.OdinInspector;
using UnityEngine;
namespace MiniGame {
    public abstract class MiniGameField : SerializedMonoBehaviour {

        [SerializeField]
        string gameId;
        [SerializeField]
        string ilId;

        [SerializeField]
        GameOverPanel gameOverPanel;

        public Updatable<int> score { get; protected set; }
        public Updatable<int> gold { get; protected set; }
        public Updatable<int> gem { get; protected set; }
        protected Player_MiniGame player;

        protected virtual void Awake() {
            SingletonScriptableObject<EffectTable>.ForceLoad();
            player = Player_MiniGame.instance;

            score = new Updatable<int>(0);
            gold = new Updatable<int>(0);
            gem = new Updatable<int>(0);

            Play();
        }

        [Button]
        public void Play() {

            if (!player.hasTicket) {
                Debug.LogError("Player hasn't ticket");
                return;
            }

            player.SpendTicket();

            this.Play_();
        }
        public abstract void Play_();

        public void Exit() {
            player.UpdateTicketCount();
            player.OnEndMiniGame(gameId, ilId, score, gold, gem);


            DarkChange.LoadScene("StoreScene");
        }

        public virtual void Finish() {
            player.UpdateTicketCount();

            player.OnEndMiniGame(gameId, ilId, score, gold, gem);

            // The high score is read after OnEndMiniGame has stored this run's score, so it
            // already includes it.
            gameOverPanel.Float(ilId, gold, gem, score, player.GetHighScore(gameId), player.maxTicket, player.ticket);
        }

        public static void Play(string gameId) {
            var sceneName = string.Format("MiniGame_{0}", gameId);
            DarkChange.LoadScene(sceneName);
        }
    }
}
