/*
 * Writes "v" followed by the application version into this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VersionText : MonoBehaviour
{
	private void Awake()
	{
		var text = GetComponent<Text>();
		text.text = "v" + Application.version;
	}
}
