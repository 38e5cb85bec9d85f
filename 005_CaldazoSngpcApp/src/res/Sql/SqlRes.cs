/*
 * Reads a text resource embedded next to SqlRes, with its name scoped by that type's namespace,
 * and returns the whole content.
 */
using System;
using System.IO;
using System.Reflection;

namespace Caldazo.Sngpc.App.res.Sql
{
    public class SqlRes
    {
        public static string Get(string fileName)
        {
            Stream _stream = typeof(SqlRes).Assembly.GetManifestResourceStream(typeof(SqlRes), fileName);

            // A missing resource raises an exception instead of yielding null or empty text.
            if (_stream == null)
            {
                throw new InvalidOperationException("O Filename " + fileName + " não foi encontrado");
            }

            // Disposing the reader also closes the resource stream.
            using (StreamReader _streamReader = new StreamReader(_stream))
            {
                return _streamReader.ReadToEnd();
            }
        }
    }
}
