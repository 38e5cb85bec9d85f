using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport
{
    /// <summary>
    /// Lê as linhas de um arquivo de importação, uma a uma, conforme são pedidas.
    /// </summary>
    public class LineEnumerable : IEnumerable<string>
    {
        private readonly StreamReader _streamReader;

        public LineEnumerable(StreamReader streamReader)
        {
            _streamReader = streamReader;
        }

        public IEnumerator<string> GetEnumerator()
        {
            string line;
            while ((line = _streamReader.ReadLine()) != null)
                yield return line;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
