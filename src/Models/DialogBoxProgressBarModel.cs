/*
 * Plain data record holding whether a dialog is open and its title.
 */
namespace Ixbenix.Models
{
    public class DialogBoxProgressBarModel
    {
        public bool IsOpen { get; set; }
        public string Title { get; set; }
    }
}
