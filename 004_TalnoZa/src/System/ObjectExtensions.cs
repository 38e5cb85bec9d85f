/*
 * Small helpers on any object: null checks that treat DBNull.Value as null, a generic conversion
 * that handles nullable and enum targets, guards that throw, and BinaryFormatter helpers for
 * cloning and for writing and reading objects through files or streams. The null handling is
 * layered: To uses IfNotNull, which uses IsNotNull, which uses IsNull. As a result, a DBNull input
 * converts to default(TResult) exactly as a null does.
 */
using System;
using TalnoZa.Utils;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace System
{
    /// <summary>
    /// Classe de extensão para objetos
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Verifica se o objeto é nulo, já incluindo DbNull na verificação
        /// </summary>
        /// <param name="o">Objeto</param>
        /// <returns>True caso o objeto seja nulo.</returns>
        public static bool IsNull(this object o)
        {
            //retorna true caso o objeto seja nulo ou igual a DBNull.Value
            return o == null ? true : Convert.IsDBNull(o) ? true : false;
        }

        /// <summary>
        /// Verifica se o objeto não é nulo.
        /// </summary>
        /// <param name="o">Objeto</param>
        /// <returns>True caso o objeto não é nulo.</returns>
        public static bool IsNotNull(this object o)
        {
            // Works on a null reference too, because an extension method is a static call.
            return !o.IsNull();
        }

        /// <summary>
        /// Valor default se um determinado valor é igual ao teste.
        /// </summary>
        /// <typeparam name="TObject">Tipo do objeto</typeparam>
        /// <param name="o">Objeto a ser comparado</param>
        /// <param name="test">Objeto para comparação</param>
        /// <returns>default(TObject) caso o objeto seja igual ao teste, caso contrário retorna o próprio objeto.</returns>
        public static TObject DefaultIf<TObject>(this TObject o, TObject test)
        {
            // Calls o.Equals, so for reference types o must not be null. For example,
            // "x".DefaultIf("x") returns null and 5.DefaultIf(0) returns 5.
            return o.Equals(test) ? default(TObject) : o;
        }

        /// <summary>
        /// Verifica se este objeto é um DbNull.
        /// </summary>
        /// <param name="o">Objeto</param>
        /// <returns>True caso o objeto seja DbNull.</returns>
        public static bool IsDBNull(this object o)
        {
            // True only for DBNull.Value; a plain null gives false.
            return Convert.IsDBNull(o);
        }


        /// <summary>
        /// Converte o objeto para o tipo determinado.
        /// </summary>
        /// <typeparam name="TResult">Tipo de retorno</typeparam>
        /// <param name="o">Objeto a ser convertido</param>
        /// <returns>Retorna o objeto convertido.</returns>
        public static TResult To<TResult>(this object o)
        {
            try
            {


                // For int? the conversion targets int, and the boxed int result then unboxes into
                // int?.
                Type resultType = typeof(TResult);

                //procurando o underlying type da propriedadedeste objeto
                resultType = Nullable.GetUnderlyingType(resultType) ?? resultType;

                // A null or DBNull input skips the lambda and returns default(TResult): 0 for int,
                // null for int?.
                return o.IfNotNull((x) =>
                {
                    //verifica se o tipo onde se deseja converter é um enum
                    if (resultType.IsEnum)
                    {
                        //o objeto a ser convertido é string?
                        if (o is string)
                        {
                            //determina qual é o underlyingtype do tipo sendo convertido
                            //uteis para identificação de nullables
                            bool isNullable = Nullable.GetUnderlyingType(typeof(TResult)) != null;
                            //se a string for vazia e for nullable retorna default
                            if (((string)o).IsEmpty() && isNullable)
                            {
                                // Empty text converted to a nullable enum gives null; for a plain
                                // enum it goes on to Enum.Parse.
                                return default(TResult);
                            }
                            // Enum.Parse takes a member name or a number written as text,
                            // case-sensitively; text that fits neither throws ArgumentException.
                            return (TResult)Enum.Parse(resultType, o.ToString());
                        }
                        // A non-string value headed for an enum is only cast, so it must already
                        // be boxed as a type the cast accepts, or InvalidCastException follows.
                        return (TResult)o;
                    }
                    // Convert.ChangeType requires IConvertible. For example, "42".To<int>()
                    // returns 42, while "abc".To<int>() throws FormatException.
                    return (TResult)Convert.ChangeType(o, resultType);
                });
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Tenta realizar a conversão.
        /// </summary>
        /// <typeparam name="TResult">Tipo de retorno</typeparam>
        /// <param name="o">Objeto para ser convertido</param>
        /// <param name="result">Resultado da conversão</param>
        /// <returns>True caso a conversão tenha ocorridoo sem problemas.</returns>
        public static bool TryConvertTo<TResult>(this object o, ref TResult result)
        {
            try
            {
                // Any exception from To is reported as false, and result then keeps the value it
                // had on entry. A null or DBNull input succeeds and sets result to default.
                result = o.To<TResult>();
                return true;
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Se não for nulo executa uma determinada função.
        /// </summary>
        /// <typeparam name="TObject">Tipo do objeto a ser comparado</typeparam>
        /// <typeparam name="TResult">Tipo do objeto de retorno</typeparam>
        /// <param name="o">objeto</param>
        /// <param name="func">função</param>
        /// <returns>Resultado da execução</returns>
        public static TResult IfNotNull<TObject, TResult>(this TObject o, Func<TObject, TResult> func)
        {
            // DBNull counts as null here too, so func never sees DBNull.Value.
            if (o.IsNotNull())
            {
                return func(o);
            }

            return default(TResult);
        }

        /// <summary>
        ///  Cria um clone através de serialização.
        ///  O objeto a ser clonado deve ter o atributo [Serializable]
        /// </summary>
        /// <typeparam name="TObject">Tipo dos objetos</typeparam>
        /// <param name="o">Objeto</param>
        /// <returns>Objeto clonado</returns>
        public static TObject CloneBySerialization<TObject>(this TObject o)
        {
            //cria um memorystream
            MemoryStream ms = new MemoryStream();

            //cria um binary formatter
            BinaryFormatter bf = new BinaryFormatter();

            //serializa este objeto no memorystream
            bf.Serialize(ms, o);
            // Rewinds so Deserialize reads from the first byte; left at the end, it would find no
            // data. The whole reachable object graph is copied, and every type in it must be
            // serializable, or BinaryFormatter throws SerializationException.
            ms.Position = 0;

            //desserializa o objeto e retorna o seu clone.
            return (TObject)bf.Deserialize(ms);
        }

        /// <summary>
        /// Serializa um objeto
        /// </summary>
        /// <param name="o">Objeto</param>
        /// <param name="filename">Nome do arquivo</param>
        public static void Serialize(this object o, string filename)
        {
            // The using statement closes the file even when serialization throws.
            using (var stream = File.OpenWrite(filename))
            {
                var formater = new BinaryFormatter();
                formater.Serialize(stream, o);
            }
        }
        public static TReturn Deserialize<TReturn>(this object o, string filename)
        {
            // Reads the first serialized object in the file and casts it to TReturn; a stored
            // object of another type throws InvalidCastException.
            using (var stream = File.OpenRead(filename))
            {
                var formater = new BinaryFormatter();
                return (TReturn)formater.Deserialize(stream);
            }
        }
        public static void Serialize(this object o, Stream stream)
        {
            // Writes at the stream's current position and leaves the stream open, positioned after
            // the data.
            var formater = new BinaryFormatter();
            formater.Serialize(stream, o);
        }
        public static TReturn Deserialize<TReturn>(this Stream stream)
        {
            // Reads one object from the current position, so after Serialize on the same stream
            // the caller must rewind first, as CloneBySerialization does.
            var formater = new BinaryFormatter();
            return (TReturn)formater.Deserialize(stream);
        }
        public static byte[] GetBytes(this Stream stream)
        {
            // Needs a seekable stream because it sets Position and reads Length; the whole content
            // is returned no matter where the stream was positioned.
            stream.Position = 0;
            var bytes = new byte[stream.Length];
            int total = 0, read;
            // Read may return fewer bytes than asked for, so the loop runs until the buffer is
            // full or Read returns 0. For example, a 10-byte stream read as 4 and then 6 bytes
            // ends with total 10.
            while (total < bytes.Length && (read = stream.Read(bytes, total, bytes.Length - total)) > 0)
            {
                total += read;
            }
            return bytes;
        }
        public static int IndexOf<TArray>(this TArray[] o, TArray value)
        {
            // Uses default equality for TArray and returns -1 when value is absent.
            return Array.IndexOf<TArray>(o, value);
        }

        /// <summary>
        /// Lança uma exceção caso o objeto seja nulo.
        /// </summary>
        /// <param name="o">Objeto</param>
        /// <param name="e">Exception a ser lançado.</param>
        public static void ExceptionIfNull(this object o, Exception e)
        {
            // DBNull.Value also triggers the throw; the exception object is thrown as given.
            if (IsNull(o))
            {
                throw e;
            }
        }

        /// <summary>
        /// Lança uma exceção caso o texto seja nulo, vazio ou só de espaços.
        /// </summary>
        public static void ExceptionIfEmpty(this string s, Exception e)
        {
            // Null, empty and whitespace-only text all throw.
            if (string.IsNullOrWhiteSpace(s))
            {
                throw e;
            }
        }

        /// <summary>
        /// Lança uma exceção de ArgumentNullException caso o objeto seja nulo.
        /// </summary>
        /// <param name="o">Objeto</param>
        /// <param name="paramName">Nome do parametro</param>
        /// <param name="message">Menságem.</param>
        public static void ExceptionIfNull(this object o, string paramName, string message = null)
        {
            if (IsNull(o))
            {
                // message may be null, in which case ArgumentNullException builds its own default
                // message.
                throw new ArgumentNullException(paramName, message);
            }
        }



        /// <summary>
        /// Retorna um set de objetos caso determinada condicional seja satisfeita e o valor atual caso contrário.
        /// </summary>
        /// <typeparam name="TObject">Tipo do objeto a ser testado e retornado</typeparam>
        /// <param name="o">Objeto atual</param>
        /// <param name="condition">Condicional</param>
        /// <param name="thenValue">Valor para retorno caso a condicional seja satisfeita.</param>
        /// <returns>thenValue quando a condicional é satisfeita, o objeto atual caso contrário.</returns>
        public static TObject ValueIf<TObject>(this TObject o, bool condition, TObject thenValue)
        {
            // Returns thenValue when condition is true and o otherwise. For example,
            // "x".ValueIf(true, "y") gives "y" and "x".ValueIf(false, "y") gives "x". thenValue is
            // evaluated by the caller in both cases.
            return condition ? thenValue : o;
        }
    }
}
