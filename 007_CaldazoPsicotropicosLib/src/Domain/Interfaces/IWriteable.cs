namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces {
    /// <summary>
    /// Line-by-line output target.
    /// </summary>
    public interface IWriteable {
        /// <summary>
        /// Writes a line
        /// </summary>
        /// <param name="line"></param>
        void WriteLine(string line);
    }
}
