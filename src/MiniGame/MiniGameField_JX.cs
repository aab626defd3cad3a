/*
 * Runs a lane game in which a missile switches between lanes while rows of monsters, walls, gold
 * and gems scroll toward it. Awake builds one object pool per type and links the UI, and the
 * inherited Play spends a ticket and starts a countdown. After the countdown, Playing starts two
 * coroutines: one raises speed over time, and the other scrolls backgrounds and objects, spawns
 * rows and retires objects past removeX. Touched objects report back through Interact, which
 * updates score, gold, gem, combo and hp. When hp reaches zero, Finish stops everything and shows
 * the results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.SceneManagement;

namespace MiniGame {
    public class MiniGameField_JX : MiniGameField {
        [SerializeField]
        private List<AdvScrollingBackground> bgs = null;

        [SerializeField]
        private GameObject jx = null;
        [SerializeField]
        private GameObject missile;
        [SerializeField]
        private MiniGameJXUI ui;

        [Header("Positions")]
        [SerializeField]
        private Transform removeX;
        [SerializeField]
        private Transform[] lines;


        [Header("Prefabs")]
        [SerializeField]
        private Dictionary<Object.Type, Object> prefabs;
        [SerializeField]
        private int m_maxHp;
        public int maxHp {
            get {
                return m_maxHp;
            }
        }
        public Updatable<int> hp;
        [SerializeField]
        private float initialSpeed;
        [SerializeField]
        private float speedUpdateInterval;
        [SerializeField]
        private float addedSpeed;
        [SerializeField]
        private float lineInterval;

        [Header("Balancing")]
        [SerializeField]
        private int goldRate = 1;

        [DictionaryDrawerSettings(DisplayMode = Sirenix.OdinInspector.DictionaryDisplayOptions.OneLine)]
        [SerializeField]
        Dictionary<Object.Type, int> spawnRate;

        [Header("Effect")]
        [SerializeField]
        private Animator ultimateAnimator;

        [Header("Sound")]
        [SerializeField]
        private AudioClip bombSound;
        [SerializeField]
        private AudioClip itemSound;
        [SerializeField]
        private AudioClip monsterSound;

        private bool isStarted = false;
        private float speed;
        public int combo { get; private set; }

        public event Action<Object.Type> OnInteract;
        public event Action<int, Vector3> OnCombo;

        private Dictionary<Object.Type, GameObjectPool<Object>> objectPools;
        private List<GameObject> spawneds;
        /// <summary>
        /// Index into lines of the lane the missile is in; it starts at the second lane.
        /// </summary>
        private int missilePosition = 1;

        /// <summary>
        /// base.Awake already runs Play and starts the countdown before hp, the pools and the UI
        /// link are set up below; the countdown only completes on later frames.
        /// </summary>
        protected override void Awake() {
            base.Awake();

            hp = new Updatable<int>(maxHp);
            // Any hp update that lands on zero ends the run through Finish.
            hp.OnUpdate += h => {
                if (hp == 0) {
                    Finish();
                }
            };

            objectPools = new Dictionary<Object.Type, GameObjectPool<Object>>();
            foreach (Object.Type key in prefabs.Keys) {
                var prefab = prefabs[key];
                prefab.gameObject.SetActive(false);
                // The callback passed to each pool subscribes Interact to the pooled object's
                // OnInteract, so touches on pooled objects route back to this field.
                var pool = new GameObjectPool<Object>(prefab, 7, obj => {
                    obj.OnInteract += Interact;
                });
                objectPools.Add(key, pool);
                pool.holder.transform.SetParent(transform);
            }


            ui.Initialize(this);
        }

        /// <summary>
        /// Raises speed by addedSpeed every speedUpdateInterval seconds until Finish stops all
        /// coroutines.
        /// </summary>
        private IEnumerator AddingSpeed() {
            var wait = new WaitForSeconds(this.speedUpdateInterval);
            while (true) {
                yield return wait;
                speed += this.addedSpeed;
            }
        }

        /// <summary>
        /// Runs at the end of each frame. It moves backgrounds and spawned objects left by speed
        /// times deltaTime, spawns a row when the travelled distance passes lineInterval, and
        /// retires objects that cross removeX.
        /// </summary>
        private IEnumerator Updating() {
            var removes = new List<GameObject>();
            var types = new Object.Type[lines.Length];

            float distance = 0;

            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            while (true) {
                yield return wait;

                var moved = speed * Time.deltaTime;
                foreach (var bg in bgs) {
                    bg.AddPosition(-moved);
                }
                distance += moved;

                // The overshoot carries over: with lineInterval 5, distance 4.8 and a move of 0.5,
                // the total 5.3 spawns a row and leaves 0.3. At most one row spawns per frame.
                if (distance > lineInterval) {
                    distance -= lineInterval;

                    int wallCount = 0;
                    for (int i = 0; i < lines.Length; i++) {
                        var rndType = spawnRate.Random<Object.Type>();
                        types[i] = rndType;
                        if (rndType == Object.Type.Wall) {
                            wallCount++;
                        }
                    }
                    // If every lane drew a wall, one random lane is redrawn until a non-wall type
                    // comes up, so each row leaves a passable lane. This loop ends only when
                    // spawnRate yields a type other than Wall.
                    if (wallCount == lines.Length) {
                        Object.Type rndType;

                        do {
                            rndType = spawnRate.Random<Object.Type>();
                        } while (rndType == Object.Type.Wall);

                        var rndIndex = UnityEngine.Random.Range(0, lines.Length);

                        types[rndIndex] = rndType;
                    }

                    for (int i = 0; i < lines.Length; i++) {
                        var obj = objectPools[types[i]].GetPooledObject();
                        obj.transform.position = lines[i].position;
                        obj.transform.SetParent(lines[i]);

                        spawneds.Add(obj.gameObject);
                    }
                }

                // Objects to retire are gathered first and removed afterwards, because spawneds
                // cannot change while it is being enumerated. jx is in spawneds too and moves left
                // with the rest.
                removes.Clear();
                foreach (var r in spawneds) {
                    r.transform.position += Vector3.left * moved;

                    var pos = r.transform.position;
                    if (pos.x < removeX.position.x) {
                        removes.Add(r.gameObject);
                    }
                }

                foreach (var r in removes) {
                    r.gameObject.SetActive(false);
                    spawneds.Remove(r.gameObject);
                }
            }
        }

        public override void Play_() {
            combo = 0;

            // Play runs from base.Awake, so the 3-count countdown begins at scene start, and the
            // run itself begins only when the countdown completes.
            ui.Counting(3, () => Play__());
        }

        private void Play__() {
            // Setting hp to full also refreshes the hp bar through the UI's update handler.
            hp.v = maxHp;
            speed = initialSpeed;

            ultimateAnimator.Play("UltimateEffect");

            StartCoroutine(Playing());
        }

        public override void Finish() {
            base.Finish();

            // Stops AddingSpeed and Updating, which freezes scrolling, spawning and speed growth.
            StopAllCoroutines();
            missile.gameObject.SetActive(false);
 
            EffectAnimator.Play("explosion", missile.transform.position, Vector3.one * 15);
        }

        /// <summary>
        /// Sets isStarted at once so Up and Down respond. After 0.6 seconds it starts a fresh
        /// spawned list holding jx, shows the missile and starts the speed and scroll coroutines.
        /// </summary>
        private IEnumerator Playing() {
            isStarted = true;
            yield return new WaitForSeconds(0.6f);
            spawneds = new List<GameObject>();
            spawneds.Add(jx);
            missile.gameObject.SetActive(true);


            StartCoroutine(AddingSpeed());
            StartCoroutine(Updating());
        }

        /// <summary>
        /// Called when a pooled object reports a touch. It takes the object out of the moving set,
        /// applies its effect by type, then raises OnInteract.
        /// </summary>
        void Interact(Object obj) {
            spawneds.Remove(obj.gameObject);
            obj.gameObject.SetActive(false);

            var type = obj.type;

            if (type == Object.Type.Gold) {
                AudioManager.PlaySound(itemSound);

                gold.Add(goldRate);
            }
            if (type == Object.Type.Gem) {
                AudioManager.PlaySound(itemSound);

                gem++;
            }
            if (type == Object.Type.Monster) {
                AudioManager.PlaySound(monsterSound);


                OnCombo?.Invoke(++combo, missile.transform.position);
                // Score grows with the current speed and is truncated: at speed 3.7 a monster
                // gives 37 points.
                score.Add((int)(10 * speed));
            }
            if (type == Object.Type.Wall) {
                AudioManager.PlaySound(bombSound);

                combo = 0;
                // A wall breaks the combo and costs one hp; reaching zero triggers Finish through
                // the hp handler.
                hp--;

            }

            OnInteract?.Invoke(type);
        }

        public void Up() {
            if (!isStarted) {
                return;
            }
            // Up lowers the lane index and stops at 0, and Down raises it up to the last lane. The
            // missile's y snaps to the chosen lane.
            if (missilePosition != 0) {
                missile.transform.SetPosY(lines[--missilePosition].position.y);
            }
        }

        public void Down() {
            if (!isStarted) {
                return;
            }
            if (missilePosition != (lines.Length - 1)) {
                missile.transform.SetPosY(lines[++missilePosition].position.y);
            }
        }

        private void Update() {
            if (Input.GetKeyDown(KeyCode.UpArrow)) {
                Up();
            }
            if (Input.GetKeyDown(KeyCode.DownArrow)) {
                Down();
            }
        }
    }
}
