using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

/// <summary>
/// The player's save in Google Play Games saved games: one file written from Player's byte save and
/// read back into it. Every call needs a signed-in user; the service reports the status.
/// </summary>
public static class CloudFileManager
{
    const string FILE_NAME = "player";

    static ISavedGameClient client => PlayGamesPlatform.Instance.SavedGame;

    public static void Auth(Action<bool> OnResult) => Social.localUser.Authenticate(OnResult);

    public static int GetLevel() => AdvStaticComponent<Player>.instance.level;

    static void Open(Action<SavedGameRequestStatus, ISavedGameMetadata> OnOpened)
        => client.OpenWithAutomaticConflictResolution(FILE_NAME, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, OnOpened);

    /// <summary>
    /// The saved bytes; an empty array when nothing was saved yet, null when the request failed.
    /// </summary>
    static void Read(Action<SavedGameRequestStatus, byte[]> OnRead)
        => Open((status, meta) =>
        {
            if (status != SavedGameRequestStatus.Success) OnRead(status, null);
            else client.ReadBinaryData(meta, OnRead);
        });

    public static void ExistFile(Action<bool> OnResult)
        => Read((status, data) => OnResult(status == SavedGameRequestStatus.Success && data.Length > 0));

    /// <summary>
    /// The level written in the saved file, 0 when there is none.
    /// </summary>
    public static void GetSavedLevel(Action<int> OnResult)
        => Read((status, data) => OnResult(status == SavedGameRequestStatus.Success && data.Length > 0 ? Player.GetSavedLevel(data) : 0));

    public static void SaveGame(Action<SavedGameRequestStatus> OnResult)
    {
        var saved = AdvStaticComponent<Player>.instance.GetSavedGameMetaData();
        Open((status, meta) =>
        {
            if (status != SavedGameRequestStatus.Success)
            {
                OnResult(status);
                return;
            }
            var update = new SavedGameMetadataUpdate.Builder()
                .WithUpdatedDescription("Level " + GetLevel())
                .WithUpdatedPlayedTime(saved.TotalTimePlayed)
                .Build();
            client.CommitUpdate(meta, update, saved.data, (result, _) => OnResult(result));
        });
    }

    /// <summary>
    /// Replaces the player's data with the saved file and writes it to the local save too.
    /// </summary>
    public static void LoadGame(Action<SavedGameRequestStatus> OnResult)
        => Read((status, data) =>
        {
            if (status == SavedGameRequestStatus.Success && data.Length == 0) status = SavedGameRequestStatus.BadInputError;
            if (status == SavedGameRequestStatus.Success)
            {
                AdvStaticComponent<Player>.instance.FromByteSaveData(data);
                Player.Save();
            }
            OnResult(status);
        });
}
