namespace System
{
    /// <summary>
    /// Classe de extensão para datas
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// A data no formato dado, ou texto vazio quando não há data.
        /// </summary>
        public static string ToStringIfNotNull(this DateTime? date, string format)
        {
            return date.HasValue ? date.Value.ToString(format) : string.Empty;
        }
    }
}
