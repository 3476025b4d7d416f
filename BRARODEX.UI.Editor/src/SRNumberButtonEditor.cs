/*
 * Inspector for SRNumberButton that reuses the standard Button inspector, adds a blank gap, then
 * syncs the serialized object; subclasses do not get this editor.
 */
using UnityEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BRARODEX.UI.Editor
{
[CanEditMultipleObjects]
[CustomEditor(typeof(SRNumberButton))]
public class SRNumberButtonEditor : UnityEditor.UI.ButtonEditor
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
