using UnityEngine;
using UnityEngine.UI;

namespace BRARODEX.UI
{
    /// <summary>
    /// The UI components that the editor's inspectors are for; they add nothing the project calls.
    /// </summary>
    public class LongPressButton : Button
    {
    }

    public class SRNumberButton : Button
    {
    }

    public class CopyPreferredSize : MonoBehaviour
    {
    }
}
