namespace Ixbenix.Models
{
    public class UserModel
    {
        public string Name { get; set; }
        public string UserName { get; set; }
        public string PasswordValue { get; set; }
        public LanguageModel SelectedLanguage { get; set; }
        public string Email { get; set; }
        public string PhoneNo { get; set; }
        public string Note { get; set; }
    }
}
