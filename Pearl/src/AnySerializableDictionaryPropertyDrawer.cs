/*
 * Lets the Unity inspector draw Game.ShopDictionary fields using the inherited CustomInspector
 * dictionary drawer; adds no behavior of its own.
 */
namespace Pearl
{
    using UnityEditor;
    
    [CustomPropertyDrawer(typeof(Game.ShopDictionary))]
    public class AnySerializableDictionaryPropertyDrawer : CustomInspector.SerializableDictionaryPropertyDrawer { }

    /// <summary>
    /// Has no CustomPropertyDrawer attribute, so nothing here binds it to a field type.
    /// </summary>
    public class AnySerializableDictionaryStoragePropertyDrawer : CustomInspector.SerializableDictionaryStoragePropertyDrawer { }
}
