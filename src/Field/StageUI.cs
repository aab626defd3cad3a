/*
 * Drives the stage HUD. A lazily loaded singleton binds the champion's HP bar, icon and buff list
 * in Initialize, then keeps them current through update callbacks and buff add and remove events.
 * Initialize also switches on the gold counter. EnableDistance adds a distance bar that a
 * coroutine refreshes every frame, and EnableRightCharacter adds a right-side monster panel that
 * fades in for a character and fades out when it dies. Initialize needs StageManager.champion set
 * first, since every binding reads it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Field
{
  public partial class StageUI : SerializedMonoBehaviour, Initializable
  {
    public static StageUI instance { get; protected set; }
    /// <summary>
    /// Returns the cached instance when there is one; otherwise it fetches it from
    /// CacheObjectManager under the fixed key and stores it, so later calls skip the lookup.
    /// </summary>
    public static StageUI Load()
    {
      if (instance != null)
        return instance;
      instance = CacheObjectManager.GetAsStatic<StageUI>("Field.UI.StageUI");
      return instance;
    }

    [Header("StageUI")]
    [SerializeField]
    private EventTrigger pauseButton = null;

    [Header(" - Champion")]
    [SerializeField]
    private Image championIcon = null;
    [SerializeField]
    private HpBar championHpBar = null;
    [Header(" - Buff")]
    [SerializeField]
    private Transform buffHolder = null;
    [SerializeField]
    private UI_Buff buffPrefab = null;

    [Header(" - Monster")]
    [SerializeField]
    private CanvasGroup monsterCg = null;
    [SerializeField]
    private Image monsterIcon = null;
    [SerializeField]
    private HpBar monsterHpBar = null;

    [Header(" - Distance")]
    [SerializeField]
    private GameObject distancePanel = null;
    [SerializeField]
    private Image distanceImage = null;
    [SerializeField]
    private Sprite distanceSprite = null;
    [SerializeField]
    private Slider distanceBar = null;

    [Header(" - Gold")]
    [SerializeField]
    private Text goldText = null;

    private GameObjectPool<UI_Buff> buffPool = null;
    /// <summary>
    /// Maps each shown buff to its HUD entry so removal can find it. Adding the same buff twice
    /// makes Dictionary.Add throw, and removing one that was never added throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<Buff, UI_Buff> buffs = new Dictionary<Buff, UI_Buff>();
    private int hp = 0;

    protected Champion champion = null;

    /// <summary>
    /// Opens the pause panel when the application is paused, such as when it goes to the
    /// background.
    /// </summary>
    private void OnApplicationPause(bool flag)
    {
      if (flag)
        Pause();
    }

    private void Pause()
    {
      PausePanel.Float();
    }

    public virtual void Initialize()
    {
      champion = StageManager.champion;
      champion.hp.AddUpdateEvent(championHpBar.SetHp);
      champion.maxHp.AddUpdateEvent(championHpBar.SetMaxHp);
      // Seeds the bar with the current values, truncated to int, so it is filled before any update
      // event arrives.
      championHpBar.Initialize((int)champion.hp, (int)champion.maxHp);

      championIcon.sprite = SpriteStorage.GetChampionThumbNail(champion.id);

      buffPool = new GameObjectPool<UI_Buff>(
        buffPrefab,
        5,
        buffHolder
      );
      champion.OnAddBuff += buff =>
      {
        var uiBuff = buffPool.GetPooledObject();
        uiBuff.SetBuff(buff);
        // Turning the holder off and on, then forcing a canvas update, lays the new entry out at
        // once rather than later in the frame.
        buffHolder.gameObject.SetActive(false);
        buffHolder.gameObject.SetActive(true);
        Canvas.ForceUpdateCanvases();
        buffs.Add(buff, uiBuff);
      };
      champion.OnRemoveBuff += buff =>
      {
        buffs[buff].gameObject.SetActive(false);
        buffs.Remove(buff);
      };

      // The monster panel starts transparent, ignoring raycasts and inactive until
      // EnableRightCharacter shows it.
      monsterCg.alpha = 0f;
      monsterCg.blocksRaycasts = false;
      monsterCg.gameObject.SetActive(false);


      PausePanel.Load();
      pauseButton.AddListener(EventTriggerType.PointerDown, p =>
      {
        Pause();
      });

      EnableGold();
    }

    public StageUI EnableDistance()
    {
      distancePanel.gameObject.SetActive(true);
      distanceImage.sprite = distanceSprite;
      // Distance is read as a fraction: with maxValue 1, a distance of 0.25 fills a quarter of the
      // bar, and the Slider clamps values outside 0 to 1.
      distanceBar.maxValue = 1f;
      StartCoroutine(DistanceUpdating());

      return this;
    }

    /// <summary>
    /// Shows the run's gold and follows it.
    /// </summary>
    public void EnableGold()
    {
      goldText.gameObject.SetActive(true);
      StageManager.gold.AddUpdateEvent(SetGold);
    }

    private void SetGold(int gold)
    {
      goldText.text = gold.ToString();
    }

    private IEnumerator DistanceUpdating()
    {
      // The cast happens once, so EnableDistance needs the running stage to be a TierStage, or
      // this throws InvalidCastException. The loop runs until the GameObject is deactivated or
      // destroyed.
      var stage = (TierStage)Stage.instance;
      while (true)
      {
        yield return new WaitForEndOfFrame();
        distanceBar.value = stage.distance;
      }
    }

    public void EnableRightCharacter(Character character, Sprite thumbNail)
    {
      monsterHpBar.Initialize((int)character.hp, (int)character.maxHp);
      character.hp.AddUpdateEvent(monsterHpBar.SetHp);

      monsterIcon.sprite = thumbNail;

      // Fades the panel in over one second; blocksRaycasts stays false, so the panel takes no
      // input.
      monsterCg.DOFade(1f, 1f);
      monsterCg.gameObject.SetActive(true);

      character.OnDead += DisableBoss;
    }

    public void EnableBoss(JungleMonster boss)
    {
      EnableRightCharacter(boss, SpriteStorage.GetMonsterThumbNail(boss.id));
    }

    public void DisableBoss()
    {
      // Deactivates the panel only after the one-second fade finishes, so the fade stays visible.
      monsterCg.DOFade(0f, 1f).OnComplete(() =>
      {
        monsterCg.gameObject.SetActive(false);
      });
    }

  }
}
