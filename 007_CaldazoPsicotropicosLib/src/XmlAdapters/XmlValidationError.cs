namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    /// <summary>
    /// An error found while validating a message; two errors with the same description and data
    /// are equal.
    /// </summary>
    public class XmlValidationError
    {
        public string Description { get; set; }
        public object ErrorData { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as XmlValidationError;
            if (other == null)
                return false;

            return Description == other.Description && Equals(ErrorData, other.ErrorData);
        }

        public override int GetHashCode()
        {
            return (Description ?? string.Empty).GetHashCode() ^ (ErrorData == null ? 0 : ErrorData.GetHashCode());
        }
    }
}
