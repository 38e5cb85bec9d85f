/*
 * Returns the stored value for a key, or a caller-chosen fallback when the key is absent (default
 * of TValue if none is given).
 */
namespace TalnoZa.Extensions
{
  using System.Collections.Generic;

  public static class DictionaryExtensions
  {
    public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue defaultIfNotFound = default(TValue))
    {
      TValue result;
      if (!dict.TryGetValue(key, out result))
        result = defaultIfNotFound;
      return result;
    }
  }
}
