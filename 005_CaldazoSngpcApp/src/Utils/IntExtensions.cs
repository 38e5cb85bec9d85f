namespace Caldazo.Sngpc.App.Utils
{
    public static class IntExtensions
    {
        /// <summary>
        /// O valor limitado ao intervalo [min, max]: abaixo de min dá min, acima de max dá max.
        /// </summary>
        public static int Between(this int value, int min, int max)
        {
            if (value < min)
                return min;
            return value > max ? max : value;
        }
    }
}
