/*
 * Tracks one run of a quest: its display texts, a progress count current out of max, and a
 * Progressing, Success or Fail state, with both count and state wrapped in Updatable so listeners
 * see changes.
 */
using UnityEngine;

public class QuestChecker
{
    public enum State { Progressing, Success, Fail }
    public readonly string title;
    public readonly string content;
    public readonly string condition;
    public Updatable<int> current;
    public readonly int max;
    public Updatable<State> state;

	public QuestChecker(string title, string content, string condition, int current, int max)
    {
        this.title = title;
        this.content = content;
        this.current = new Updatable<int>(current);
        this.condition = condition;
        this.max = max;
        state = new Updatable<State>(State.Progressing);
    }

    public void AddProgress()
    {
        // Caps progress at max, and further calls leave it unchanged.
        if (current == max)
            return;
        current.v++;
    }
}
