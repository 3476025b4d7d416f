/*
 * Storage settings asset whose extra path is the parent folder of Unity's persistent data path.
 */
using Pearl;
using UnityEngine;

namespace LORDEREL
{
    [CreateAssetMenu(fileName = "StorageSetting", menuName = "BramedexGameDeveloper/Storage", order = 1)]
    public class SpecificStorageScriptableObject : StorageScriptableObject
    {
        // se obtiene el path de BramedexPersistentPath
        public string BramedexPersistentPath
        {
            get
            {
                string path = Application.persistentDataPath;
                int lastIndex = path.LastIndexOf("/");

                // Cuts from the last slash, so /root/parent/app becomes /root/parent.
                string bramedexPath = path.Remove(lastIndex);

                return bramedexPath;
            }
        }
    }
}
