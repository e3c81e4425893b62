/*
 * Backs up and restores the Ixbenix SQL Server database from this page. Restore reads the path
 * text box, so browsing (or typing a path) must come first. Each operation opens its own
 * connection from the "ConnectionString1" config entry, switches to master and runs one T-SQL
 * batch, then shows "Done" or the exception text in a message box.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using Ixbenix.Helper;

namespace Ixbenix.Pages
{
    /// <summary>
    /// Interaction logic for BackUpAndRest.xaml
    /// </summary>
    public partial class BackUpAndRest : UserControl, ISwitchable
    {
        public BackUpAndRest()
        {
            InitializeComponent();

        }

        private void browseClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The path box takes whatever FileName holds once the dialog closes, so cancelling
                // puts the dialog's empty default there.
                var dlg = new OpenFileDialog();
                dlg.ShowDialog();
                tbDataBase.Text = dlg.FileName;
            }
            catch (Exception ex)
            {
            }
        }

        private void btnBackUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // SQL Server resolves the DISK path on the server machine, and BACKUP without INIT
                // appends to an existing file rather than replacing it.
                string sqlCmd = "use master BACKUP DATABASE Ixbenix TO DISK='D:\\Ixbenix.bak'";
                using (SqlConnection oConn = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString1"].ConnectionString))
                {
                    oConn.Open();
                    using (SqlCommand oCmd = new SqlCommand(sqlCmd, oConn))
                    {
                        // The timeout is in seconds, so a backup running past two minutes throws
                        // and its message is shown.
                        oCmd.CommandTimeout = 120;
                        oCmd.ExecuteNonQuery();
                    }
                    oConn.Close();
                }
                MessageBox.Show("Done");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void brnRestore_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var fileName = tbDataBase.Text;
                // Running from master keeps this connection off Ixbenix. Rollback immediate ends
                // other sessions' transactions so that single-user mode can be taken, and WITH
                // REPLACE lets the restore overwrite the existing database.
                string sqlCmd = "use master  ALTER DATABASE Ixbenix SET single_user with rollback immediate; restore database Ixbenix from disk=@fileName WITH REPLACE;";
                using (SqlConnection oConn = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString1"].ConnectionString))
                {
                    oConn.Open();
                    using (SqlCommand oCmd = new SqlCommand(sqlCmd, oConn))
                    {
                        // The path goes in as a parameter, not spliced into the SQL text, and a
                        // null value is sent as an empty string.
                        oCmd.Parameters.AddWithValue("@fileName", fileName ?? string.Empty);
                        oCmd.CommandTimeout = 60;
                        try
                        {
                            oCmd.ExecuteNonQuery();
                        }
                        catch
                        {
                            // A failed restore would leave the database single-user, locking
                            // the other stations out, so it is opened to all again first.
                            oCmd.CommandText = "use master ALTER DATABASE Ixbenix SET multi_user";
                            oCmd.ExecuteNonQuery();
                            throw;
                        }
                    }
                    oConn.Close();
                }
                MessageBox.Show("Done");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {

        }
        public void UtilizeState(object state)
        {
        }
    }
}
