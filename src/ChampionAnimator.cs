/*
 * Champion animator that plays "Resurrection" through Try, does nothing for Attack, and on Awake
 * ensures a SortingGroup with order 50.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

[Serializable]
public class ChampionAnimator : CharacterAnimator {
    public virtual void Resurrection() {
        Try("Resurrection");
    }

    public override void Attack() {

    }

    protected override void Awake() {
        base.Awake();
        // 캐릭터와 몬스터가 겹치는 경우가 있어 Order를 조정합니다.
        var sortingGroup = GetComponent<SortingGroup>();
        if (sortingGroup == null) sortingGroup = gameObject.AddComponent<SortingGroup>();
        sortingGroup.sortingOrder = 50;
    }
}
