/*
 * Shows a message-less dialog whose accept action quits the application.
 */
using UnityEngine;

public class QuitPopup : FloatingDialog
{
    static System.Action quit;

    public void Float()
    {
        Float(string.Empty, quit ?? (quit = Application.Quit), null);
    }
}
