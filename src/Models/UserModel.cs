/*
 * A user: names, password value, contact details, a note and two language members.
 */
namespace Ixbenix.Models
{
    public class UserModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string UserName { get; set; }
        public string PasswordValue { get; set; }
        /// <summary>
        /// A language object, while Language below is only the column name as text; the login page
        /// copies Language into GlobalInfo.
        /// </summary>
        public LanguageModel SelectedLanguage { get; set; }
        public string Email { get; set; }
        public string PhoneNo { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// The user's language column, such as Danish.
        /// </summary>
        public string Language { get; set; }
    }
}
