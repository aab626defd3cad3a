/*
 * Forwards game events to Unity Analytics as custom events. When the singleton initializes, it
 * subscribes one handler to each of several static game events, and each handler sends a named
 * event with a small payload. No handler keeps state between calls. The subscriptions are made
 * only in Initialize, so events raised before this component initializes are not recorded.
 */
using DG.Tweening;
using Field;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsLogger : SingletonComponent<AnalyticsLogger>
{
	protected override void Initialize ()
	{
		base.Initialize ();

		Player.OnCreateNewUser += delegate {
			Analytics.CustomEvent ("new user");
		};
		QuestStageManager.OnStartQuestStage += (stage) => {
			Analytics.CustomEvent ("quest_stage.start", new Dictionary<string, object> {
				{ "id", stage }
			});
		};
		QuestStageManager.OnClearQuestStage += (stage) => {
			Analytics.CustomEvent ("quest_stage.clear", new Dictionary<string, object> {
				{ "id", stage }
			});
		};
		Player_Quest.Event_ClearQuest += delegate(Quest quest) {
			Analytics.CustomEvent ("quest_clear", new Dictionary<string, object> {
				{ "id", quest.id }
				});
		};
		// The payload reads the three upgrade levels by key, so the champion must have "damage",
		// "hp" and "cooltime" upgrades or the dictionary lookup throws.
		ChampionCard.Event_NewTier += (champion, tier) => {
			Analytics.CustomEvent ("stage_arrive", new Dictionary<string, object> {
				{ "champion", champion.id },
				{ "tier", tier },
				{ "play time", Player.instance.GetElapsedTimeAsMinute () },
				{ "damage", champion.upgrades ["damage"].level },
				{ "hp", champion.upgrades ["hp"].level },
				{ "cooltime", champion.upgrades ["cooltime"].level }
			});
		};
		AndroidMarketEvent.Event_Market += delegate(string sender, bool flag) {
			// The event name is built from the sender; the flag tells accept from reject.
			Analytics.CustomEvent (string.Format ("market_{0}", sender), new Dictionary<string, object> {
				{ "flag", flag }
				});
		};
	}
}
