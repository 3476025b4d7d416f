namespace LORDEREL
{
	[ParadoxNotion.Design.Category("LORDEREL")]
	public partial class BramedexAccountsCheck : NodeCanvas.Framework.ConditionTask
	{
	}
}
