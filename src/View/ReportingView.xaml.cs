using AutoMapper;
using FlyFetch.Connection.Http;
using Ixbenix.Controller;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.PosPrint;
using Ixbenix.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace Ixbenix.View
{
    /// <summary>
    /// Interaction logic for ReportingView.xaml
    /// </summary>
    public partial class ReportingView : UserControl
    {
        /// <summary>
        /// Null until the language load finishes, which may be after the constructor returns.
        /// </summary>
        private Dictionary<string, string> messageName;
        public ReportingView()
        {
            InitializeComponent();

            Thread _Thread = new Thread(() =>
            {
                // Invoke runs the lambda on the UI thread, and the async lambda returns at its
                // first await, so the thread ends before the texts arrive.
                this.Dispatcher.Invoke(new Action(async () =>
                {
                    messageName = await Language.GetUserLanguage(this, "Rapportering", "");
                }));
            });
            _Thread.Start();



            // Needs a "Sale" entry in UserRights. FirstOrDefault gives null otherwise, and reading
            // Tab1 then throws.
            if (!GlobalInfo.UserRights.FirstOrDefault(x => x.MenuName == "Sale").Tab1)
            {
                this.TabItemSaleRapportering.IsEnabled = false;
            }

            if (!GlobalInfo.UserRights.FirstOrDefault(x => x.MenuName == "Sale").Tab2)
            {
                this.TabItemPurchaseRapportering.IsEnabled = false;
            }


            if (!GlobalInfo.UserRights.FirstOrDefault(x => x.MenuName == "Sale").Tab3)
            {
                this.TabItemAccounting.IsEnabled = false;
            }
        }
    }
}
