namespace LORDEREL
{
    public static class LORDERELConstantStrings
    {
        /// <summary>
        /// Event key raised on user login or membership change.
        /// </summary>
        public const string changeUserInfo = "changeUserInfo";

        public const string setLongDescriptionCard = "setLongDescriptionCard";
        public const string cardObtain = "cardObtain";
    }
}
