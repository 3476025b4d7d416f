/*
 * Game manager that adds an inspector switch for Bramedex accounts and exposes it statically;
 * UseBramedexAccounts reads false whenever no active instance exists.
 */
using Pearl;
using UnityEngine;

namespace LORDEREL
{
    [DisallowMultipleComponent]
    public class SpecificGameManager : GameManager
    {
        [SerializeField, Header("LORDEREL")]
        private bool useBramedexAccounts = true;

        public static bool UseBramedexAccounts
        {
            get
            {
                return GetIstance(out SpecificGameManager result) && result.useBramedexAccounts;
            }
        }

        /// <summary>
        /// Hides the base GetIstance so callers get the derived type.
        /// </summary>
        public static new bool GetIstance(out SpecificGameManager result)
        {
            return Singleton<SpecificGameManager>.GetIstance(out result, allowInactives: false, callerNameForError: null);
        }
    }
}
