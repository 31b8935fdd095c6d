using Microsoft.Xna.Framework;
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;

namespace Lodestar1000
{
	/// <summary>
	/// Saves and loads the top-five score table. It uses the same storage container as the settings
	/// file.
	/// </summary>
	public class GameScore
	{
		/// <summary>
		/// Custom data we want saved as an XML file
		/// </summary>
		[Serializable]
		public struct HighScoreData
		{
			public string[] PlayerName;
			public int[] Score;
			public int Count;

			/// <summary>
			/// Both arrays get count slots. Entries start null and 0 until filled.
			/// </summary>
			public HighScoreData(int count)
			{
				PlayerName = new string[count];
				Score = new int[count];
				Count = count;
			}
		} // End HighScoreData

		public GameScore()
		{
		} // End Game Score

		/// <summary>
		/// Writes the supplied object into an XML file
		/// </summary>
		public static void SaveHighScores(ref bool IOOperationException, ref HighScoreData data, String filename, StorageDevice device)
		{
			// The InvalidOperationException handler must stay ahead of the general Exception
			// handler, because C# does not allow a more specific catch after a general one.
			try
			{
				//Open up the container we want to store isolated storage in
				// This string must match the same value created in
				// LoadHighScores.
				// NAME MUST MATCH WITH LOADHIGHSCORES!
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
					// Create a serializer that can save our custom HighScoreData object
					XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
					// The data is written straight into the container's folder. It is only
					// committed when the container is disposed in the finally block.
					serializer.Serialize(file, data);
				}
				finally
				{
					file.Close();

					// Dispose of the container because StorageContainers cache their
					// writes. This is for pergformance.
					container.Dispose();
				}
			}
			catch (InvalidOperationException)
			{
				// Only the flag is set here, so the caller's scores stay in memory.
				IOOperationException = true;
			}
			catch (Exception)
			{
				//Do something did not get saved
				IOOperationException = true;
			}
		}

		/// <summary>
		/// Read a high scores XML file and return it as a HighScoreData object.
		/// </summary>
		public static HighScoreData LoadHighScores(ref bool IOOperationException, ref HighScoreData data, String filename, StorageDevice device)
		{
			try
			{
				//Open up the container we want to store isolated storage in
				// This string must match the same value created in 
				// SaveHighScores.
				string containerName = "Lodestar 1000";

				//Open up the container we want to load our setting data from
				// OpenContainer will create one if it doesn't already exist
				StorageContainer container = device.OpenContainer(containerName);

				// Now tehat we've opened the container we can get an absolute
				// path to our file by combining the container path and filename
				string filePath = Path.Combine(container.Path, filename);

				// Open the file - if the file doesn't exist we will create a "default"
				// XML file
				{
					// On first run a five-entry default table is written. The read below then
					// always has a file to deserialize.
					if (!File.Exists(filePath))
					{
						//Create a new object with default settings
						data = new HighScoreData(5);

						data.PlayerName[0] = "John";
						data.Score[0] = 0;

						data.PlayerName[1] = "Survivalist";
						data.Score[1] = 0;

						data.PlayerName[2] = "RootFest";
						data.Score[2] = 0;

						data.PlayerName[3] = "BadRadish";
						data.Score[3] = 0;

						data.PlayerName[4] = "SecretLettuce";
						data.Score[4] = 0;

						//Write the data to the file
						FileStream file = File.Create(filePath);
						try
						{
							XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
							serializer.Serialize(file, data);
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
					// Read the data from the file
					XmlSerializer serializer2 = new XmlSerializer(typeof(HighScoreData));
					// The Count field and the array lengths come from the file as stored. They are
					// not checked against 5.
					data = (HighScoreData)serializer2.Deserialize(fileIn);
				}
				finally
				{
					fileIn.Close();

					// dispose of thet container because StorageContainers cache their
					// writes.  This is for performance
					container.Dispose();
				}
			}
			catch (InvalidOperationException)
			{
				// A failed load gives the caller an empty five-slot table, so indexing 0 to 4
				// stays in range.
				IOOperationException = true;
				data = new HighScoreData(5);
			}
			catch (Exception)
			{
				IOOperationException = true;
			}
			// If some other exception occurs, the flag is set and data is returned as it stood
			// before the failure. That is either the caller's value or the defaults set above.
			return data;
		}

	} // End Class

} // End Namespace
