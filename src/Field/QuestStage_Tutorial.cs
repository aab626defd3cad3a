/*
 * Scripts the tutorial quest. A movement script shows on wake. The jump, double jump and climb
 * beacons pause play behind a dialog, and the attack beacon zooms the camera before its dialog.
 * Once every monster spawned under the marks has died, the boss mark is activated and its spawner
 * visited, the camera zooms to the boss, and a skill dialog pauses play. The boss's death clears
 * the stage.
 */
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Field
{
    public class QuestStage_Tutorial : QuestStage
    {
        [SerializeField] FieldObjectMark[] monsterMarks;
        [SerializeField] FieldObjectMark bossMark;
        [SerializeField] Transform zoom;

        protected override void Awake()
        {
            base.Awake();

            SpeechDialog.FloatScript("stage_tutorial_move");
        }

        protected override Vector2 GetCameraOffset()
        {
            return new Vector2(-12f, 0f);
        }

        void Start()
        {
            // Each mark's submitted object is cast to Spawner to reach the monster it already
            // spawned.
            var monsters = monsterMarks
                .Select(s => (s.submitted as Spawner).GetSpanwed<Monster>())
                .ToArray();

            champion.AddBuff(new Buff("tutorial"));

            // One countdown shared by every ReadyBoss closure. With three monsters, the third
            // death takes it from 1 to 0, and only that call goes on to ready the boss.
            int count = monsters.Length;

            foreach (var monster in monsters)
            {
                monster.OnDead += ReadyBoss;
                void ReadyBoss()
                {
                    if ((count -= 1) != 0)
                        return;

                    bossMark.gameObject.SetActive(true);
                    var boss = bossMark.Submit<Spawner>().Visit<Monster>();
                    boss.OnDead += Clear;

                    // The pad stays closed through the zoom and the dialog and is brought back
                    // only in Resuming.
                    GamePad.Close();

                    Zoom.Do(boss.transform.position.x, 0.6f, 5f, 1f, 0.5f, null, () =>
                        {
                            // Pause adds a zero time scale owned by this stage, and Resume removes
                            // it when the dialog closes.
                            Pause();
                            void Resuming()
                            {
                                Resume();
                                GamePad.Float();
                            }
                            SpeechDialog.FloatScript("stage_tutorial_skill", Resuming);
                        });
                }
            }
        }

        /// <summary>
        /// Ids are checked one by one, so an unknown id does nothing. The attack branch pauses only
        /// after its zoom ends.
        /// </summary>
        protected override void OnBeaconEvent(string id)
        {
            if (id == "jump")
            {
                Pause();
                SpeechDialog.FloatScript("stage_tutorial_jump1", Resume);
            }
            if (id == "double jump")
            {
                Pause();
                SpeechDialog.FloatScript("stage_tutorial_jump2", Resume);
            }
            if (id == "climb")
            {
                Pause();
                SpeechDialog.FloatScript("stage_tutorial_climb", Resume);
            }

            if (id == "attack")
            {
                GamePad.Close();
                Zoom.Do(zoom.transform.position.x, 5f, 1f, 0.5f, null,
                    () =>
                    {
                        Pause();
                        SpeechDialog.FloatScript(
                            "stage_tutorial_attack",
                            () =>
                            {
                                Resume();
                                GamePad.Float();
                            });
                    });
            }
        }
    }
}
