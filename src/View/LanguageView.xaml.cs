/*
 * Loads one window's texts in the user's language (Danish when none is set) into a grid and
 * remembers each as loaded. Saving writes back only the rows whose text differs from that, then
 * closes.
 */
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Ixbenix.View
{
    /// <summary>
    /// Lists the texts of one screen in the user's language and saves the ones edited.
    /// </summary>
    public partial class LanguageView : Window
    {
        private readonly string _window;
        private readonly string _language = string.IsNullOrEmpty(GlobalInfo.Userlanguage) ? "Danish" : GlobalInfo.Userlanguage;
        private List<LanguageModel> _rows = new List<LanguageModel>();
        /// <summary>
        /// Each row id's text as loaded or last saved; save compares against it, and duplicate ids
        /// would make ToDictionary throw.
        /// </summary>
        private Dictionary<int, string> _loaded = new Dictionary<int, string>();

        public LanguageView(string window, string page)
        {
            InitializeComponent();
            _window = window;
            Title = page + " - " + _language;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _rows = await new GetData().LanguageAsync(_window, _language);
            _loaded = _rows.ToDictionary(x => x.Id, x => x.Language);
            dgTexts.ItemsSource = _rows;
        }

        private async void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Commits an edit still open in a cell, so its text is in the row before
                // comparing.
                dgTexts.CommitEdit();
                var updateData = new UpdateData();
                foreach (var row in _rows.Where(x => x.Language != _loaded[x.Id]))
                {
                    await updateData.LanguageAsync(row.Id, row.Language, _language);
                    // Updated after each write, so a later failure followed by another save does
                    // not resend written rows.
                    _loaded[row.Id] = row.Language;
                }
                Close();
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }
    }
}
