/*
 * Floats an update panel once for each version value: the first callback given to Float stores 1
 * under "read_update_" plus version, and later loads close the panel instead.
 */
using UnityEngine;

public class UpdateRecord : MonoBehaviour
{
    [SerializeField] string version;
    [SerializeField] private FloatingDialog panel;

    string id => "read_update_" + version;

    private void Awake()
    {
        var read = PlayerPrefs.GetInt(id, 0) == 1;
        if (!read)
        {
            panel.Float(() =>
            {
                PlayerPrefs.SetInt(id, 1);
            }, () =>
            {
                gameObject.SetActive(false);
            });
        }
        else
        {
            panel.Close();
        }
    }
}
