/*
 * Shows a Google Play Games leaderboard for the chosen champion and tier, filtered by toggles for
 * score collection and time span. Awake restores the last selections from PlayerPrefs, wires every
 * button and toggle, and schedules the first load; OnDestroy writes the selections back under the
 * same keys. SelectChampion and SelectTier refresh highlight colours and lock icons, then call
 * UpdateScore unless told not to. UpdateScore signs in if needed, asks for rowCount scores, fills
 * the player's own row, then looks up player names and fills pooled rows. The leaderboard id is
 * derived from champion and tier on each read.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class ChampionRankingUI : SerializedMonoBehaviour
{
    [SerializeField] private FloatingUI panel;
    [SerializeField] private GameObject loading;
    [SerializeField] private Dictionary<LeaderboardCollection, Toggle> lbNears;
    [SerializeField] private Dictionary<LeaderboardTimeSpan, Toggle> lbTimeSpans;
    [SerializeField] private Color lockColor;
    [SerializeField] private Dictionary<string, Color> championColors = new Dictionary<string, Color>();
    [SerializeField] private Dictionary<string, UIElements> champions;
    [SerializeField] private Image tierIcon;
    [SerializeField] private Dictionary<Tier, UIElements> tiers;
    [SerializeField] private UIElements userScoreUI;
    [SerializeField] private Color userColor;
    [SerializeField] private Color otherColor;
    [SerializeField] private UIElements scoreUIPrefab;
    [SerializeField] private Transform scoreUIHolder;

    [Header("Option")]
    [SerializeField] private int rowCount = 15;
    [SerializeField] private LeaderboardStart lbStart = LeaderboardStart.TopScores;

    private string champion;
    private Tier tier;
    private LeaderboardCollection lbCollection;
    private LeaderboardTimeSpan lbTimeSpan;
    private LeaderboardScoreData scoreData;
    private GameObjectPool<UIElements> scoreUIs;

    private string leaderBoardId => GPGSResources.GetTierLeaderBoardId(champion, tier);

    private void Awake()
    {
        var _lbCollection = PlayerPrefs.GetInt("CRU.LC", 1);
        var _lbTimeSpan = PlayerPrefs.GetInt("CRU.LTS", 2);
        var _tier = PlayerPrefs.GetInt("CRU.Tier", 1);
        champion = PlayerPrefs.GetString("CRU.Champion", "jx");

        // A stored 0 falls back to the same defaults used when the key is missing.
        if (_lbCollection == 0) _lbCollection = 1;
        if (_lbTimeSpan == 0) _lbTimeSpan = 2;
        if (string.IsNullOrEmpty(champion)) champion = "jx";
        
        // Tier is set before champion so SelectChampion can compare against it and lower it; both
        // pass false so no load starts here, leaving the delayed Invoke below as the single first
        // load.
        SelectTier((Tier)_tier, false);
        SelectChampion(champion, false);

        lbCollection = (LeaderboardCollection)_lbCollection;
        lbTimeSpan = (LeaderboardTimeSpan)_lbTimeSpan;

        // These toggles are switched on before any listener is added further down, so restoring
        // them does not trigger a reload.
        lbNears.Get(lbCollection).isOn = true;
        lbTimeSpans.Get(lbTimeSpan).isOn = true;

        // Each time the panel floats in, the scores reload after the same 1.5 second delay as the
        // first load.
        panel.OnFloat += () => Invoke(nameof(UpdateScore), 1.5f);

        scoreUIs = new GameObjectPool<UIElements>(scoreUIPrefab, rowCount, ui => ui.transform.SetParent(scoreUIHolder, false));

        foreach (var key in champions.Keys)
        {
            // Each listener captures its own key, so every button selects its own champion.
            var _key = key;
            champions[key].button.onClick.AddListener(() => SelectChampion(_key));
        }

        foreach (var key in tiers.Keys)
        {
            var _key = key;
            tiers[key].button.onClick.AddListener(() => SelectTier(_key));
        }

        foreach (var key in lbNears.Keys)
        {
            var _near = key;
            var toggle = lbNears[key];
            toggle.onValueChanged.AddListener(flag =>
            {
                // Toggles report both on and off changes; only the toggle being turned on stores
                // its value and reloads.
                if (flag == false) return;
                lbCollection = _near;
                UpdateScore();
            });
        }

        foreach (var key in lbTimeSpans.Keys)
        {
            var _timeSpan = key;
            var toggle = lbTimeSpans[key];
            toggle.onValueChanged.AddListener(flag =>
            {
                if (flag == false) return;
                lbTimeSpan = _timeSpan;
                UpdateScore();
            });
        }

        Invoke(nameof(UpdateScore), 1.5f);
    }

    private void OnDestroy()
    {
        PlayerPrefs.SetString("CRU.Champion", champion);
        PlayerPrefs.SetInt("CRU.LC", (int)lbCollection);
        PlayerPrefs.SetInt("CRU.LTS", (int)lbTimeSpan);
        PlayerPrefs.SetInt("CRU.Tier", (int)tier);
    }

    private void SelectChampion(string champion, bool updateScore = true)
    {
        this.champion = champion;

        // The selected champion takes its colour from championColors, so every key in champions
        // needs an entry there or the indexer throws; the lock icon shows for unpurchased
        // champions.
        foreach (var key in champions.Keys)
        {
            var element = champions[key];
            element.Get<Image>("img_bg").color = key == champion ? this.championColors[key] : lockColor;
            element.Get<Image>("img_locked").gameObject.SetActive(!AdvStaticComponent<Player>.instance.GetChampion(key).isPurchased);
        }

        foreach (var key in tiers.Keys)
        {
            var element = tiers[key];
            // A tier is locked when it is above the champion's reached tier, e.g. a champion at
            // tier 2 locks every tier key whose value is 3 or more.
            var active = AdvStaticComponent<Player>.instance.GetChampion(champion).tier < key;
            element.Get<Image>("img_locked").gameObject.SetActive(active);
        }
        
        {
            var championTier = (Tier)AdvStaticComponent<Player>.instance.GetChampion(champion).tier;
            // If the current tier is above what the new champion has reached, it drops to the
            // champion's tier, except when that tier is Common. The scores load once, below.
            if (championTier != Tier.Common && championTier < tier) SelectTier(championTier, false);
            if (updateScore) UpdateScore();
        }
    }

    private void SelectTier(Tier tier, bool updateScore = true)
    {
        this.tier = tier;
        tierIcon.sprite = SpriteStorage.GetTierIcon(tier);

        foreach (var key in tiers.Keys)
        {
            var element = tiers[key];
            var active = AdvStaticComponent<Player>.instance.GetChampion(champion).tier < key;
            // Only the selected tier's button is white; all others use lockColor.
            element.Get<Image>("img_bg").color = key != tier ? lockColor : Color.white;
            element.Get<Image>("img_locked").gameObject.SetActive(active);
        }

        if (updateScore) UpdateScore();
    }

    private void UpdateScore()
    {
        // The loading overlay stays up until scores arrive, authentication fails, or an exception
        // is caught.
        loading.gameObject.SetActive(true);

        // 연결 확인
        if (!Social.localUser.authenticated)
        {
            // On success UpdateScore runs again, now past this check; on failure only a message is
            // shown.
            Social.localUser.Authenticate(flag =>
            {
                loading.gameObject.SetActive(false);

                if (!flag)
                {
                    MessageUI.Float("인증 실패 - #TR");
                    return;
                }

                UpdateScore();
            });
            return;
        }

        Debug.Log("Load Ranking UI", champion, tier, leaderBoardId);

        // Placeholder text on the player's row until the request answers.
        userScoreUI.Get<Text>("txt_name").text = "Loading...";

        try
        {
            PlayGamesPlatform.Instance.CreateLeaderboard();
            PlayGamesPlatform.Instance.LoadScores(leaderBoardId, lbStart, rowCount, lbCollection, lbTimeSpan, scoreData =>
            {
                // Stored so SetUserScore can compare each score with PlayerScore when deciding the
                // outline.
                this.scoreData = scoreData;

                // 리셋
                scoreUIs.DisableAll();

                // UserUI 에 나의 점수 출력, Scores[0] 과 같을 수 있음. A failed request or a board
                // without the player's score has no player score, and the row is hidden.
                if (scoreData.PlayerScore != null) SetUserScore(userScoreUI, scoreData.PlayerScore, Social.localUser.userName);
                else userScoreUI.gameObject.SetActive(false);

                // loading 제거
                loading.gameObject.SetActive(false);

                // 사용자 이름을 불러와 점수 UI 에 출력
                Social.LoadUsers(scoreData.Scores.Select(s => s.userID).ToArray(), profiles =>
                {
                    // Maps user id to name; Add throws if two profiles share an id, and the lookup
                    // below throws if a score's user has no returned profile.
                    var dic = new Dictionary<string, string>();
                    
                    foreach (var profile in profiles) dic.Add(profile.id, profile.userName);

                    // Rows are taken from the pool in the order the scores were returned.
                    foreach (var score in scoreData.Scores) SetUserScore(scoreUIs.GetPooledObject(), score, dic[score.userID]);
                });
            });
        }
        catch (System.Exception ex)
        {
            // Exceptions thrown inside the callbacks reach this handler only if those callbacks
            // run before LoadScores returns.
            userScoreUI.Get<Text>("txt_name").text = "Error";
            loading.gameObject.SetActive(false);
            Debug.LogError(ex);
        }
    }

    private void SetUserScore(UIElements scoreUI, IScore score, string userName)
    {
        // The name colour depends on the user id, while the outline below depends on reference
        // equality with PlayerScore, so a list row for the same player is outlined only when it is
        // that same object.
        var isUser = score.userID == Social.localUser.id;

        scoreUI.Get<Text>("txt_name").color = isUser ? userColor : otherColor;
        scoreUI.gameObject.SetActive(true);
        scoreUI.Get<Image>("img_outline").enabled = score == scoreData.PlayerScore;
        scoreUI.Get<Image>("img_champion").sprite = SpriteStorage.GetChampionThumbNail(champion);
        scoreUI.Get<Text>("txt_rank").text = score.rank.ToString();
        scoreUI.Get<Text>("txt_name").text = userName;
        // The score value is read as seconds, e.g. 125 becomes a TimeSpan of 2 minutes 5 seconds
        // before formatting.
        scoreUI.Get<Text>("txt_score").text = System.TimeSpan.FromSeconds(score.value).ToStringMS();
    }
}
