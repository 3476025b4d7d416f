/*
 * Represents one card in the strip. SetCard stores the card's data and positions the card.
 * ViewCard writes that card's name and long description terms into the shared detail UI.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LORDEREL
{
    public class CardWidget : MonoBehaviour
    {
        #region Properties

        public CardsPage.CardInfo Card { get; set; }

        #endregion

        #region Public methods and operators

        public void SetCard(CardsPage.CardInfo cardInfo)
        {
            Card = cardInfo;
            // Slots are 128 units apart on local x, so position 3 places the card at x = 384.
            transform.localPosition = new Vector3(128 * cardInfo.position, 0f, 0f);
        }

        public void ViewCard()
        {
            var localizeText = GameObject.Find(LORDERELConstantStrings.cardSpecificNameUI).GetComponent<Localize>();
            localizeText.Term = Card.name;
            // Forces the Localize component to refresh immediately with the new term, rather than
            // waiting for its next update.
            localizeText.OnLocalize(true);
            localizeText = GameObject.Find(LORDERELConstantStrings.cardSpecificInfoUI).GetComponent<Localize>();
            localizeText.Term = Card.longDescription;
            localizeText.OnLocalize(true);
        }

        #endregion
    }
}
