/*
 * Holds the player's shared gem balance, per-champion cards, and quest, coupon and mini-game
 * state, and persists them as one JSON object through FileManager. Initialize builds default
 * objects, then either loads the saved file into them or raises OnCreateNewUser and writes a fresh
 * file. It then subscribes to stage events so that gold, gems, play time and records flow into the
 * cards. Many changes end in SaveFile, either directly or through the OnUpdate events of gem,
 * champions and quest. Rewarded-ad gems and gold are gated by cooldown timestamps that are stored
 * in the save data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.Events;
using UnityEngine.Advertisements;
using Sirenix.OdinInspector;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.Native;

public class Player : AdvSingletonComponent<Player>, ISave {

		public static event Action OnLoaded;

		public event Action OnInitializeChampions;

		#region <Getter/Setter>

		public static Action OnCreateNewUser;

		/// <summary>
		/// Setting the id also reports it as the Analytics user id, so assign through this property
		/// rather than id_.
		/// </summary>
		public string id
		{
			get => id_;
			set
			{
				id_ = value;
				Analytics.SetUserId(id);
			}
		}

		[ShowInInspector]
		public Credit gem { get; private set; }

		[ShowInInspector]
		public List<ChampionCard> champions { get; private set; }

		/// <summary>
		/// Sums every upgrade level across all champions; for example, one card with upgrades at
		/// levels 3 and 1 plus another at level 2 gives 6. The value is written to the save under
		/// "level".
		/// </summary>
		public int level => champions.SelectMany(ch => ch.upgrades).Sum(upgrade => upgrade.Value.level);

		private string id_;

		[ShowInInspector]
		public float elapsedTime { get; private set; }
		/// <summary>
		/// timePlayed accumulates wall-clock time between ToSaveData calls, and timeAtSave marks
		/// the moment of the last call.
		/// </summary>
		TimeSpan timePlayed;
		DateTime timeAtSave;

		public Player_Coupon coupon { get; private set; }
		public Player_Quest quest { get; private set; }
		public Player_MiniGame miniGame { get; private set; }

		/// <summary>
		/// Integer division rounds down: champion tiers worth 1, 2 and 4 sum to 7, 7 / 2 gives 3,
		/// so the reward is 8 gems.
		/// </summary>
		public Credit adGem => Credit.Gem( 5 + champions.Sum(c => (int)c.tier) / 2 );
		int adGemCooltime => PlayerOption.adGemCooltime;

		private DateTime canAdGoldTime;

		int adGoldCooltime => PlayerOption.adGoldCooltime;

		private DateTime canAdGemTime;

		public TimeSpan remainingAdGoldTime => canAdGoldTime - DateTime.Now;
		public TimeSpan remainingAdGemTime => canAdGemTime - DateTime.Now;

		#endregion

		#region <Methods>

		protected override void Initialize()
		{
			base.Initialize();
			id = UnityEngine.SystemInfo.deviceUniqueIdentifier;
			gem = Credit.Gem( 0 );
			gem.OnUpdate += SaveFile;
			// Starting both timestamps a day in the past makes both ads available at once on a new
			// profile; loading a save overwrites them.
			canAdGoldTime = canAdGemTime = DateTime.Now.AddDays( -1 );

			champions = new List<ChampionCard>();
			foreach(ChampionCardData data in ChampionCardTable.GetDatas() )
			{
				var champ = new ChampionCard( this, data );
				champ.OnUpdate += SaveFile;
				champions.Add( champ );
			}

			coupon = new Player_Coupon();
			quest = new Player_Quest();
			miniGame = new Player_MiniGame();

			timePlayed = new TimeSpan();
			timeAtSave = DateTime.Now;

			quest.OnUpdate += SaveFile;

			// The defaults have to exist before this point, because FromSaveData writes into the
			// existing champions, quest, gem, miniGame and coupon objects rather than creating
			// them.
			if( FileManager.ExistData() )
			{
				FromSaveData( FileManager.LoadPlayerData() );
			}
			else
			{
				OnCreateNewUser?.Invoke();
				SaveFile();
			}

			OnInitializeChampions?.Invoke();

			Field.TierStageManager.OnClearTierStage += (option, elapsed) =>
			{
				GetChampion( option.championId ).ClearTierStage( option.tier );
			};

			Field.TierStageManager.OnEndTierStage += (option, score) =>
			{
				OnEndTierStage( option.championId, option.tier, score );
			};

			// The lambda's gem parameter is the stage's earned amount, which shadows the gem
			// property.
			Field.StageManager.OnExitStage += ( championId, gold, gem, elapsedTime ) =>
			{
				AcquireGold(championId, gold);
				AcquireGem(gem);
				Elapsed(elapsedTime);
			};
        }

		public Tier GetMaxTier() => champions.Max( c => (Tier)c.tier );

		/// <summary>
		/// Fails immediately unless CanAdGem reports AVAILABLE. After the ad completes, it adds the
		/// gems, starts the cooldown, calls OnSuccess and then saves. OnFail is also handed to
		/// AdManager for ad failures.
		/// </summary>
		public void AdGem( Action OnSuccess = null, Action OnFail = null )
		{
			if( CanAdGem() != AdState.AVAILABLE )
			{
				OnFail?.Invoke();
				return;
			}
			AdManager.Show( "rewardedVideo", () =>
			{
				gem.Add( adGem );
				canAdGemTime = DateTime.Now + TimeSpan.FromMinutes( adGemCooltime );
				OnSuccess?.Invoke();
				SaveFile();
			}, OnFail );
		}

		/// <summary>
		/// Only starts the gold-ad cooldown and saves; the gold itself is not granted here.
		/// </summary>
		public void AdGold() {
			canAdGoldTime = DateTime.Now + TimeSpan.FromMinutes(adGoldCooltime);
			SaveFile();
		}

		public enum AdState
		{
			AVAILABLE, EARLY, NOT_PREPARED
		}

		/// <summary>
		/// NOT_PREPARED wins over EARLY. EARLY holds while any positive cooldown remains, so a
		/// timestamp in the past means AVAILABLE.
		/// </summary>
		public AdState CanAdGem()
		{
			if( !AdManager.CanShow() ) return AdState.NOT_PREPARED;
			if( remainingAdGemTime.TotalSeconds > 0 ) return AdState.EARLY;
			return AdState.AVAILABLE;
		}
		public AdState CanAdGold()
		{
			if( !AdManager.CanShow() ) return AdState.NOT_PREPARED;
			if( remainingAdGoldTime.TotalSeconds > 0 ) return AdState.EARLY;
			return AdState.AVAILABLE;
		}

		public static void Save() => instance.SaveFile();

		public void SaveFile()
		{
			FileManager.SavePlayerData( ToSaveData() );
        }

		/// <summary>
		/// Converts seconds to whole minutes, then rounds down to a multiple of ten; for example,
		/// 1385 s gives 23 minutes, minus 3, which returns 20.
		/// </summary>
		public int GetElapsedTimeAsMinute()
		{
			int elapsedMinute = (int) ( elapsedTime / 60 );

			//reduction
			int extraMinutes = elapsedMinute % 10;
			elapsedMinute -= extraMinutes;

			return elapsedMinute;
		}

		public void Elapsed(float elapsedTime)
		{
			this.elapsedTime += elapsedTime;
		}

		/// <summary>
		/// Gems are checked against the shared balance and gold against the named champion's own
		/// gold; any other credit type throws.
		/// </summary>
		public bool HasCredit(Credit credit, string championId)
		{
			if(credit.type == Credit.Type.Gem)
			{
				return credit <= gem;
			}
			if(credit.type == Credit.Type.Gold)
			{
				return credit <= GetChampion( championId ).gold;
			}
			throw new Exception( "Type Mismatch " + credit.type );
		}

		public void SpendCredit(Credit credit, string championId)
		{
			switch( credit.type )
			{
				case Credit.Type.Gem:
					SpendGem( credit );
					break;
				case Credit.Type.Gold:
					GetChampion( championId ).SpendGold( credit );
					break;
				default:
					throw new Exception( "Type Mismatch " + credit.type );
			}
		}

		/// <summary>
		/// SingleOrDefault throws if two cards share an id, and a missing id throws with the id in
		/// the message.
		/// </summary>
		public ChampionCard GetChampion(string id)
		{
			var card = champions.Where( c => c.id == id ).SingleOrDefault();
			if( card == null ) throw new Exception( "Can't Find Champion Card " + id );
			return card;
		}

		public void AcquireGold(string championId, int gold)
		{
			AcquireGold(Credit.Gold(gold), championId);
		}
		public void AcquireGold(Credit gold, string championId)
		{
			GetChampion( championId ).AcquireGold( gold );
		}

		public void AcquireGem(int gem)
		{
			AcquireGem( Credit.Gem(gem) );
        }
		public void AcquireGem(Credit gem)
		{
			this.gem += gem;
		}

		/// <summary>
		/// When the balance is too small, it logs, returns false and leaves gem unchanged;
		/// otherwise it spends the amount and saves.
		/// </summary>
		public bool SpendGem( int toSpendGem )
		{
			if( gem < toSpendGem )
			{
				Debug.LogError( "Spend Error " + gem + " - " + toSpendGem );
				return false;
			}
			gem.Spend( toSpendGem );
			SaveFile();
			return true;
		}

		#endregion

		#region <ISave>

		public bool CanPurchase( Product product )
		{
			if( gem < product.GetPrice() ) return false;
			return true;
		}

		public string GetIdentifier()
		{
			throw new NotImplementedException();
		}

		public Player_SavedGameMetaData GetSavedGameMetaData()
		{
			return new Player_SavedGameMetaData(this,DateTime.Now, timePlayed);
		}

		/// <summary>
		/// The byte form is the UTF text of the ToSaveData JSON, and FromByteSaveData parses the
		/// same text back.
		/// </summary>
		public byte[] ToByteSaveData() => ToSaveData().ToString().ToByteArray();
		public void FromByteSaveData( byte[] data ) => FromSaveData( new JSONObject( data.ConvertToString() ) );
		/// <summary>
		/// Reads only the "level" field so saves can be compared without loading them, and returns
		/// 0 when that field is absent.
		/// </summary>
		public static int GetSavedLevel(byte[] data)
		{
			var json = new JSONObject( data.ConvertToString() );
			if( json.HasField( "level" )==false ) return 0;
			return json["level"].i;
		}

		public JSONObject ToSaveData()
		{
			JSONObject json = new JSONObject();
			json["champion"] = champions.ToSaveData();
			json["id"] = JSONObject.StringObject( id );
			json["elapsed time"] = new JSONObject( elapsedTime );
			json["can ad gold time"] = new JSONObject( canAdGoldTime.ToBinary() );
			json["can ad gem time"] = new JSONObject( canAdGemTime.ToBinary() );
			json["level"] = new JSONObject( level );
			json.AddISave( miniGame );
			json.AddISave( quest );
			json.AddISave( gem );
			json.AddISave( coupon );

			// Every ToSaveData call adds the time since the previous call, so building save data
			// for debugging or metadata also advances timePlayed.
			timePlayed = timePlayed.Add( DateTime.Now - timeAtSave );
			timeAtSave = DateTime.Now;
			json["time played"] = timePlayed.ToSaveData();

			return json;
		}

		[Button]
		private void DebugSave()
		{
			Debug.Log( ToSaveData().ToString().Fill("White") );
		}

		[Button]
		private void DebugLoad(string s)
		{
			FromSaveData( new JSONObject( s ) );
		}

		/// <summary>
		/// "elapsed time", "champion" and both ad timestamps are read unconditionally, while "time
		/// played" is optional. Each sub-object then reads its own section, and OnLoaded fires
		/// last.
		/// </summary>
		public void FromSaveData( JSONObject json )
		{
			elapsedTime = json["elapsed time"].f;
			champions.RecoveryFromSaveData( json["champion"] );

			canAdGoldTime = DateTime.FromBinary( json["can ad gold time"].lng );
			canAdGemTime = DateTime.FromBinary( json["can ad gem time"].lng );

			// FromSaveData takes the TimeSpan by ref, so the field takes the loaded value.
			if( json.HasField( "time played" ) )
			{
				timePlayed.FromSaveData( json["time played"] );
			}

			quest.Assigned( json );
			gem.Assigned( json );
			miniGame.Assigned( json );
			coupon.Assigned( json );

			OnLoaded?.Invoke();
		}

		/// <summary>
		/// Applies a finished game in one pass: records the score, adds gold to the champion and
		/// gems to the shared balance, adds play time, then saves once.
		/// </summary>
		public void OnEndGame( string cid, Tier tier, int gold, int gem, int score, float elapsedTime )
		{
			var	champ = GetChampion( cid );

			champ.NewRecord( tier, score );
			champ.AcquireGold( gold );
			this.gem.Acquire( gem );

			Elapsed( elapsedTime );

			SaveFile();
		}

		/// <summary>
		/// Used by the tier-stage end subscription; it records only the score and saves.
		/// </summary>
		public void OnEndTierStage( string cid, Tier tier, int score )
		{
			var	champ = GetChampion( cid );

			champ.NewRecord( tier, score );

			SaveFile();
		}

		#endregion
}
