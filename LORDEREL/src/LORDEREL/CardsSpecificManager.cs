/*
 * Awards the configured card once a pee count reaches the threshold, through the active
 * CardsSpecificManager instance.
 */
using Pearl;
using Pearl.Events;
using UnityEngine;

namespace LORDEREL
{
    public class CardsSpecificManager : CardAbstractManager
    {
        [SerializeField] private int peeCount = 50;
        [SerializeField] private int numberCardPee;

        public static bool GetIstance(out CardsSpecificManager result)
        {
            return Singleton<CardsSpecificManager>.GetIstance(out result, allowInactives: false, callerNameForError: null);
        }

        protected override void Start()
        {
            base.Start();
        }

        public static void AddCardPee(int pee)
        {
            // With the default peeCount of 50, a count of 50 grants card numberCardPee and 49 does
            // not; without an active instance nothing happens.
            if (GetIstance(out CardsSpecificManager result)
                  && pee >= result.peeCount)
            {
                AddCard(result.numberCardPee);
            }
        }
    }
}
