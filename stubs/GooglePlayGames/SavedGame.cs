// Stand-in for the Play Games plug-in's saved games: each game is a file in a folder under
// Application.persistentDataPath. Callbacks are answered at once.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SelectUIStatus { SavedGameSelected, UserClosedUI, InternalError, TimeoutError, AuthenticationError, BadInputError }
	public enum SavedGameRequestStatus { Success, TimeoutError, InternalError, AuthenticationError, BadInputError }
	public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

	public interface ISavedGameMetadata
	{
		string Filename { get; }
		string CoverImageURL { get; }
	}

	public interface ISavedGameClient
	{
		void ShowSelectSavedGameUI (string title, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
		void OpenWithAutomaticConflictResolution (string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void CommitUpdate (ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData (ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void Delete (ISavedGameMetadata metadata);
	}

	public struct SavedGameMetadataUpdate
	{
		public TimeSpan playedTime;
		public string description;

		public class Builder
		{
			private SavedGameMetadataUpdate update;
			public Builder WithUpdatedPlayedTime (TimeSpan playedTime) { update.playedTime = playedTime; return this; }
			public Builder WithUpdatedDescription (string description) { update.description = description; return this; }
			public Builder WithUpdatedPngCoverImage (byte[] newPngCoverImage) => this;
			public SavedGameMetadataUpdate Build () => update;
		}
	}

	internal class SavedGameClient : ISavedGameClient
	{
		private class Metadata : ISavedGameMetadata
		{
			public string Filename { get; set; }
			public string CoverImageURL => string.Empty;
		}

		private static string folder => Path.Combine (Application.persistentDataPath, "SavedGames");
		private static string PathOf (ISavedGameMetadata game) => Path.Combine (folder, game.Filename);

		// Answers with the newest stored game, or a status that is not a selection when there is none.
		public void ShowSelectSavedGameUI (string title, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			FileInfo newest = Directory.Exists (folder) ? new DirectoryInfo (folder).GetFiles ().OrderByDescending (f => f.LastWriteTimeUtc).FirstOrDefault () : null;
			if (newest == null) callback (SelectUIStatus.UserClosedUI, null);
			else callback (SelectUIStatus.SavedGameSelected, new Metadata { Filename = newest.Name });
		}

		public void OpenWithAutomaticConflictResolution (string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			bool valid = !string.IsNullOrEmpty (filename) && filename.IndexOfAny (Path.GetInvalidFileNameChars ()) < 0;
			callback (valid ? SavedGameRequestStatus.Success : SavedGameRequestStatus.BadInputError, valid ? new Metadata { Filename = filename } : null);
		}

		public void CommitUpdate (ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			Directory.CreateDirectory (folder);
			File.WriteAllBytes (PathOf (metadata), updatedBinaryData);
			callback (SavedGameRequestStatus.Success, metadata);
		}

		// A game opened and never committed reads as empty.
		public void ReadBinaryData (ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			completedCallback (SavedGameRequestStatus.Success, File.Exists (PathOf (metadata)) ? File.ReadAllBytes (PathOf (metadata)) : new byte[0]);
		}

		public void Delete (ISavedGameMetadata metadata) => File.Delete (PathOf (metadata));
	}
}
