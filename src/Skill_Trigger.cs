/*
 * Each frame asks the skill's owner to activate the skill. Without sight it always asks; otherwise
 * it asks only while the sight has a target, passing the nearest one for the Target type.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class Skill_Trigger : MonoBehaviour
{
	[SerializeField]
	private bool useSight;
	[ShowIf("useSight", true)]
	[SerializeField]
	private Sight sight;
	[SerializeField]
	private Skill skill;
	[EnumToggleButtons]
	[SerializeField]
	private Type type;
	public enum Type
	{
		NonTarget,
		Target
	}

	private void Reset()
	{
		// Reset finds a child Sight or creates one, and takes the skill from a parent.
		sight = GetComponentInChildren<Sight>();
		if (sight == null)
		{
			sight = new GameObject("Sight").AddComponent<Sight>();
			sight.transform.SetParent(transform);
		}	
		skill = GetComponentInParent<Skill>();	
	}
	private void Update()
	{
		if (!useSight)
		{
			skill.owner.ActiveSkill(skill, null);
			return;
		}

		if (!sight.hasTarget)
			return;

		if(type == Type.NonTarget)
			skill.owner.ActiveSkill(skill, null);
		if (type == Type.Target)
			skill.owner.ActiveSkill(skill, sight.nearest);
	}
}
