/*
 * Builds the whole credits text once, at start, as a single string. It walks the serialized
 * entries in order, styles each one as a category or a name, and adds blank lines for padding and
 * spacing.
 */
using UnityEngine;
using Pearl;

namespace LORDEREL
{
    public class CreditsScrollWidget : MonoBehaviour
    {
        [System.Serializable]
        public struct CreditInfo
        {
            public bool isCategory;
            public string name;
        }

        [SerializeField]
        CreditInfo[] creditsInfo;
        [SerializeField]
        TextManager textManager;
        [SerializeField]
        TextData textCategoryData;
        [SerializeField]
        TextData textNameData;
        [SerializeField]
        int sizePadding = 1;
        [SerializeField]
        int distanceCategory = 2;

        void Start()
        {
            SetText();
        }

        void SetText()
        {
            if (creditsInfo == null || textManager == null) { return; }
            string text = string.Empty;
            
            // Example: with a padding of 1, a category spacing of 2 and the entries Cat A, n1, Cat
            // B, the text is one newline, A, n1, two extra newlines, then B, each entry ending
            // with its own newline.
            AddSpace(ref text, sizePadding);
            for (int i = 0; i < creditsInfo.Length; i++)
            {
                var info = creditsInfo[i];
                string nameText = info.name;
                if (info.isCategory)
                {
                    // The first entry skips the category gap, so only the leading padding comes
                    // before it.
                    if (i != 0) { AddSpace(ref text, distanceCategory); }
                    nameText = nameText.InsertTextData(textCategoryData);
                }
                else { nameText = nameText.InsertTextData(textNameData); }
                text += nameText + "\n";
            }
            textManager.SetText(text);
        }

        void AddSpace(ref string text, int numbersSpace)
        {
            // A zero or negative count appends nothing.
            for (int i = 0; i < numbersSpace; i++)
            {
                text += "\n";
            }
        }
    }
}
