/*
 * A skill that spawns a chosen monster at its own position and tracks how many of its spawns are
 * alive. Awake preloads the monster, Active spawns one and increments spawnCount, and each spawned
 * monster's death decrements it. Update shows the skill gauge through an optional preview sprite,
 * scaled and faded by the gauge ratio, and through an optional progress bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;

public class Skill_Spawn : Skill
{
    [ValueDropdown("monsterIds")]
    [SerializeField]
    private string monsterId;
    private IEnumerable<string> monsterIds => MonsterTable.GetMonsterIds();

    [SerializeField]
    private bool useProgressBar;
    [EnableIf("useProgressBar")]
    [SerializeField]
    private Slider progressBar;

    [SerializeField]
    private bool usePreview;
    [SerializeField]
    private SpriteRenderer preview;

    [SerializeField]
    private int maxSpawnCount = 5;

    private int spawnCount = 0;

    protected override void Awake()
    {
        base.Awake();
        Monster.Load(monsterId);
    }
    private void Update()
    {
        // While spawnCount equals the cap, the gauge is held at zero every frame.
        if (spawnCount == maxSpawnCount)
        {
            guage.current = 0;
        }
        if (usePreview)
        {
            preview.transform.localScale = Vector3.one * guage.current / guage.max;
            preview.Fade(guage.current / guage.max);
            // Rotation is reset every frame so the preview and the bar stay upright.
            preview.transform.rotation = Quaternion.identity;
        }
        if (useProgressBar)
        {
            progressBar.gameObject.SetActive(!guage.isMax);
            progressBar.maxValue = guage.max;
            progressBar.value = guage.current;
            progressBar.transform.rotation = Quaternion.identity;
        }
    }
    protected override void Active(Attack attack, TargetTags targetTags)
    {
        var monster = Monster.Generate(monsterId);
        monster.transform.position = transform.position;
        spawnCount++;
        monster.OnDeadOnce += OnDead;
    }

    private void OnDead()
    {
        spawnCount--;
    }

    public override bool CanActive()
    {
        if(!base.CanActive())
        {
            return false;
        }
        return spawnCount <= maxSpawnCount;
    }
}
