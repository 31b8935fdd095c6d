using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;

namespace Lodestar1000
{
	/// <summary>
	/// Saves and loads player settings in the same "Lodestar 1000" container used by GameScore.
	/// </summary>
	public class GameData
	{
		/// <summary>
		/// Custom data we want saved as an XML file
		/// </summary>
		[Serializable]
		public struct GameUserData
		{
			public string PlayerName;
			public bool IsFreeModeLocked;
			public float SoundVolumeSetting;
			public float MusicVolumeSetting;

			/// <summary>
			/// Volumes start at initSetting; callers here pass 1.0. Free mode starts locked.
			/// </summary>
			public GameUserData(float initSetting)
			{
				PlayerName = "BadRadish";
				IsFreeModeLocked = true;
				SoundVolumeSetting = initSetting;
				MusicVolumeSetting = initSetting;
			} // End GameUserData

		} // End GameUserData

		public GameData()
		{
		} // End Game Data

		/// <summary>
		/// Writes the supplied object into and XML file
		/// </summary>
		public static void SaveGameUserData(ref bool IOOperationException, ref GameUserData userData, String filename, StorageDevice device)
		{
			try
			{
				//Open up the container we want to store isolated storage in
				// This string must match the same value created in
				// LoadGameSettings.
				String containerName = "Lodestar 1000";

				// Open up the container we want to load our setting data from
				// OpenContainer will create one if it doesn't already exist
				StorageContainer container = device.OpenContainer(containerName);

				// Now that we've opened the container we can get an absolute
				// path to our file by combining the container path and filename
				string filePath = Path.Combine(container.Path, filename);

				// Open the file - if the file that is requested doesn't exist
				// then this call will create it automatically, and an older, longer
				// copy is cut off so no stale tail is left after the new data
				FileStream file = File.Open(filePath, FileMode.Create);
				try
				{
					// Create a serializer that can save our custom Game object
					XmlSerializer serializer = new XmlSerializer(typeof(GameUserData));
					// Settings reach storage only when the container is disposed in the finally
					// block below.
					serializer.Serialize(file, userData);
				}
				finally
				{
					file.Close();

					// Dispose of the container because StorageContainers cache
					// their writes. This is for performance
					container.Dispose();
				}
			}
			catch (InvalidOperationException)
			{
				// Any failure is reported to the caller, and userData is left unchanged.
				IOOperationException = true;
			}
			catch (Exception)
			{
				IOOperationException = true;
			}
		}

		/// <summary>
		/// Read a settings XML file and return it as a GameUserData object
		/// </summary>
		public static GameUserData LoadGameUserData(ref bool IOOperationException, ref GameUserData userData, String filename, StorageDevice device)
		{
			try
			{
				// Open up the container we want to store isolated storage in
				String containerName = "Lodestar 1000";

				// Open up the container we want to load our setting data from
				// OpenContainer will create one if it doesn't already exist
				StorageContainer container = device.OpenContainer(containerName);

				// Now that we've opened the container we can get an absolute
				// path to our file by combining the container path and filename
				string filePath = Path.Combine(container.Path, filename);


				// Open up a file - if the file that is requested doesn't exist
				// this call will create it automatically
				{
					// On first run, defaults are written with full volume and locked free mode, so
					// the read below always finds a file.
					if (!File.Exists(filePath))
					{
						// Create a new object with default settings
						userData = new GameUserData(1.0f);
						userData.PlayerName = "John";

						// Write that data to the file
						FileStream file = File.Create(filePath);
						try
						{
							XmlSerializer serializer = new XmlSerializer(typeof(GameUserData));
							serializer.Serialize(file, userData);
						}
						finally
						{
							file.Close();
						}

					}
				}

				// Open the file ...
				FileStream fileIn = File.Open(filePath, FileMode.Open, FileAccess.Read);
				try
				{
					// Now read from that data from the file
					XmlSerializer serializer2 = new XmlSerializer(typeof(GameUserData));
					userData = (GameUserData)serializer2.Deserialize(fileIn);
				}
				finally
				{
					fileIn.Close();

					// dispose of the container because StorageContainers cache
					// their writes.  This is for performance
					container.Dispose();
				}
			}
			catch (InvalidOperationException)
			{
				// Any load failure sets the flag and returns defaults. The caller always gets
				// usable settings.
				IOOperationException = true;
				userData = new GameUserData(1.0f);
				userData.PlayerName = "Radish";

			}
			catch (Exception)
			{
				IOOperationException = true;
				userData = new GameUserData(1.0f);
				userData.PlayerName = "Radish";
			}
			return userData;
		}

	} // End Class

} // End Namespace
