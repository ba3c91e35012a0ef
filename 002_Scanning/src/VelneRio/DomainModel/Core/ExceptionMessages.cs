namespace VelneRio.DomainModel.Core
{
    /// <summary>
    /// Messages of the exceptions the storage readers throw on bad arguments.
    /// </summary>
    internal static class ExceptionMessages
    {
        public const string UnknownEnumType = "Unknown enum value: {0}";

        public const string RowsCantBeNull = "Rows can't be null or empty";

        public const string EntityListIsNull = "Entity list is null";
    }
}
