namespace Ixbenix.Models
{
    /// <summary>
    /// Name is the language's column in the Language table, such as Danish.
    /// </summary>
    public class LanguageModel
    {
        public string Name { get; set; }
    }
}
