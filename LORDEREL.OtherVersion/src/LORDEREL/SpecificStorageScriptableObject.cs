/*
 * Storage settings asset that can be created from the editor's Create menu and adds a JSON file
 * path.
 */
using Newtonsoft.Json.Linq;
using Pearl;
using UnityEngine;

namespace LORDEREL
{
	[CreateAssetMenu(fileName = "StorageSetting", menuName = "BramedexGameDeveloper/Storage", order = 1)]
	public class SpecificStorageScriptableObject : StorageScriptableObject
	{
		public string BramedexPersistentPath
		{
			get
			{
				// A FileName of save gives persistentDataPath/save.json.
				return Application.persistentDataPath + "/" + FileName + ".json";
			}
		}
	}
}
