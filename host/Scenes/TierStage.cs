// The "Tier Stage" scene: the stage manager (opened directly it plays its debug option on the map skin below) and the analytics logger kept across scenes.
using UnityEngine;

public static partial class Scenes
{
    static partial void TierStage()
    {
        SetSerialized(Root("TierStageManager", typeof(Field.TierStageManager)).GetComponent<Field.TierStageManager>(),
            "debugMapSkin", Resources.Load<Field.Skin>("Field/Skin/map_rift"));
        Root("AnalyticsLogger", typeof(AnalyticsLogger));
    }
}
