/*
 * Defines fixed string keys, each equal to its own constant's name.
 */
namespace LORDEREL
{
	public static class LORDERELConstantStrings
	{
		public const string changeUserInfo = "changeUserInfo";
		public const string setLongDescriptionCard = "setLongDescriptionCard";
		public const string cardObtain = "cardObtain";
	}
}
