// Stand-in for the Google Play Games plugin's saved games (PlayGamesPlatform.SavedGame,
// GooglePlayGames.BasicApi.SavedGame): the cloud slots are kept in memory by the platform, for
// the signed-in local player. An unknown slot opens empty; signed out, every request fails.
// Answers come on a later frame, as the service's do.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success,
		AuthenticationError
	}

	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime
	}

	public interface ISavedGameMetadata
	{
		string Filename { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		public class Builder
		{
			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate();
			}
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}
}

namespace GooglePlayGames
{
	public partial class PlayGamesPlatform
	{
		readonly Dictionary<string, byte[]> slots = new Dictionary<string, byte[]>();
		SavedGameClient savedGames;

		public ISavedGameClient SavedGame
		{
			get { if (savedGames == null) savedGames = new SavedGameClient(this); return savedGames; }
		}

		class SavedGameClient : ISavedGameClient
		{
			readonly PlayGamesPlatform platform;

			public SavedGameClient(PlayGamesPlatform platform)
			{
				this.platform = platform;
			}

			SavedGameRequestStatus Status
			{
				get { return platform.localUser.authenticated ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError; }
			}

			/// <summary>
			/// The source and resolutionStrategy arguments are ignored here, since the slots live
			/// in memory with no cache, network or conflicting versions, whereas the plugin reads
			/// as the source says and settles conflicts by the strategy.
			/// </summary>
			public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
				Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
			{
				SavedGameRequestStatus status = Status;
				Later(() => callback(status, status == SavedGameRequestStatus.Success ? new Metadata(filename) : null));
			}

			public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
			{
				SavedGameRequestStatus status = Status;
				byte[] data = new byte[0];
				if (status == SavedGameRequestStatus.Success && platform.slots.ContainsKey(metadata.Filename))
					data = (byte[])platform.slots[metadata.Filename].Clone();
				Later(() => callback(status, data));
			}

			/// <summary>
			/// This stub ignores updateForMetadata and hands back the metadata it was given,
			/// whereas the plugin applies the update to the saved game's metadata.
			/// </summary>
			public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
				Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
			{
				SavedGameRequestStatus status = Status;
				if (status == SavedGameRequestStatus.Success)
					platform.slots[metadata.Filename] = (byte[])updatedBinaryData.Clone();
				Later(() => callback(status, metadata));
			}
		}

		class Metadata : ISavedGameMetadata
		{
			public Metadata(string filename)
			{
				Filename = filename;
			}

			public string Filename { get; private set; }
		}
	}
}
