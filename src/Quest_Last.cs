/*
 * A quest with a target of 1 that adds no event handlers or condition parameters.
 */
using UnityEngine;

public class Quest_Last : Quest
{
    public Quest_Last(QuestTable.QuestData data) : base(data, 1)
    {
        
    }
}
