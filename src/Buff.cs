/*
 * Holds one stat effect loaded from the buff table and applies it to a champion. The constructors
 * resolve the BuffData and call Initialize, which copies the type, value and duration and
 * prebuilds the translated description. Active adds the value to the owner's matching buffValue
 * accumulator and registers timed buffs with BuffManager. Destroy subtracts the same value again,
 * so each Active should be matched by one Destroy on the same owner.
 */
using UnityEngine;

public class Buff
{
	public string id { get; private set; }
	public BuffType type { get; private set; }
	public float value { get; private set; }

	public bool hasDuring { get; private set; }
	public float during { get; private set; }
	/// <summary>
	/// Only buffs with a duration are registered in BuffManager, so reading this on any other buff
	/// throws.
	/// </summary>
	public float remainingTime { get { return BuffManager.GetRemainingTime (this); } }

	public Champion owner { get; private set; }

	/// <summary>
	/// Defaults to id and is used only for the icon lookup in GetSprite.
	/// </summary>
	string iconId;
	public event System.Action OnActived;

	bool hasDefaultName;
	BuffData buffData;
	TransString content;

	public Buff (BuffData buffData)
	{
		Initialize (buffData.buffId, buffData.buffId, buffData);
	}

	public Buff (string id)
	{
		var buffData = BuffTable.GetBuffData (id);
		Initialize (id, id, buffData);
	}

	public Buff (string id, string iconId)
	{
		var buffData = BuffTable.GetBuffData (id);
		Initialize (id, iconId, buffData);
	}

	void Initialize (string id, string iconId, BuffData buffData)
	{
		this.id = id;
		this.iconId = iconId;
		this.type = buffData.type;
		
		this.hasDuring = buffData.hasDuring;
		this.during = buffData.during;
		this.value = buffData.value;
		hasDefaultName = buffData.hasDefaultName;

		// The value is shown as a whole percentage, truncated. For example, 0.25 becomes 25.
		var valueStr = new TransString ("bf_" + type)
			.AddParam<int> ("value", (int)((value) * 100));

		// Timed buffs wrap the value text in a template that also shows the duration.
		if (!hasDuring) {
			content = valueStr;
		} else {
			content = new TransString ("bf_during")
				.AddParam ("during", during)
				.AddParam ("value", valueStr);
		}
	}

	/// <summary>
	/// The owner must be set before the switch below because Destroy later undoes the effect
	/// through the same owner.
	/// </summary>
	public void Active (Champion owner)
	{
		this.owner = owner;

		if (hasDuring) {
			BuffManager.Actived (this, during);
		}

		if (type == BuffType.Coin) {
			owner.buffValue.coin.Add (value);
		}

		// Damage and Hp also make the owner recompute its derived stats. The other additive types
		// only change the accumulator.
		if (type == BuffType.Damage) {
			owner.buffValue.damage.Add (value);
			owner.UpdateDamage ();
		}

		if (type == BuffType.Hp) {
			owner.buffValue.hp.Add (value);
			owner.UpdateMaxHp ();
		}

		if (type == BuffType.Cooltime) {
			owner.buffValue.cooltime.Add (value);
		}

		if (type == BuffType.Speed) {
			owner.buffValue.speed.Add (value);		
		}

		if (type == BuffType.Invinsible) {
			owner.Invinsible (true, this);
		}

		if (type == BuffType.Heal) {
			// Heal is immediate and cannot be undone. For example, with maxHp 200 and value 0.3 it
			// heals 60.
			owner.Heal ((int)(owner.maxHp.v * value));
		}

		if (OnActived != null) {
			OnActived ();
		}
	}

	/// <summary>
	/// Reverses only the additive and invincibility types. A heal stays applied.
	/// </summary>
	public void Destroy ()
	{
		if (type == BuffType.Coin) {
			owner.buffValue.coin.Minus (value);
		}

		if (type == BuffType.Damage) {
			owner.buffValue.damage.Minus (value);
		}

		if (type == BuffType.Hp) {
			owner.buffValue.hp.Minus (value);
		}

		if (type == BuffType.Cooltime) {
			owner.buffValue.cooltime.Minus (value);
		}

		if (type == BuffType.Speed) {
			owner.buffValue.speed.Minus (value);
		}

		if (type == BuffType.Invinsible) {
			owner.Invinsible (false, this);
		}

		owner = null;
	}

	public string GetContent ()
	{
		return (string)content;
	}

	public string GetName ()
	{
		if (hasDefaultName) {
			// Default names need an id with at least two parts separated by '_'. For example,
			// "atk_b" gives the text for "atk" plus " B". An id with no underscore throws here.
			var key = id.Split ('_');
			var type = key [0];
			var tier = key [1];
			return Translator.GetText (type) + " " + tier.ToUpper ();
		} else {
			// Without a default name, the raw id is tried first and the "bf_" prefixed key is used
			// as a fallback.
			if (Translator.HasId (id)) {
				return Translator.GetText (id);
			} else
				return Translator.GetText ("bf_" + id);
		}
	}

	public Sprite GetSprite ()
	{
		return BuffTable.GetBuffIcon ("bf_" + iconId);
	}
}
