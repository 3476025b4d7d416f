/*
 * Shows one card in a card grid and switches between a revealed layout and a locked placeholder
 * based on the card's active flag. SetCard stores the data and updates each optional UI part.
 * ViewCard later reads that stored data and broadcasts the long description through the
 * setLongDescriptionCard event, which CardsPage listens for.
 */
using Pearl;
using Pearl.Events;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace LORDEREL
{
   public class CardWidget : MonoBehaviour
   {
       [SerializeField] Sprite nullImage;
       [SerializeField] TMP_Text descripton;
       [SerializeField] Image imageContainer;
       [SerializeField] TMP_Text title;
       [SerializeField] GameObject buttonUI;

       CardsPage.CardInfo _cardInfo;
       /// <summary>
       /// Setting this only replaces the stored data; the widget is redrawn only by SetCard.
       /// </summary>
       public CardsPage.CardInfo Card
       {
            get => _cardInfo;
            set => _cardInfo = value;
       }
       public void SetCard(CardsPage.CardInfo cardInfo)
       {
            _cardInfo = cardInfo;
            // Inactive cards show nullImage instead of their own sprite and show the short
            // description, while the title and button are hidden.
            Sprite image = cardInfo.active ? cardInfo.image : nullImage;
            if (descripton)
            {
               if (cardInfo.active)
               {
                   descripton.enabled = false;
               }
               else
               {
                    descripton.SetText(cardInfo.description);
                    descripton.enabled = true;
               } 
            }
            if (title)
            {
               if (cardInfo.active)
               {
                   title.SetText(cardInfo.name);
                    title.enabled = true;
               }
               else
               {
                    title.enabled = false;
               } 
            }
            if (buttonUI)
            {
                buttonUI.SetActive(cardInfo.active);
            }
            imageContainer.sprite = image;
      }

       public void ViewCard()
       {
            if (_cardInfo.active)
            {
                PearlEventsManager.CallEvent(LORDERELConstantStrings.setLongDescriptionCard, PearlEventType.Normal, _cardInfo.longDescription);
            } 
       }
   }
}
