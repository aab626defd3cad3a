/*
 * Tracks the player's active main quests and cleared quest ids, starting from quest 101. Clearing
 * a quest removes it, records its id and opens each follow-up whose prerequisites are all cleared.
 * Every progress change or clear raises OnUpdate, which Player uses to save. Save data stores the
 * active quests with their own progress plus the list of cleared ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;

public class Player_Quest : ISave 
{

	public static event Action<Quest> Event_ClearQuest;

	public List<Quest> mainQuests { get; private set; }
	public List<string> clearedQuests { get; private set; }
	public event Action OnUpdate;
	public event Action<Quest> OnNewQuest;

	private event Action<Quest> questEvents;
	private const int START_QUEST_ID = 101;

	#region Constructor

	public Player_Quest()
	{
		mainQuests = new List<Quest>();
		clearedQuests = new List<string>();
		this.NewQuest( START_QUEST_ID.ToString() );
	}

	#endregion

	#region Event-Detector

	/// <summary>
	/// Subscribes act to quests created later and also replays it for every quest already active,
	/// so a late listener still sees all of them.
	/// </summary>
	public void DetectQuest(Action<Quest> act)
	{
		questEvents += act;
		foreach( var quest in mainQuests )
		{
			act( quest );
		}
	}

	#endregion



	#region <Quest System>

	void OnClearQuest( Quest quest )
	{
		Event_ClearQuest?.Invoke( quest );
		AudioManager.PlaySound( "skin_purchased" );
		quest.OnUpdateProgress -= Update;
		mainQuests.Remove( quest );
		clearedQuests.Add( quest.id );
		foreach(var nid in quest.nids)
		{
			var questData = QuestTable.GetQuestData( nid );
			// A follow-up is skipped while any listed prerequisite remains uncleared; when pids is
			// null or empty, it opens at once.
			if( questData.pids!=null
				&& questData.pids.Length>0 
				&& questData.pids.Any( id => !clearedQuests.Contains( id ) ) ) continue;

			NewQuest( nid );
			
		}

		Update();
	}


	Quest NewQuest( string id )
	{
		Quest quest = Quest.Generate( id );

        mainQuests.Add( quest );
		// The closure captures this quest, so OnClearQuest receives the instance that fired.
		quest.OnClear += () =>
		{
			Debug.Log( "Clear Quest " + quest.id.Fill( "White" ) );
			OnClearQuest( quest );
		};
		quest.OnUpdateProgress += Update;

		if( id == "101" )
		{
			quest.OnUpdateProgress += () =>
			{
				StoreTutorial.TryStartTutorial( "QUEST" );
			};
		}

		if( id == "103" )
		{
			StoreTutorial.TryStartTutorial( "UPGRADE" );
		}

		OnNewQuest?.Invoke( quest );
		questEvents?.Invoke( quest );
		return quest;
    }

	private void Update()
	{
		OnUpdate?.Invoke();
	}

	#endregion

	#region <ISave>

	public string GetIdentifier()
	{
		return "quest";
	}

	public JSONObject ToSaveData()
	{
		JSONObject saveData = new JSONObject();
        JSONObject main = new JSONObject();
		foreach( Quest quest in mainQuests )
		{
			main.Add( quest.ToSaveData() );
		}
		saveData["main quests"] = main;
		saveData["cleared quests"] = JSONObject.arr;
		foreach( var questId in clearedQuests )
		{
			saveData["cleared quests"].Add( questId );
		}

		return saveData;
	}

	public void FromSaveData( JSONObject json )
	{
		mainQuests.Clear();
		JSONObject jsonMain = json["main quests"];
		foreach( var data in jsonMain.list )
		{
			// Duplicate ids in the saved list are skipped. NewQuest reattaches the clear and
			// progress handlers before the saved progress is applied.
			if( mainQuests.Any( q => q.id == data["id"].str ) ) continue;
			var quest = NewQuest( data["id"].str );
			quest.FromSaveData( data );
		}

		// When "cleared quests" is absent, the constructor's empty list stays in place.
		if( !json["cleared quests"].IsNull )
		{
			clearedQuests = json["cleared quests"].list.Select( s => s.str ).ToList();
        }
	}

#endregion
}
