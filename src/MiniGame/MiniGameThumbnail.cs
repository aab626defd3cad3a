/*
 * Thumbnail button for one mini game. Initialize picks the on or off icon and makes the toggle
 * usable only for activated games. Selecting a thumbnail forwards its game to the lobby panel's
 * SelectGame.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame
{
    public class MiniGameThumbnail : MonoBehaviour
    {
        [FolderPath(ParentFolder = "Assets/Resources")]
        [SerializeField] private string thumbnailPath;
        [SerializeField] LobbyMiniGamePanel gamePanel;
        [SerializeField] private Toggle toggle;

        private MiniGameInfo info;

        public void Initialize(MiniGameInfo info, bool isSelected)
        {
            this.info = info;
            this.GetComponent<Image>().sprite = SpriteStorage.LoadSprite($"{thumbnailPath}/ui_icon_minigame_{info.id}_" + (info.isActived ? "on" : "off") );
            this.toggle.interactable = info.isActived;
            this.Select(isSelected);
        }

        public void Select(bool flag)
        {
            // Select(false) leaves the toggle as it is; only a true flag turns the toggle on and
            // notifies the panel.
            if (false == flag)
            {
                return;
            }

            this.toggle.isOn = flag;
            this.gamePanel.SelectGame(info);
        }
    }
}
