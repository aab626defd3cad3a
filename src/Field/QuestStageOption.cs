using System;

namespace Field
{
    /// <summary>
    /// A quest stage: the stage prefab id, the revives allowed and the map skin.
    /// </summary>
    [Serializable]
    public class QuestStageOption
    {
        public string stageId;
        public int resCount;
        public Skin mapSkin;
    }
}
