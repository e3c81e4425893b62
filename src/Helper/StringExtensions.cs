namespace Ixbenix.Helper
{
    public static class StringExtensions
    {
        /// <summary>
        /// The last count characters, or the whole text when it is shorter.
        /// </summary>
        public static string GetLast(this string text, int count)
        {
            return text.Length <= count ? text : text.Substring(text.Length - count);
        }
    }
}
