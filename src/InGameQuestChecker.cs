/*
 * Shows a quest's status in a UI text every frame. The stateChecker delegate picks between a
 * translated fail text, the live progress string from strGetter, and a translated success text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InGameQuestChecker : StaticPrefab<InGameQuestChecker>
{
	[SerializeField]
	Text text;

	bool isClear = false;

	Func<string> strGetter;
	Func<int> stateChecker;

	/// <summary>
	/// State : -1=fail, 0=In Progress, 1=success
	/// </summary>
	public void Initialize(Func<int> stateChecker, Func<string> strGetter)
	{
		this.stateChecker = stateChecker;
		this.strGetter = strGetter;
	}

	/// <summary>
	/// Initialize must run before the first Update, because both delegates are called without a
	/// null check.
	/// </summary>
	void Update()
	{
		var state = stateChecker();
		if( state == -1 )
		{
			text.text = Translator.GetText( "quest_fail" );

		}
		else if (state == 0)
		{
			text.text = strGetter();
		}
		else if (state == 1)
		{
			text.text = Translator.GetText( "quest_success" );
		}
		else
		{
			throw new Exception( "State : " + state );
		}
	}
}
