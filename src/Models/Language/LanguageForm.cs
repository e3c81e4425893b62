namespace Ixbenix.Models.Language
{
    /// <summary>
    /// Window names of screen texts in the Language table.
    /// </summary>
    public enum LanguageForm
    {
        kasse,
    }
}
