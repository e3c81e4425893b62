/*
 * Shows the start page. When the page loads, it awaits the shared settings task, loads the page's
 * texts and asks the licence service: 0 shows the subscription panel, and any other result enables
 * login. An "EnableLogin" message from the Messenger does the same later. A login checks the name
 * and password, fills GlobalInfo with the user and the user's rights, then switches to the menu.
 */
using Ixbenix.Enums;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Repository;
using Ixbenix.Services.EvmeBex;
using Ixbenix.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Ixbenix.Pages
{
    /// <summary>
    /// The start page: loads the settings once, lets the licence decide whether anyone may log
    /// in, and signs a user in.
    /// </summary>
    public partial class Login : UserControl
    {
        /// <summary>
        /// Static, so all Login instances share one settings load; ??= starts it only the first
        /// time, and later loads await the same task.
        /// </summary>
        private static Task _settings;
        /// <summary>
        /// Texts by key, such as "m5". This stays empty until the page has loaded, so a lookup
        /// before then falls back to "".
        /// </summary>
        private Dictionary<string, string> _messages = new Dictionary<string, string>();

        public Login()
        {
            InitializeComponent();
            // Sent when the licence service has accepted a subscription.
            Messenger.Register<string>(this, message =>
            {
                // The message may come from another thread, so the panel changes are sent to the
                // page's UI thread.
                if (message == "EnableLogin")
                    Dispatcher.Invoke(EnableLogin);
            });
        }

        private async void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                await (_settings ??= App.LoadSettingsAsync());
                _messages = Helper.Language.GetUserLanguage(nameof(Login));
                // -1: offline, which is allowed; 0: no licence; otherwise the licensed application id.
                if (await new EvmeBexApi().ValidationLicense() == 0)
                    SubscriptionPanel.Visibility = Visibility.Visible;
                else
                    EnableLogin();
            }
            catch (Exception ex)
            {
                // A failure in the settings, the texts or the licence check shows its message and
                // leaves both panels as they were.
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        private void EnableLogin()
        {
            // Both the load path and the Messenger path end here, so an accepted subscription
            // closes the subscription panel and opens login.
            SubscriptionPanel.Visibility = Visibility.Collapsed;
            LoginPanel.IsEnabled = true;
            tbUserName.Focus();
        }

        private async void btnSubscribe_Click(object sender, RoutedEventArgs e)
        {
            await new EvmeBexApi().AddSubscribtion(tbCvr.Text, tbCompany.Text, tbEmail.Text, tbPhone.Text, _messages);
        }

        private async void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            var getData = new GetData();
            // Null means no user matched the name and password; GlobalInfo is then left untouched.
            var user = await getData.UserByLoginAsync(tbUserName.Text, pbPassword.Password);
            if (user == null)
            {
                tbMessage.Text = _messages.TryGetValue("m5", out var text) ? text : "";
                return;
            }

            GlobalInfo.UserId = user.Id;
            GlobalInfo.Username = user.UserName;
            GlobalInfo.Fuldnavn = user.Name;
            GlobalInfo.Userlanguage = user.Language;
            GlobalInfo.UserRights = new GlobalFunctions().CreateUserRights(user.Id, await getData.UserRightsAsync(user.Id));
            var dailyReport = GlobalInfo.UserRights.FirstOrDefault(x => x.MenuName == nameof(SupportedMenus.DailyReport));
            // With no DailyReport row, ?. and == true turn both tabs into false.
            GlobalInfo.UsersRights = new UserListClass { DailyReportTab1 = dailyReport?.Tab1 == true, DailyReportTab2 = dailyReport?.Tab2 == true };
            // The menu is shown only after every GlobalInfo value is set.
            Switcher.pageSwitcher.ShowMenu();
        }
    }
}
