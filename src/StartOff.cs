/*
 * Hides its GameObject in Awake, so an object placed active is hidden on load; since Awake runs
 * only once, it stays visible once activated again later.
 */
using UnityEngine;

public class StartOff : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(false);
    }
}
