/*
 * Shows the mini-game ticket count in a gauge bar, updated through the ticket's OnUpdate event,
 * and shows the waiting time in parentheses every frame; OnDestroy removes the subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketCountUI : MonoBehaviour
{
    [SerializeField]
    private Text timeText;

    [SerializeField]
    private ToggleGuageBar progressBar;
    private Player_MiniGame player;
    private void Awake()
    {
        player = Player.instance.miniGame;
        progressBar.Initialize(player.maxTicket, player.ticket);
        player.ticket.OnUpdate += progressBar.SetValue;
    }

    private void Update()
    {
        timeText.text = string.Format("({0})", player.ticketWaitingTime);
    }

    private void OnDestroy()
    {
        player.ticket.OnUpdate -= progressBar.SetValue;
    }
}
