/*
 * An empty component: its constructor, Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistancePanel : MonoBehaviour {

	public DistancePanel()
	{

	}

	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
