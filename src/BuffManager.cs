/*
 * Counts down the time left on each timed buff and expires them. A hidden singleton GameObject is
 * created on first use. Buff.Active registers a buff through Actived. Update subtracts frame time
 * and, once an entry falls below zero, asks the buff's owner to remove it. GetRemainingTime looks
 * up an entry by reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffManager : MonoBehaviour
{
	class BuffKV
	{
		public Buff buff;
		public float remainingTime;
	}

	static BuffManager instance_;
	static BuffManager instance {
		get {
			if (instance_ == null) {
				instance_ = new GameObject ().AddComponent<BuffManager> ();
				instance_.name = instance_.GetType () + "";
			}
			return instance_;
		}
	}
	List<BuffKV> remainingTimes = new List<BuffKV> ();
	HashSet<BuffKV> toRemoves = new HashSet<BuffKV> ();


	void Update ()
	{
		float deltaTime = Time.deltaTime;
		// Expired entries are collected first and removed after the loop, because the list cannot
		// change while foreach is enumerating it.
		toRemoves.Clear ();

		foreach (var kv in remainingTimes) {
			var buff = kv.buff;
			kv.remainingTime -= deltaTime;

			// The comparison is strictly less than zero. A buff at exactly 0 expires on the next
			// frame.
			if (kv.remainingTime < 0) {
				buff.owner.RemoveBuff (buff);
				toRemoves.Add (kv);
			}
		}

		foreach (var kv in toRemoves) {
			remainingTimes.Remove (kv);
		}
	}

	public static float GetRemainingTime (Buff buff)
	{
		for (int i = 0; i < instance.remainingTimes.Count; i++) {
			var kv = instance.remainingTimes [i];
			if (kv.buff == buff) {
				return kv.remainingTime;
			}
		}

		// Buffs that are untracked, already expired or never timed have no entry.
		throw new System.Exception ("Can't Find Buff " + buff.id);
	}

	public static void Actived (Buff buff, float remainingTime)
	{
		instance.remainingTimes.Add (new BuffKV {
			buff = buff,
			remainingTime = remainingTime
		});
	}
}
