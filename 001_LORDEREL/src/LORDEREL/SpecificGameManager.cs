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

        public static new bool GetIstance(out SpecificGameManager result)
        {
            bool allowInactives = false;
            string callerNameForError = null;

            return Singleton<SpecificGameManager>.GetIstance(out result, allowInactives, callerNameForError);
        }
    }
}
