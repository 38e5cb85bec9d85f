/*
 * Provides string extension methods used for input checks, such as IntelliUser rejecting passwords
 * that contain non-digit characters.
 */
namespace TalnoZa.Utils
{
    public static class String
    {
        public static bool IsEmpty(this string input)
        {
            if (string.IsNullOrEmpty(input))
                return true;
            if (string.IsNullOrWhiteSpace(input))
                return true;

            return false;
        }

        public static bool IsOnlyDigits(this string input)
        {
            // Null is rejected but an empty string passes, since the loop has nothing to check;
            // only the ASCII characters 0 to 9 count as digits.
            if (input == null)
                return false;

            var allowedChars = "1234567890";

            foreach (var item in input)
            {
                if (allowedChars.IndexOf(item) < 0)
                    return false;
            }

            return true;
        }
    }
}
