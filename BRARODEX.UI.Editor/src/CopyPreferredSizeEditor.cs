/*
 * Inspector for CopyPreferredSize components that draws the default fields, then marks every
 * selected object dirty and repaints it on each GUI pass.
 */
using UnityEngine;
using UnityEditor;

namespace BRARODEX.UI.Editor
{
[CustomEditor(typeof(CopyPreferredSize))]
[CanEditMultipleObjects]
public class CopyPreferredSizeEditor : UnityEditor.Editor
{
    protected void OnEnable()
    {
    }

    public override void OnInspectorGUI()
    {
        this.DrawDefaultInspector();
        foreach (var s in this.targets)
        {
            // Because this runs on every draw, Unity treats each selected object as changed even
            // when no field was edited.
            EditorUtility.SetDirty(s);
        }
        this.Repaint();
    }
}

}
