using System.Reflection;
using UnityEditor;
using UnityEngine;

namespace Pearl
{
    /// <summary>
    /// Draws a button in the inspector in place of the field; the button calls the named method of the object.
    /// </summary>
    public class InspectorButtonAttribute : PropertyAttribute
    {
        public readonly string MethodName;

        public InspectorButtonAttribute(string methodName)
        {
            MethodName = methodName;
        }
    }

    [CustomPropertyDrawer(typeof(InspectorButtonAttribute))]
    public class InspectorButtonPropertyDrawer : PropertyDrawer
    {
        public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
        {
            string methodName = ((InspectorButtonAttribute)attribute).MethodName;
            Object target = property.serializedObject.targetObject;
            if (GUILayout.Button(methodName))
            {
                target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
            }
        }
    }
}
