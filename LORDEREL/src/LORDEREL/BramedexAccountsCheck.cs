/*
 * NodeCanvas condition that succeeds exactly when SpecificGameManager.UseBramedexAccounts is true.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace LORDEREL
{
    [Category("LORDEREL")]
    public class BramedexAccountsCheck : ConditionTask
    {
        protected override bool OnCheck()
        {
            return SpecificGameManager.UseBramedexAccounts;
        }
    }
}
