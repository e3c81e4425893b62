/*
 * Plain data record holding one string key and its string value.
 */
namespace Ixbenix.Models
{
    public class CountryLanguageModel
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
