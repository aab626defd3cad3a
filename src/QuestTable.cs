/*
 * Stores the quest rows as a singleton ScriptableObject. Each time UpdateDataText runs, it
 * rebuilds them from a JSON text. Each row's columns fill a QuestData, whose value string holds
 * comma-separated parameters that are checked against a per-type regex. Quest.Generate reads rows
 * through GetQuestData, which searches the list linearly and throws when an id is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Sirenix.OdinInspector;

public class QuestTable : SingletonScriptableObject<QuestTable>
{
    /// <summary>
    /// Editing this text in the inspector re-parses every row through UpdateDataText.
    /// </summary>
    [OnValueChanged("UpdateDataText")]
    [SerializeField]
    private string dataText;
    [TableList]
    [SerializeField]
    private List<QuestData> datas;

    public static QuestData GetQuestData(string id)
    {
        for (int i = 0; i < instance.datas.Count; i++)
            if (instance.datas[i].id == id)
                return instance.datas[i];

        throw new Exception("Can't Find Quest " + id);
    }

    public static IEnumerable<string> GetQuestIds() => GetQuestDatas().Select(q => q.id);

    public static IEnumerable<QuestData> GetQuestDatas() => instance.datas;

    public struct QuestData
    {
        public int index;

        public string id;
        public string[] nids;
        public string champion;
        public string type;
        public string value;
        public string reward;

        public string _tierLimit;
        /// <summary>
        /// Matches _tierLimit case-insensitively against the Tier names; an empty value or no match
        /// yields UnRanked, e.g. "gold" matches the name "Gold". The name index is reused for
        /// GetValues, which lists values in the same order.
        /// </summary>
        public Tier tierLimit
        {
            get
            {
                var tierLimit = Tier.UnRanked;
                
                if (!string.IsNullOrEmpty(_tierLimit))
                {
                    var names = Enum.GetNames(typeof(Tier));
                    for (int i = 0; i < names.Length; i++)
                    {
                        string tier = names[i].ToLower();
                        if (tier != _tierLimit.ToLower())
                            continue;

                        tierLimit = (Tier)Enum.GetValues(typeof(Tier)).GetValue(i);
                        break;
                    }
                }
                
                return tierLimit;
            }
        }

        public string[] pids;

        /// <summary>
        /// Splits value on commas with trimming; for "slime, 10", [0] is "slime" and [1] is "10".
        /// An index past the last part throws.
        /// </summary>
        public string this[int index] => value.SplitTrim(",")[index];
    }

    private Dictionary<string, Regex> validRegex;

    /// <summary>
    /// The regex map is built lazily on first use. A type without an entry makes the dictionary
    /// lookup throw. For example, kill data "slime, 10" matches name-comma-number.
    /// </summary>
    private bool CheckValid(QuestData data)
    {
        if (validRegex == null)
        {
            validRegex = new Dictionary<string, Regex>
            {
                ["scene"] = new Regex(@"^.+\s*$"),
                ["kill"] = new Regex(@"^.+,\s*\d+\s*$"),
                ["time limit"] = new Regex(@"^\d+\s*$"),
                ["hit limit"] = new Regex(@"^\d+\s*$"),
                ["tier clear"] = new Regex(@"^\s*$"),
                ["champion"] = new Regex(@"^\s*$"),
                ["item"] = new Regex(@"^.+,\s*.+,\s*\d+,\s*(\d|\.)+\s*$"),
                ["last"] = new Regex(@"^\s*$"),
                ["upgrade"] = new Regex(@"^.+,\s*\d+\s*$"),
                ["clear"] = new Regex(@"^\s*$"),
            };
        }

        var regex = validRegex[data.type];
        return regex.IsMatch(data.value);
    }

    [SerializeField]
    private void UpdateDataText()
    {
        // Replaces the list entirely, so rows removed from the text disappear.
        datas = new List<QuestData>();

        var json = new JSONObject(dataText, -2, false, false);

        for (int i = 0; i < json.list.Count; i++)
        {
            var row = json[i];

            // Columns by position: id, nids, champion, type, value, reward, tier limit, pids; all
            // but id and nids are lowercased, and the list columns are split on commas.
            var data = new QuestData
            {
                index = i,
                id = row[0].str,
                nids = string.IsNullOrEmpty(row[1].str) ? new string[0] : row[1].str.SplitTrim(","),
                champion = row[2].str.ToLower(),
                type = row[3].str.ToLower(),
                value = row[4].str.ToLower(),
                reward = row[5].str.ToLower(),
                _tierLimit = row[6].str.ToLower(),
                pids = string.IsNullOrEmpty(row[7].str) ? null : row[7].str.Split(',').Select(s => s.Trim()).ToArray(),
            };

            // Invalid rows are only logged in colour; they are still added, so Generate can still
            // build them.
            if (!CheckValid(data))
                Debug.Log($"{"Invalid Data".Fill("Red")} {data.type.Fill("White")}, {data.id.Fill("White")}, {data.value.Fill("Yellow")}");

            this.datas.Add(data);
        }
    }

    /// <summary>
    /// Re-parses the whole text whenever the base class calls Update.
    /// </summary>
    protected override void Update()
    {
        UpdateDataText();
    }

    protected override void Initialize() => UpdateDataText();
}
