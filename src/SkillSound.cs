/*
 * Plays a clip for each phase of a skill (pre-delay, active, end and after-delay) by subscribing
 * to the skill's events in Awake; without a skill it logs an error and subscribes to nothing.
 */
using UnityEngine;

public class SkillSound : MonoBehaviour
{
    [SerializeField]
    private Skill skill;
    [SerializeField]
    AudioClip onActive, onPrelay, onEnd, onAfterDelay;
    private void Awake()
    {
        if(skill == null)
        {
            Debug.LogError("Skill이 없음 " + GetComponent<Character>()?.name);
            return;
        }
        skill.OnPreDelay += PlayOnPreDelay;
        skill.OnActive += PlayOnActive;
        skill.OnEnd += PlayOnEnd;
        skill.OnAfterDelay += PlayOnAfterDelay;
    }
    private void PlayOnActive()
    {
        AudioManager.PlaySound(onActive);
    }
    private void PlayOnPreDelay()
    {
        AudioManager.PlaySound(onPrelay);
    }
    private void PlayOnEnd()
    {
        AudioManager.PlaySound(onEnd);
    }
    private void PlayOnAfterDelay()
    {
        AudioManager.PlaySound(onAfterDelay);
    }
    private void Reset()
    {
        // Fills skill in the editor from this object or a parent, keeping one that is already set.
        skill = skill ?? GetComponentInParent<Skill>();
        skill = skill ?? GetComponent<Skill>();
    }

}
