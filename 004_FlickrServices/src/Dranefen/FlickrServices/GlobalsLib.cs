namespace Dranefen.FlickrServices
{
    /// <summary>
    /// Names shared by the library's XML formats.
    /// </summary>
    public static class GlobalsLib
    {
        /// <summary>
        /// Element and attribute names of the entity validity list (EntitiesValidityList).
        /// </summary>
        public static class Strings
        {
            public const string Key = "Key";
            public const string DateCalled = "DateCalled";
            public const string EntityData = "EntityData";
            public const string CallInfo = "CallInfo";
        }
    }
}
