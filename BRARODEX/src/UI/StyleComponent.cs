using UnityEngine;
using UnityEngine.UI;

namespace BRARODEX.UI
{
    /// <summary>
    /// Applies a style of a sheet to the graphic beside it: by itself when enabled in AsNeeded mode, otherwise on Refresh.
    /// </summary>
    public class StyleComponent : MonoBehaviour
    {
        public enum RefreshModes
        {
            AsNeeded,
            Manual
        }

        public RefreshModes RefreshMode = RefreshModes.AsNeeded;

        [SerializeField] private StyleSheet styleSheet;
        [SerializeField] private string styleKey;

        protected void OnEnable()
        {
            if (RefreshMode == RefreshModes.AsNeeded)
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            StyleSheet.Style style = styleSheet ? styleSheet.GetStyle(styleKey) : null;
            var graphic = GetComponent<Graphic>();
            if (style != null && graphic)
            {
                graphic.color = style.color;
            }
        }
    }
}
