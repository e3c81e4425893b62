namespace Ixbenix.Models
{
    /// <summary>
    /// A language, or one text row of a screen in it: Name is the language's column in the
    /// Language table, such as Danish, or the control or message key of the row; Language is the
    /// row's text.
    /// </summary>
    public class LanguageModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Language { get; set; }
    }
}
