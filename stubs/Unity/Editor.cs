// Stand-in for Unity's editor: inspectors, property drawers, GUILayout buttons, Undo and SetDirty. Nothing is drawn:
// InspectorWindow.Show runs an object's inspector, returns what it drew as text, and clicks the button the host names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEditor;

namespace UnityEngine
{
    public static class GUI
    {
        public static bool enabled = true;
        public static bool changed;
    }

    public static class GUILayout
    {
        internal static StringBuilder output = new StringBuilder();
        internal static string click;

        /// <summary>
        /// Unity returns true on the frame the user clicks the button. This stub returns true only
        /// for the text that InspectorWindow.Show was given, once per Show, and never while
        /// GUI.enabled is false.
        /// </summary>
        public static bool Button(string text)
        {
            InspectorWindow.Line(GUI.enabled ? $"[{text}]" : $"[{text}] (greyed)");
            if (!GUI.enabled || text != click) return false;
            click = null;
            InspectorWindow.Line($"clicked [{text}]");
            return true;
        }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) => this.text = text;
    }
}

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CustomEditor : Attribute
    {
        public readonly Type inspectedType;
        public readonly bool editorForChildClasses;
        public CustomEditor(Type inspectedType, bool editorForChildClasses = false) { this.inspectedType = inspectedType; this.editorForChildClasses = editorForChildClasses; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CanEditMultipleObjects : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CustomPropertyDrawer : Attribute
    {
        public readonly Type type;
        public CustomPropertyDrawer(Type type) => this.type = type;
    }

    public class Editor : UnityEngine.ScriptableObject
    {
        public UnityEngine.Object[] targets { get; internal set; }
        public UnityEngine.Object target => targets[0];
        public SerializedObject serializedObject { get; internal set; }

        public virtual void OnInspectorGUI() => DrawDefaultInspector();

        /// <summary>Lists the target's serialized fields; a field with a property drawer is drawn by it.</summary>
        public bool DrawDefaultInspector()
        {
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Editor).Assembly; t = t.BaseType)
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .Where(f => f.IsPublic && !f.IsNotSerialized || f.IsDefined(typeof(UnityEngine.SerializeField))))
            {
                UnityEngine.PropertyAttribute attribute = field.GetCustomAttributes<UnityEngine.PropertyAttribute>().FirstOrDefault(a => InspectorWindow.DrawerFor(a.GetType()) != null);
                Type drawerType = InspectorWindow.DrawerFor(attribute?.GetType() ?? field.FieldType);
                if (drawerType == null)
                {
                    InspectorWindow.Line($"{field.Name}: {field.GetValue(target)}");
                    continue;
                }
                var drawer = (PropertyDrawer)Activator.CreateInstance(drawerType);
                drawer.attribute = attribute;
                drawer.OnGUI(default, new SerializedProperty { serializedObject = serializedObject, name = field.Name }, new UnityEngine.GUIContent(field.Name));
            }
            // Unity returns true when the inspector changed a property, but this stub always
            // returns false.
            return false;
        }

        /// <summary>
        /// Unity queues a redraw of the inspector; this stub does nothing.
        /// </summary>
        public void Repaint() { }
    }

    public abstract class PropertyDrawer
    {
        public UnityEngine.PropertyAttribute attribute { get; internal set; }
        public virtual void OnGUI(UnityEngine.Rect position, SerializedProperty property, UnityEngine.GUIContent label) { }
    }

    public class SerializedObject
    {
        public SerializedObject(UnityEngine.Object obj) => targetObject = obj;
        public UnityEngine.Object targetObject { get; }
        public void Update() { }
        public bool UpdateIfRequiredOrScript() => false;
        /// <summary>
        /// Unity returns true when changes were applied, but this stub applies nothing and returns
        /// false.
        /// </summary>
        public bool ApplyModifiedProperties() => false;
    }

    public class SerializedProperty
    {
        public SerializedObject serializedObject { get; internal set; }
        public string name { get; internal set; }
    }

    public static class EditorUtility
    {
        /// <summary>
        /// Unity marks the object as changed so it gets saved; this stub only writes a line to the
        /// inspector output.
        /// </summary>
        public static void SetDirty(UnityEngine.Object target) => InspectorWindow.Line($"set dirty: {target.name}");
    }

    public static class EditorGUILayout
    {
        public static void Space() { }
    }

    public static class Undo
    {
        /// <summary>
        /// Unlike Unity, no undo state is recorded; the call only writes a line.
        /// </summary>
        public static void RecordObject(UnityEngine.Object objectToUndo, string name) => InspectorWindow.Line($"undo recorded: {name}");
    }

    /// <summary>Host: opens the inspector of the targets, clicks the named button, and returns what was drawn.</summary>
    public static class InspectorWindow
    {
        // Like the editor, loads every assembly beside the program, so their inspectors and drawers are found.
        static InspectorWindow()
        {
            foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try { Assembly.LoadFrom(file); }
                catch (BadImageFormatException) { }
            }
        }

        private static IEnumerable<Type> Types => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException) { return Type.EmptyTypes; }
        });

        internal static void Line(string text) => UnityEngine.GUILayout.output.AppendLine("  " + text);

        internal static Type DrawerFor(Type type) =>
            Types.FirstOrDefault(t => t.GetCustomAttributes<CustomPropertyDrawer>().Any(a => a.type == type));

        public static string Show(string clickButton, params UnityEngine.Object[] targets)
        {
            Type targetType = targets[0].GetType();
            Type editorType = Types.Where(t => typeof(Editor).IsAssignableFrom(t))
                .FirstOrDefault(t => t.GetCustomAttributes<CustomEditor>().Any(a => a.inspectedType == targetType ||
                    a.editorForChildClasses && a.inspectedType.IsAssignableFrom(targetType))) ?? typeof(Editor);
            var editor = (Editor)Activator.CreateInstance(editorType);
            editor.targets = targets;
            editor.serializedObject = new SerializedObject(targets[0]);
            UnityEngine.GUILayout.output = new StringBuilder($"{editorType.Name} of {string.Join(", ", targets.Select(t => t.name))}\n");
            UnityEngine.GUILayout.click = clickButton;
            editorType.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(editor, null);
            editor.OnInspectorGUI();
            if (UnityEngine.GUILayout.click != null) Line($"no button [{clickButton}]");
            return UnityEngine.GUILayout.output.ToString();
        }
    }
}

namespace UnityEditor.UI
{
    public class ButtonEditor : Editor
    {
        protected virtual void OnEnable() { }
    }
}
