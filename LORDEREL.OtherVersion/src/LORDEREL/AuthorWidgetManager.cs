/*
 * Handles the author widget's buttons and links. The two navigation methods move relatorAuthores
 * by 260 units in opposite directions and switch the checkPES sprite between its unmarked and
 * marked images. OnSelectLink opens the link's href and then reacts to two known link texts.
 */
using Pearl.UI;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;

namespace LORDEREL
{
	#region Author Widget UI
	
    public partial class AuthorWidgetManager : MonoBehaviour
    {		
		public void NextAuthor()
		{
			// NextAuthor shows the previous generation at +260 on x and clears the mark, while
			// PreAuthor does the opposite. Both methods skip any reference that is missing.
			if (!relatorAuthores.IsUnityNull())
				relatorAuthores.ShowPrevGenerationInfo(new Vector2(260F, 0F));

			if (!checkPES.IsUnityNull())
				checkPES.sprite = pesUnmarked;
		}

		public void PreAuthor()
		{
			if (!relatorAuthores.IsUnityNull())
				relatorAuthores.ShowNextGenerationInfo(new Vector2(-260F, 0F));

			if (!checkPES.IsUnityNull())
				checkPES.sprite = pesMarked;	
		}

		public void OnSelectLink(LinkStruct linkInfo)
		{
			Application.OpenURL(linkInfo.href);
			
			// Any other link text only opens its URL. The PES link also marks the check and starts
			// WaitImagePES on it.
			if (linkInfo.linkText == "link_pes")
			{
				checkPES.sprite = pesMarked;
				StartCoroutine(WaitImagePES(checkPES));
			}
			else if (linkInfo.linkText == "link_artstation")
			{
				NextAuthor();
			}
		}
    }

    #endregion
}
