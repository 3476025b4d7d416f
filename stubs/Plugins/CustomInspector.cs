// Stand-in for the CustomInspector asset: the dictionary drawers (they draw nothing here), and
// Game.ShopDictionary, the dictionary type that Pearl's drawer is for.
using System;
using System.Collections.Generic;

namespace CustomInspector
{
    public class SerializableDictionaryPropertyDrawer : UnityEditor.PropertyDrawer { }

    public class SerializableDictionaryStoragePropertyDrawer : UnityEditor.PropertyDrawer { }
}

namespace Game
{
    [Serializable]
    public class ShopDictionary : Dictionary<string, int> { }
}
