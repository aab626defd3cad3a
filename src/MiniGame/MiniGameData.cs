/*
 * A serializable record of a mini game's id and its isActived flag.
 */
using System;

namespace MiniGame
{
    [Serializable]
    public class MiniGameData
    {
        public string id;
        public bool isActived;
    }
}
