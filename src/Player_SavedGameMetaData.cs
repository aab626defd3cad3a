/*
 * Adapts a snapshot of ISave data to the Google Play Games saved-game metadata interface. The JSON
 * save is captured as bytes at construction, and the filename is the short date of the timestamp.
 */
using System;
using GooglePlayGames.BasicApi.SavedGame;

public class Player_SavedGameMetaData : ISavedGameMetadata
{
	public byte[] data { get; }
	public TimeSpan TotalTimePlayed { get; }
	public DateTime LastModifiedTimestamp { get; }

	public Player_SavedGameMetaData(ISave data, DateTime lastModifiedTimestamp, TimeSpan totalTimePlayed)
	{
		this.data = data.ToSaveData().ToString().ToByteArray();
		this.LastModifiedTimestamp = lastModifiedTimestamp;
		this.TotalTimePlayed = totalTimePlayed;
	}
	public bool IsOpen => false;
	public string Filename => LastModifiedTimestamp.ToShortDateString();

	public string Description => null;

	public string CoverImageURL => null;
}
