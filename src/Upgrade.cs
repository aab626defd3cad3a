/*
 * Represents a purchasable per-champion upgrade whose price, effect value, max level and unlock
 * tier come from UpgradeTable, keyed by id and current level. A purchase notifies the owning card,
 * then raises the level by one; only the level is saved.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

[Serializable]
public class Upgrade : Product, ISave
{

	[ShowInInspector]
	public int level { get; private set; }

	Credit price;
	ChampionCard owner;

	public Upgrade(ChampionCard owner, string id) : base(id)
	{
		this.owner = owner;

		OnPurchased += () =>
		{
			this.owner.Upgrade( this );
			this.level += 1;
		};
	}

	public override string GetName() => Translator.GetText( id );
	/// <summary>
	/// The value is shown as a rounded percentage; for example, 0.15 becomes 15, which replaces
	/// {value}.
	/// </summary>
	public override string GetContent() =>
		Translator.GetText( "bf_" + id ).Replace( "{value}", Mathf.RoundToInt( GetValue() * 100 ).ToString().Fill( "white" ) );
	public override Credit GetPrice() => Credit.Gold( UpgradeTable.GetUpgradePrice( id, level ) );
	/// <summary>
	/// Purchasable only below max level, once the owner's tier reaches the unlock tier, and when
	/// the owner allows it.
	/// </summary>
	public override bool CanPurchased() => !IsMaxLevel() && IsUnlocked() && owner.CanUpgrade( this );

	public bool IsUnlocked() => GetUnlockTier() <= owner.tier;
	public Tier GetUnlockTier() => UpgradeTable.GetUnlockTier( id );
	public float GetValue() => UpgradeTable.GetUpgradeValue( id, level );
	public int GetMaxLevel() => UpgradeTable.GetUpgradeMaxLevel( id );
	public bool IsMaxLevel() => level == GetMaxLevel();

    public string GetIdentifier() => id;

	public JSONObject ToSaveData()
	{
		return new JSONObject( level );
	}

	public void FromSaveData( JSONObject json )
	{
		level = (int)json.lng;
	}
}
