/*
 * Drives the lobby screen for choosing and upgrading champions. Start fills one card per player
 * champion, reselects the champion saved in PlayerPrefs and registers Exit for the back button.
 * SelectChampion is the single point that swaps the shown champion: it fills score, upgrade slots,
 * tier box, skin panel and purchase panel, and saves the choice. Update then polls the player and
 * the selected champion every frame to refresh gold, gems, tutorial flags and the two ad-reward
 * buttons. StartStage(championId, tier) checks the tier, saves it as that champion's starting tier
 * and launches the stage.
 */
using System;
using System.Linq;
using Field;
using UnityEngine;
using UnityEngine.UI;

public class UI_Player : MonoBehaviour
{
    [SerializeField] private FloatingMessage message;
    [SerializeField] private FloatingDialog dialog;

    [Header("Loading")]
    [SerializeField] private Image loadingImage;
    [SerializeField] private Slider loadingBar;

    [Header("Global")]
    [SerializeField] private Text gemText;
    [SerializeField] private UI_ChampionCard[] champions;
    [SerializeField] private UI_Upgrade[] upgrades;

    [Header("Local")]
    [SerializeField] private Text scoreText;
    [SerializeField] private Text goldText;
    [SerializeField] private Image championImage;
    [SerializeField] private UI_PurchasePanel purchasePanel;
    [SerializeField] private SkinPanel skinPanel;
    [SerializeField] private TierBox tierBox;
    [Header("Start")]
    [SerializeField] private TierStartButton startButton;
    [SerializeField] private GameObject questButtonFlag;

    [Header("Advertisement")]
    [SerializeField] private AskAdDialog askAdDialog;
    [SerializeField] private GetAdRewardMessage adRewardMessage;

    [SerializeField] private Text adGoldError;
    [SerializeField] private Text adGemError;
    [SerializeField] private Button adGemButton;
    [SerializeField] private Button adGoldButton;
    [SerializeField] private Text adGemTimeText;
    [SerializeField] private Text adGoldTimeText;
    [SerializeField] private Text adGemCreditText;
    [SerializeField] private Text adGoldCreditText;

    [Header("Tutorial")]
    [SerializeField] private GameObject purchaseTutorial;
    [SerializeField] private GameObject questTutorial;
    [SerializeField] private GameObject damageUpgradeTutorial;

    private ChampionCard champion;

    // Player
    private Player player;
    private Player_Quest questPlayer;

    // UI
    private UI_ChampionCard selected;


    [Header("World Map")]
    [SerializeField] private WorldMap worldMap;

    void Start()
    {
        player = AdvStaticComponent<Player>.instance;
        questPlayer = player.quest;

        // The purchase tutorial only appears while champion "jx" is unbought and the first main
        // quest has id "101".
        if (!AdvStaticComponent<Player>.instance.GetChampion("jx").isPurchased && player.quest.mainQuests[0].id == "101")
        {
            SpeechDialog.FloatScript("quest_0", () =>
            {
                purchaseTutorial.gameObject.SetActive(true);
            }, false);
        }

        // UI 갱신
        for (int i = 0; i < player.champions.Count; i++)
        {
            // Cards are matched to player.champions by index, so the champions array needs at
            // least that many entries.
            champions[i].Select(false);
            champions[i].SetChampion(player.champions[i]);
        }

        // Select
        var cid = PlayerPrefs.GetString("UI_PLAYER_CHAMPION", "jx");
        // Single throws if no card, or more than one card, holds the saved id; "jx" is used when
        // nothing was saved.
        SelectChampion(champions.Single(c => c?.champion?.id == cid));
        InputManager.AddBackButtonEvent(Exit);

        // Purchase achievements are reported again for every purchased champion on each Start.
        foreach (var purchased in AdvStaticComponent<Player>.instance.champions)
        {
            if (purchased.isPurchased)
            {
                AchieveEvent.Complete(GPGSResources.GetPurchaseAchieve(purchased.id));
            }
        }
    }


    private void OnDestroy()
    {
        InputManager.TryRemoveBackButtonEvent(Exit);
    }

    private void Exit()
    {
        dialog.Float(Translator.GetText("ask_exit"), () => Application.Quit(), () =>
        {
            InputManager.AddBackButtonEvent(Exit);
        });
    }

    private void Update()
    {
        // Nothing is refreshed until SelectChampion has set a champion.
        if (champion == null) return;

        // The damage upgrade tutorial is shown only while the first main quest has id "103".
        damageUpgradeTutorial.gameObject.SetActive(questPlayer.mainQuests[0].id == "103");
        questButtonFlag.gameObject.SetActive(questPlayer.mainQuests.Any(q => q.CanClear()));

        // UI 갱신
        goldText.text = champion.gold.ToString();
        gemText.text = player.gem.ToString();

        // 광고 버튼 갱신
        var adGemState = player.CanAdGem();
        // The gem button is disabled only while waiting (EARLY), so in NOT_PREPARED it stays
        // clickable and AdGem shows the exhausted message.
        adGemButton.interactable = adGemState != Player.AdState.EARLY;

        adGemCreditText.gameObject.SetActive(adGemState == Player.AdState.AVAILABLE);
        adGemTimeText.gameObject.SetActive(adGemState == Player.AdState.EARLY);
        adGemError.gameObject.SetActive(adGemState == Player.AdState.NOT_PREPARED);
        adGemCreditText.text = AdvStaticComponent<Player>.instance.adGem.value.ToString();

        // The remaining wait is shown as minutes and seconds, e.g. 90 seconds becomes "01:30".
        if (adGemState == Player.AdState.EARLY) adGemTimeText.text = string.Format("{0:D2}:{1:D2}", player.remainingAdGemTime.Minutes, player.remainingAdGemTime.Seconds);

        var adGoldState = champion.CanAdGold();
        // The gold button starts disabled every frame and is turned back on only for AVAILABLE or
        // NOT_PREPARED, so it stays off while EARLY.
        adGoldButton.interactable = false;

        adGoldCreditText.gameObject.SetActive(adGoldState == ChampionCard.AdGoldState.AVAILABLE);
        adGoldTimeText.gameObject.SetActive(adGoldState == ChampionCard.AdGoldState.EARLY);
        adGoldError.gameObject.SetActive(adGoldState == ChampionCard.AdGoldState.NOT_PREPARED);

        if (adGoldState == ChampionCard.AdGoldState.AVAILABLE)
        {
            adGoldCreditText.text = "+" + champion.adGold;
            adGoldButton.interactable = true;
        }
        if (adGoldState == ChampionCard.AdGoldState.EARLY) adGoldTimeText.text = string.Format("{0:D2}:{1:D2}", champion.remainingAdGoldTime.Minutes, champion.remainingAdGoldTime.Seconds);
        if (adGoldState == ChampionCard.AdGoldState.NOT_PREPARED) adGoldButton.interactable = true;
    }


    #region AD Reward

    public void AdGem()
    {
        var adState = player.CanAdGem();

        if (adState == Player.AdState.AVAILABLE)
        {
            // Asks for confirmation first; the reward message is shown only from the success
            // callback of player.AdGem.
            askAdDialog.Float(player.adGem, () =>
            {
                player.AdGem(() => adRewardMessage.Float(player.adGem), null);
            }, null);
        }

        if (adState == Player.AdState.NOT_PREPARED)
        {
            message.Float("DEBUG_광고가 모두 소진되었습니다.", null);
        }
    }

    public void AdGold()
    {
        var adState = champion.CanAdGold();
        if (adState == ChampionCard.AdGoldState.AVAILABLE)
        {
            askAdDialog.Float(champion.adGold, () =>
            {
                champion.AdGold(() =>
                {
                    adRewardMessage.Float(champion.adGold);
                }, null);
            }, null);
        }
        if (adState == ChampionCard.AdGoldState.NOT_PREPARED)
        {
            message.Float("DEBUG_광고가 모두 소진되었습니다.", null);
        }
    }

    #endregion



    public void SelectChampion(UI_ChampionCard ui_champion)
    {
        // Cards with no champion are ignored, leaving the current selection in place.
        if (ui_champion.champion == null) return;

        // 이전에 선택한 챔피언이 있는 경우
        if (champion != null)
        {
            // 클릭사운드
            AudioManager.PlaySound("select");

            // 선택 해제
            selected.Select(false);
        }

        selected = ui_champion;
        selected.Select(true);

        // 챔피언 데이터 
        champion = ui_champion.champion;

        // 최고기록
        scoreText.text = "Score " + champion.highScore.ToString();

        // 강화
        int index = 0;
        // Upgrade slots are filled in the dictionary's value order; the upgrades array needs a
        // slot for each entry.
        foreach (var upgrade in champion.upgrades.Values)
        {
            upgrades[index++].SetUpgrade(this, upgrade);
        }

        // 시작 티어
        tierBox.SetChampion(champion);
        skinPanel.SetChampion(champion);

        // The purchase panel appears only for champions that are not bought yet.
        purchasePanel.gameObject.SetActive(!champion.isPurchased);
        if (!champion.isPurchased)
        {
            purchasePanel.SetChampion(champion);
        }
        {
            var tier = (Tier)PlayerPrefs.GetInt($"STARING_TIER_{champion.id.ToUpper()}", 1);
            // This is the key Start reads to restore the selection.
            PlayerPrefs.SetString("UI_PLAYER_CHAMPION", champion.id);
        }
    }

    public void StartStage()
    {
        // Opens the world map's tier stage view for the selected champion and skin.
        worldMap.FloatTierStage(champion.id, skinPanel.selectedSkin.id);
    }

    // Out
    public void StartStage(string championId, Tier tier)
    {
        champion = AdvStaticComponent<Player>.instance.GetChampion(championId);
        // Throws if the champion cannot start at the requested tier, so no stage is launched.
        if (!champion.CanStart(tier)) throw new Exception($"Tier Error {startButton.tier} ,{champion.id}");
        var skin = skinPanel.selectedSkin;
        // Saves the tier per champion, e.g. "jx" is stored under STARING_TIER_JX, the same key
        // SelectChampion reads with a default of 1.
        PlayerPrefs.SetInt($"STARING_TIER_{championId.ToUpper()}", (int)tier);
        TierStageManager.StartTierStage(new Stage.GenerateOption { tier = tier, championId = championId, championSkin = skin.id }, false);
    }

    public void FloatMiniGamePanel()
    {
        MiniGame.LobbyMiniGamePanel.Float();
    }
}
