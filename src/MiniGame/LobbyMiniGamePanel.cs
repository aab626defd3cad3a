/*
 * Lobby panel for choosing and starting a mini game and for showing the player's tickets.
 * Initialize builds one thumbnail per entry in player.miniGameInfos and one toggle per possible
 * ticket, then subscribes to ticket changes. The thumbnails call back into SelectGame, which fills
 * in the info texts and image and stores the index of the choice in PlayerPrefs for the next
 * session. StartSelectedGame launches only an unlocked game, and Update keeps the ticket refill
 * countdown on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MiniGame
{
    public class LobbyMiniGamePanel : AdvStaticComponent<LobbyMiniGamePanel>
    {
        [FolderPath(ParentFolder = "Assets/Resources")]
        [SerializeField] private string exampleImagePath;

        #region Information ui
        [Header("GameInfo")]
        [SerializeField] private FloatingUI panel;
        [SerializeField] private Transform thumbNailHolder;
        [SerializeField] private MiniGameThumbnail thumbNailPrefab;
        [SerializeField] private Text gameNameText;
        [SerializeField] private Text gameContentText;
        [SerializeField] private TransText scoreText;
        [SerializeField] private GameObject lockPanel;
        [SerializeField] private Image exampleImage;
        #endregion // Information

        #region Ticket UI 
        [Header("Ticket")]
        [SerializeField] private Button startButton;
        [SerializeField] private Text ticketWaitingTimeText;
        [SerializeField] private Transform ticketHolder;
        [SerializeField] private Toggle ticketPrefab;
        private List<Toggle> tickets;
        #endregion // Ticket

        public static void Float()
        {
            instance._Float();
        }

        public void _Float()
        {
            this.panel.Float();
       }

        public void Close()
        {
            this.panel.Close();
        }

        private Player_MiniGame player;
        private MiniGameInfo info;
        
        protected override void Initialize()
        {
            base.Initialize();
            
            this.player = Player_MiniGame.instance;
            // The lambda reads info at each refresh, so the score follows whichever game is
            // selected when the text refreshes.
            this.scoreText.AddParam("value", () => info.highScore);
            
            // Restores the last choice; the stored index must still be within miniGameInfos, or
            // the lookup throws.
            var index = PlayerPrefs.GetInt("LobbyMiniGamePanel.SelectedGame", 0);
            var firstGameInfo = player.miniGameInfos[index]; 
            thumbNailPrefab.gameObject.SetActive(false);
            foreach (var miniGameInfo in player.miniGameInfos)
            {
                var thumbnail = Instantiate(thumbNailPrefab);
                thumbnail.transform.SetParent(thumbNailHolder, false);
                thumbnail.gameObject.SetActive(true);
                // The matching thumbnail selects itself during its Initialize, and that selection
                // calls SelectGame on its panel.
                thumbnail.Initialize(miniGameInfo, miniGameInfo == firstGameInfo);
            }

			// GenerateTicketGuageToggle
            this.tickets = new List<Toggle>();
            this.ticketPrefab.gameObject.SetActive(false);
            for(int i = 0; i < player.maxTicket; i++)
            {
                var ticket = Instantiate(this.ticketPrefab);
                ticket.transform.SetParent(this.ticketHolder, false);
                ticket.gameObject.SetActive(true);
                this.tickets.Add(ticket);
            }

            // Trace for three tickets t0, t1, t2: the list is reversed to t2, t1, t0 and each is
            // moved to first sibling, giving t0, t1, t2 ahead of any other children. The second
            // Reverse restores the list order, so each index matches its position on screen.
            this.tickets.Reverse();
            foreach(var ticket in tickets)
            {
                ticket.transform.SetAsFirstSibling();
            }
            this.tickets.Reverse();

            this.player.UpdateTicketCount();
            this.player.ticket.AddUpdateEvent(SetTicketValue);

           
        }

        public void SelectGame(MiniGameInfo info)
        {
            this.info = info;
            this.gameNameText.text = info.name;
            this.gameContentText.text = info.content;
            this.scoreText.ForceUpdate();
            this.lockPanel.gameObject.SetActive(!info.isActived);
            this.exampleImage.sprite = SpriteStorage.LoadSprite(exampleImagePath + $"/example_{info.id}");

            PlayerPrefs.SetInt("LobbyMiniGamePanel.SelectedGame", player.miniGameInfos.IndexOf(info));
        }

        public void StartSelectedGame()
        {
            // Locked games are ignored even if the button is pressed.
            if(false == info.isActived)
            {
                return;
            }
            MiniGameField.Play(info.id);
        }

        private void OnDestroy()
        {
            // Unsubscribes so that ticket changes no longer call into this destroyed panel.
            this.player.ticket.RemoveUpdateEvent(SetTicketValue);
        }

        private void SetTicketValue(int ticket)
        {
            this.startButton.interactable = (0 < ticket);
            for(int i = 0; i < tickets.Count; i++)
            {
                // Example: ticket 2 with five toggles turns on indices 0 and 1 and turns off 2 to
                // 4.
                this.tickets[i].isOn = i < ticket;
            }
        }

        void Update()
        {
            // Shows nothing while tickets are full; otherwise shows the waiting time in
            // parentheses.
            ticketWaitingTimeText.text = player.hasMaxTicket ? string.Empty : $"({player.ticketWaitingTime})";
        }
    }
}
