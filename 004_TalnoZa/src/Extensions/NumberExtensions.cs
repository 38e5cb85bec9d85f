/*
 * Tests whether a decimal lies between two bounds, inclusively by default. For example, 5 is
 * between 5 and 10 unless exclusive, and a max below min throws.
 */
namespace TalnoZa.Extensions
{
  using System;

  internal static class NumberExtensions
  {
    public static bool IsBetween(this decimal value, decimal min, decimal max, bool exclusive = false)
    {
      if (max < min)
        throw new ArgumentException("max não pode ser menor que min");

      return exclusive ? (value > min && value < max) : (value >= min && value <= max);
    }
  }
}
