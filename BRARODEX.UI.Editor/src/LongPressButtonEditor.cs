/*
 * Inspector for LongPressButton and its subclasses that reuses the standard Button inspector, adds
 * a blank gap below it, then syncs the serialized object.
 */
using UnityEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRARODEX.UI.Editor
{
[CanEditMultipleObjects]
[CustomEditor(typeof(LongPressButton), true)]
public class LongPressButtonEditor : UnityEditor.UI.ButtonEditor
{
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnInspectorGUI()
    {
        base.OnInspectorGUI();
        EditorGUILayout.Space();
        this.serializedObject.UpdateIfRequiredOrScript();
        // Writes any pending property edits back to the selected buttons; nothing is edited
        // between the update and this call.
        this.serializedObject.ApplyModifiedProperties();
    }
}

}
