/*
 * Holds bindable state for a view that lists InvoiceHeader rows: the rows in Items, the selected
 * row, a count, busy and data-source-hit flags, and nine header texts. Every setter stores the
 * value and then raises Caliburn.Micro's property change notification, even when the value is
 * unchanged, so bound views refresh. QueryInProgress is the route by which a running query toggles
 * DataSourceHit.
 */
using Ixbenix.Models;
using Ixbenix.Helper;
using Caliburn.Micro;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Ixbenix.Helper
{
    public class ReportPurchaseHelper : PropertyChangedBase, INotifyDataSourceHit
    {
        private bool busy;
        private InvoiceHeader _selectedItem;
        private int count;
        private TrulyObservableCollection<InvoiceHeader> items;
        public ReportPurchaseHelper()
        {
            // Items starts as an empty collection, so bindings and callers see a non-null list
            // until Items is replaced.
            this.items = new TrulyObservableCollection<InvoiceHeader>();
        }


        public bool Busy
        {
            get { return this.busy; }
            set
            {
                this.busy = value;
                // NotifyOfPropertyChange takes the property name from the lambda, so renaming the
                // property keeps the notification in step with it.
                NotifyOfPropertyChange(() => Busy);
            }
        }
        public InvoiceHeader SelectedItem
        {
            get
            {
                return _selectedItem;

            }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }
        /// <summary>
        /// Count is a separate value; nothing in this class updates it when Items changes.
        /// </summary>
        public int Count
        {
            get
            {
                return count;

            }
            set
            {
                count = value;
                NotifyOfPropertyChange(() => Count);
            }
        }
        public TrulyObservableCollection<InvoiceHeader> Items
        {
            get
            {

                return items;
            }
            // Replacing the collection raises a change for Items itself, so bindings switch to the
            // new instance.
            set
            {
                items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        /// <summary>
        /// Writes a header line, then the message of the exception and of each InnerException on
        /// its own line, then a blank line. For example, an outer exception wrapping one inner
        /// gives "Error occured:", the outer message, the inner message, and an empty line. exc
        /// must not be null, because its message is read before any check.
        /// </summary>
        private string GetMessage(Exception exc)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Error occured:");
            do
            {
                sb.AppendLine(exc.Message);
                exc = exc.InnerException;
            } while (exc != null);
            sb.AppendLine();
            return sb.ToString();
        }

        bool dataSourceHit;
        public bool DataSourceHit
        {
            get
            {
                return dataSourceHit;
            }

            set
            {
                dataSourceHit = value;
                NotifyOfPropertyChange(() => DataSourceHit);
            }
        }
        /// <summary>
        /// Forwards the flag to DataSourceHit, so views bound to that property see each change.
        /// </summary>
        public void QueryInProgress(bool inProgress)
        {
            DataSourceHit = inProgress;
        }

        /// <summary>
        /// Header1 to Header9 are plain bindable strings that stay null until set; nothing in this
        /// class fills them.
        /// </summary>
        string _Header1;
        public string Header1
        {
            get
            {
                return _Header1;
            }
            set
            {
                _Header1 = value;
                NotifyOfPropertyChange(() => Header1);
            }
        }
        string _Header2;
        public string Header2
        {
            get
            {
                return _Header2;
            }
            set
            {
                _Header2 = value;
                NotifyOfPropertyChange(() => Header2);
            }
        }
        string _Header3;
        public string Header3
        {
            get
            {
                return _Header3;
            }
            set
            {
                _Header3 = value;
                NotifyOfPropertyChange(() => Header3);
            }
        }
        string _Header4;
        public string Header4
        {
            get
            {
                return _Header4;
            }
            set
            {
                _Header4 = value;
                NotifyOfPropertyChange(() => Header4);
            }
        }
        string _Header5;
        public string Header5
        {
            get
            {
                return _Header5;
            }
            set
            {
                _Header5 = value;
                NotifyOfPropertyChange(() => Header5);
            }
        }
        string _Header6;
        public string Header6
        {
            get
            {
                return _Header6;
            }
            set
            {
                _Header6 = value;
                NotifyOfPropertyChange(() => Header6);
            }
        }
        string _Header7;
        public string Header7
        {
            get
            {
                return _Header7;
            }
            set
            {
                _Header7 = value;
                NotifyOfPropertyChange(() => Header7);
            }
        }
        string _Header8;
        public string Header8
        {
            get
            {
                return _Header8;
            }
            set
            {
                _Header8 = value;
                NotifyOfPropertyChange(() => Header8);
            }
        }
        string _Header9;
        public string Header9
        {
            get
            {
                return _Header9;
            }
            set
            {
                _Header9 = value;
                NotifyOfPropertyChange(() => Header9);
            }
        }
    }

}
