/*
 * Inspector for a single StyleSheet that draws its default fields and a Recalculate button.
 * Clicking the button records an undo step, clears the sheet, recalculates it and marks it dirty.
 */
using UnityEngine;
using UnityEditor;

namespace BRARODEX.UI.Editor
{
[CustomEditor(typeof(StyleSheet))]
public class StyleSheetEditor : UnityEditor.Editor
{
    public const float OverrideColumnWidth = 20;
    public const float ColourColumnWidth = 40;

    public override void OnInspectorGUI()
    {
        this.DrawDefaultInspector();
        // This discards the change flag raised by the default fields drawn above.
        GUI.changed = false;

        var sheet = this.target as StyleSheet;

        if (GUILayout.Button("Recalculate"))
        {
            // Recording the sheet before Clear lets the clear and the recalculation be undone as
            // one step.
            Undo.RecordObject(sheet, "Clear StyleSheet");
            sheet.Clear();
            var serializedObject = new SerializedObject(sheet);
            serializedObject.Update();
            serializedObject.ApplyModifiedProperties();
            sheet.Recalculate();
            EditorUtility.SetDirty(sheet);
        }
    }
}

}
