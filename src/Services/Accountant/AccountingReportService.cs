/*
 * Emails the accountant, once per quarter, the sales of the quarter that ended before today as a
 * PDF and two CSV files. SendEmailToAccountant picks that quarter from the current date and passes
 * its bounds to SendEmail. SendEmail stops when the company's accountant address is empty or
 * invalid, when a sent-email row already exists for the range, or when there are no sales.
 * Otherwise CreateFiles writes the files, and only a successful send records the range and an
 * event, so a later call for the same quarter does nothing.
 */
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.SAFT;
using Ixbenix.Repository;
using System;
using System.Threading.Tasks;

namespace Ixbenix.Services.Accountant
{
    public class AccountingReportService
    {
        private AddData _addData; 
        private GetData _getData;
        private readonly GlobalFunctions _globalFunctions;
        public AccountingReportService()
        {
            _addData = new AddData();
            _getData = new GetData();
            _globalFunctions = new GlobalFunctions();
        }

        /// <summary>
        /// The four ranges cover the whole year, so exactly one branch runs for any date. A date in
        /// January–March sends last year's October–December, and each later quarter sends the
        /// quarter just before it. For example, a date in mid-May matches q2, so SendEmail gets 1
        /// January to 31 March of the same year.
        /// </summary>
        public async Task SendEmailToAccountant()
        {
            var today = DateTime.Today;
            var thisYear = today.Year;
            // lastYear is only needed for the October–December range that is reported during
            // January–March.
            var lastYear = thisYear - 1;

            // Define date ranges for each quarter
            var q4Start = new DateTime(lastYear, 10, 1);
            var q4End = new DateTime(lastYear, 12, 31);

            var q1Start = new DateTime(thisYear, 1, 1);
            var q1End = new DateTime(thisYear, 3, 31);

            var q2Start = new DateTime(thisYear, 4, 1);
            var q2End = new DateTime(thisYear, 6, 30);

            var q3Start = new DateTime(thisYear, 7, 1);
            var q3End = new DateTime(thisYear, 9, 30);

            var q4ThisYearStart = new DateTime(thisYear, 10, 1);
            var q4ThisYearEnd = new DateTime(thisYear, 12, 31);

            // Check the current date and call SendEmail for the corresponding quarter
            if (today >= q1Start && today <= q1End)
            {
                Console.WriteLine("send last year q4");

                await SendEmail(q4Start, q4End);
            }
            else if (today >= q2Start && today <= q2End)
            {
                await SendEmail(q1Start, q1End);
                Console.WriteLine("send this year q1");
            }
            else if (today >= q3Start && today <= q3End)
            {
                await SendEmail(q2Start, q2End);
                Console.WriteLine("send this year q2");
            }
            else if (today >= q4ThisYearStart && today <= q4ThisYearEnd)
            {
                await SendEmail(q3Start, q3End);
                Console.WriteLine("send this year q3");
            }
        }

        /// <summary>
        /// The checks run from cheapest to costliest, so nothing is queried, written or mailed once
        /// an earlier check fails.
        /// </summary>
        private async Task SendEmail(DateTime start, DateTime end)
        {
            if (string.IsNullOrEmpty(GlobalInfo.CompanyInfo.AccountantEmail) || !_globalFunctions.IsValidEmail(GlobalInfo.CompanyInfo.AccountantEmail))
            {
                return;
            }

            // A row with Id above zero for this exact range means the quarter was already mailed.
            // Together with the write after a successful send, this lets the job be called
            // repeatedly within a quarter without resending.
            if ((await _getData.AccountantSentEmailLastRowAsync(start,end)).Id> 0)
            {
                return;
            }

            // filter B2G
            var salesInvoices = await _globalFunctions.GetSalesForAccounting(start, end, false);
            // With no sales, no files are written and no row is stored, so a later call checks the
            // quarter again.
            if (salesInvoices.Count == 0)
            {
                return;
            }
            var files = await CreateFiles(start, end, salesInvoices);

            #region Send Email
            // The sent row and the event are saved only when Email_send returns true, so a failed
            // send is retried on the next call.
            if (await _globalFunctions.Email_send(GlobalInfo.CompanyInfo.AccountantEmail, files))
            {
                await _addData.AccountantSentEmailAsync(start, end);

                // save event
                var eventdata = new EventModel();
                eventdata.EventText = "Send bogforing Email";
                eventdata.EventTypeID = 11;
                await _addData.EventAsync(eventdata);
                //end save event
            }
            #endregion

        }

        /// <summary>
        /// Writes the accountant's PDF of the sales and the CSV files with and without the sales
        /// reconciliation for the period, and returns their paths.
        /// </summary>
        public async Task<System.Collections.Generic.List<string>> CreateFiles(DateTime start, DateTime end, System.Collections.Generic.List<BugforingModel> salesInvoices)
        {
            // All three names start with the same base path and the start and end dates in the
            // current culture's short date format. The PDF and the plain CSV share one stem and
            // differ only in extension, while the reconciliation CSV has a prefix.
            var pdfFileName = GlobalInfo.EvmeBexPdfPath + start.ToShortDateString() + " " + end.ToShortDateString() + ".pdf";
            var csvFileNameWithSaleReconciliation = GlobalInfo.EvmeBexPdfPath + "Med-kasseafstemning-" + start.ToShortDateString() + " " + end.ToShortDateString() + ".csv";
            var csvFileNameAsIs = GlobalInfo.EvmeBexPdfPath + start.ToShortDateString() + " " + end.ToShortDateString() + ".csv";

            // The PDF is written synchronously. The two CSV calls differ only in the final flag,
            // true for the version with the sales reconciliation.
            _globalFunctions.CreateAccountingPDF(pdfFileName, salesInvoices, start, end);
            await _globalFunctions.CreateAccountantCsv(csvFileNameWithSaleReconciliation, start, end, true);
            await _globalFunctions.CreateAccountantCsv(csvFileNameAsIs, start, end, false);

            // The paths are returned in this order: PDF, reconciliation CSV, plain CSV. SendEmail
            // passes the list unchanged to Email_send.
            return new System.Collections.Generic.List<string> { pdfFileName, csvFileNameWithSaleReconciliation, csvFileNameAsIs };
        }

    }
}
