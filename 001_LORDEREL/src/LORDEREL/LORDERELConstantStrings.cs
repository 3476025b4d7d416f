namespace LORDEREL
{
    public static class LORDERELConstantStrings
    {
        /// <summary>
        /// Event key raised on user login or membership change; the value differs from the
        /// constant's name.
        /// </summary>
        public const string changUserInfo = "changeUserInfo";

        public const string setLongDescriptionCard = "setLongDescriptionCard";
        public const string cardObtain = "cardObtain";
    }
}
