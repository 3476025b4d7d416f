/*
 * Inspector for StyleComponent that draws its default fields and adds a Refresh now button. The
 * button appears only when all selected components share one refresh mode. In AsNeeded mode it is
 * shown greyed out; in any other mode, clicking it refreshes each selected component and marks it
 * dirty so the change is saved.
 */
using System.Linq;
using UnityEngine;
using UnityEditor;

namespace BRARODEX.UI.Editor
{
[CustomEditor(typeof(StyleComponent))]
[CanEditMultipleObjects]
public class StyleComponentEditor : UnityEditor.Editor
{
    protected void OnEnable()
    {
    }

    public override void OnInspectorGUI()
    {
        this.DrawDefaultInspector();

        var targetRefreshMode = this.targets.Select(c => ((StyleComponent)c).RefreshMode).Distinct().ToList();
        // When the selection mixes refresh modes, the list holds more than one value and no button
        // is drawn.
        if (targetRefreshMode.Count == 1)
        {
            var refreshMode = targetRefreshMode.First();
            if (refreshMode == StyleComponent.RefreshModes.AsNeeded)
            {
                // A disabled GUI still draws the button but ignores clicks; GUI.enabled is
                // restored so later inspector controls stay usable.
                GUI.enabled = false;
                GUILayout.Button("Refresh now");
                GUI.enabled = true;
            }
            else
            {
                if (GUILayout.Button("Refresh now"))
                {
                    foreach (StyleComponent s in this.targets)
                    {
                        s.Refresh();
                        EditorUtility.SetDirty(s);
                    }
                }
            }
        }
    }
}

}
