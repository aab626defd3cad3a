// Stand-in for Google Play Games saved games (GooglePlayGames.BasicApi.SavedGame): each save is a file in
// <persistentDataPath>/SavedGames with a small side file for its description and played time.
using System;
using System.IO;
using System.Text.RegularExpressions;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged, UseManual, UseLastKnownGood, UseMostRecentlySaved }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
        string Description { get; }
        string CoverImageURL { get; }
        TimeSpan TotalTimePlayed { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public bool IsDescriptionUpdated => UpdatedDescription != null;
        public string UpdatedDescription { get; private set; }
        public TimeSpan? UpdatedPlayedTime { get; private set; }

        public struct Builder
        {
            string description;
            TimeSpan? playedTime;
            public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { playedTime = newPlayedTime; return this; }
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate { UpdatedDescription = description, UpdatedPlayedTime = playedTime };
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    internal sealed class LocalSavedGameMetadata : ISavedGameMetadata
    {
        public bool IsOpen { get; internal set; }
        public string Filename { get; internal set; }
        public string Description { get; internal set; }
        /// <summary>
        /// Always null in this stub, whereas Play Games returns the address of a cover image when
        /// one has been set.
        /// </summary>
        public string CoverImageURL => null;
        public TimeSpan TotalTimePlayed { get; internal set; }
        public DateTime LastModifiedTimestamp { get; internal set; }
    }

    internal sealed class LocalSavedGameClient : ISavedGameClient
    {
        static readonly Regex validName = new Regex(@"^[a-zA-Z0-9\-._~]{1,100}$");

        static string Folder => Path.Combine(Application.persistentDataPath, "SavedGames");
        static string DataPath(string name) => Path.Combine(Folder, name + ".sav");
        static string MetaPath(string name) => Path.Combine(Folder, name + ".meta");

        static LocalSavedGameMetadata Read(string name, bool open)
        {
            var meta = new LocalSavedGameMetadata { Filename = name, IsOpen = open, Description = "" };
            if (File.Exists(MetaPath(name)))
            {
                var lines = File.ReadAllLines(MetaPath(name));
                meta.Description = lines.Length > 0 ? lines[0] : "";
                meta.TotalTimePlayed = TimeSpan.FromTicks(lines.Length > 1 ? long.Parse(lines[1]) : 0);
            }
            if (File.Exists(DataPath(name))) meta.LastModifiedTimestamp = File.GetLastWriteTime(DataPath(name));
            return meta;
        }

        static bool SignedIn => PlayGamesPlatform.Instance.IsAuthenticated();

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The data source and the conflict strategy are both ignored, because a single local
            // file per name never produces a conflict; Play Games uses them to choose between
            // cached and network data and to pick a winning version.
            if (!SignedIn) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (filename == null || !validName.IsMatch(filename)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            callback(SavedGameRequestStatus.Success, Read(filename, true));
        }

        // A save that was never written reads as no bytes.
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!SignedIn) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (metadata == null || !metadata.IsOpen) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
            var path = DataPath(metadata.Filename);
            completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        // Writes the bytes and the updated description and played time; the returned metadata is closed.
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!SignedIn) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (metadata == null || !metadata.IsOpen || updatedBinaryData == null) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            var name = metadata.Filename;
            var old = Read(name, false);
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(DataPath(name), updatedBinaryData);
            var description = updateForMetadata.IsDescriptionUpdated ? updateForMetadata.UpdatedDescription : old.Description;
            var played = updateForMetadata.UpdatedPlayedTime ?? old.TotalTimePlayed;
            File.WriteAllLines(MetaPath(name), new[] { description.Replace('\n', ' '), played.Ticks.ToString() });
            callback(SavedGameRequestStatus.Success, Read(name, false));
        }
    }
}
