using Com.LuisPedroFonseca.ProCamera2D;
using Field;
using UnityEngine;
using Xunit;

/// <summary>The champions' fighting in the tier stage: skills, buffs and knock-back.</summary>
public class ChampionTests : GameTest
{
    static Champion Start(string championId)
    {
        TierStageManager.StartTierStage(new Stage.GenerateOption { tier = Tier.Bronze, championId = championId, championSkin = "normal" });
        Run("wait 1");
        return StageManager.champion;
    }

    /// <summary>A B that cannot start (its gauge is empty) leaves Irelia's Ionia backgrounds off.</summary>
    [Fact]
    public void IreliaBOnCooldownChangesNothing()
    {
        var irelia = Start("il");
        Assert.False(irelia.skill_B.CanActive());
        Assert.False(irelia.SkillB());
        Run("wait 2");
        Assert.False(AdvScrollingBackground.Load("Field.Background.Ionia").gameObject.activeSelf);
        Assert.False(AdvScrollingBackground.Load("Field.Background.Ionia Rocks").gameObject.activeSelf);
    }

    /// <summary>Jinx's ultimate follows its rocket with a tight camera; once the rocket is gone the camera has its own smoothness again.</summary>
    [Fact]
    public void JinxUltimateGivesTheCameraBackItsSmoothness()
    {
        var jinx = Start("jx");
        float smoothness = ProCamera2D.Instance.HorizontalFollowSmoothness;
        jinx.skill_U.ResetCooltime();
        Assert.True(jinx.SkillU());
        Assert.NotEqual(smoothness, ProCamera2D.Instance.HorizontalFollowSmoothness);
        Run("wait 8");
        Assert.Same(jinx.transform, ProCamera2D.Instance.CameraTargets[0].TargetTransform);
        Assert.Equal(smoothness, ProCamera2D.Instance.HorizontalFollowSmoothness);
    }

    /// <summary>A knock-back pushes a standing champion sideways, as the jungle bosses' blows do.</summary>
    [Fact]
    public void KnockBackPushesTheChampionSideways()
    {
        var irelia = Start("il");
        float x = irelia.transform.position.x;
        irelia.KnockBack(new Vector2(200, 100));
        Run("wait 1");
        Assert.True(irelia.transform.position.x > x + 0.5f);
    }
}
