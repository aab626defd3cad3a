/*
 * On makes the button non-interactable; Off makes it interactable again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavUIElement : MonoBehaviour
{
    [SerializeField] UnityEngine.UI.Button button;

    public void On()
    {
        this.button.interactable = false;
    } 

    public void Off()
    {
        this.button.interactable = true;
    }
}
