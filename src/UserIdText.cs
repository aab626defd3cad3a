/*
 * Shows the player's id in a Text when the object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserIdText : MonoBehaviour
{
    [SerializeField] private Text text;
    
    private void Awake()
    {
        text.text = AdvStaticComponent<Player>.instance.id;
    }
}
