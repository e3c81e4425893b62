/*
 * Loads translated UI texts from the database through the dbo.Language_Get stored procedure and
 * applies them to a WPF Page, UserControl or Window, or only collects message texts. Each
 * GetUserLanguage overload opens its own connection, passes the screen name as @Window and a
 * language taken from an argument, GlobalInfo.Userlanguage or a fixed default, then walks the
 * returned rows. Each row's Name is matched by prefix to decide what kind of element FindName
 * should locate and which property receives the Language text. Names starting with "m" go into the
 * returned dictionary instead. Any exception is shown in MessageBoxCustom, and the dictionary
 * collected so far is still returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Ixbenix.Helper
{
    /// <summary>
    /// Holds no state, so every call runs the query again and reapplies the texts.
    /// </summary>
    public class Language
    {
        /// <summary>
        /// Page variant. Each row is tested against every prefix with independent if statements, so
        /// a name matching more than one prefix would run more than one branch. Returns the "m"
        /// message texts keyed by their Name.
        /// </summary>
        public static Dictionary<string, string> GetUserLanguage(System.Windows.Controls.Page userControl, string ucName)
        {
            // Filled only from rows whose Name starts with lowercase "m". It is returned even when
            // the query fails, in which case it may be partly filled or empty.
            Dictionary<string, string> messageName = new Dictionary<string, string>();
            // Opening the connection is also inside the try, so a connection failure ends in the
            // error dialog rather than propagating to the caller.
            try
            {
                // The using blocks dispose the connection and the command when reading ends or
                // when an exception leaves them.
                using (SqlConnection conn = new SqlConnection(GlobalInfo.ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand("dbo.Language_Get", conn))
                    {

                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        // ucName is passed unchanged as @Window, so it has to match how the screen
                        // is keyed in the language rows.
                        cmd.Parameters.Add(new SqlParameter("@Window", ucName));

                        // An empty or null global language falls back to Danish here, unlike the
                        // UserControl and Window overloads.
                        if (string.IsNullOrEmpty(GlobalInfo.Userlanguage))
                        {
                            cmd.Parameters.Add(new SqlParameter("@UserLanguage", "Danish"));
                        }
                        else
                        {
                            cmd.Parameters.Add(new SqlParameter("@UserLanguage", GlobalInfo.Userlanguage));
                        }

                        // The timeout is in seconds, so the query may run for up to two minutes
                        // before a SqlException is raised and caught below.
                        cmd.CommandTimeout = 120;



                        SqlDataReader reader = null;
                        // Each row must have a Name column, holding the element or message key,
                        // and a Language column, holding the text. A missing column makes the
                        // indexer throw, which ends in the catch.
                        reader = cmd.ExecuteReader();

                        // Rows are applied in the order returned, so if two rows target the same
                        // element, the later one wins.
                        while (reader.Read())
                        {
                            // A NULL Name reads as an empty string through DBNull.ToString, so it
                            // matches no prefix and the row is skipped. Prefix tests are
                            // case-sensitive, so "TextBlock" and "textBlock" are treated
                            // differently.
                            if (reader["Name"].ToString().StartsWith("TextBlock"))
                            {
                                // FindName returns null for a name that is not registered in the
                                // page's namescope, and the null check then skips the row. A name
                                // that exists but belongs to a different element type makes the
                                // cast throw InvalidCastException, which ends the whole loop in
                                // the catch.
                                TextBlock tb = (TextBlock)userControl.FindName(reader["Name"].ToString());
                                if (tb != null)
                                {
                                    tb.Text = reader["Language"].ToString();
                                }
                            }
                            // Lowercase "m" keys are message texts for code to show later.
                            // Dictionary.Add throws on a duplicate key, so a repeated message name
                            // in one result set stops processing at that row.
                            if (reader["Name"].ToString().StartsWith("m"))
                            {

                                messageName.Add(reader["Name"].ToString(), reader["Language"].ToString());


                            }
                            if (reader["Name"].ToString().StartsWith("btn"))
                            {
                                Button btn = (Button)userControl.FindName(reader["Name"].ToString());
                                if (btn != null)
                                {
                                    btn.Content = reader["Language"].ToString();
                                }
                            }
                            // In this overload only the "cb" prefix reaches CheckBox elements; a
                            // name such as "CheckBox1" matches none of the tests here.
                            if (reader["Name"].ToString().StartsWith("cb"))
                            {

                                CheckBox cb = (CheckBox)userControl.FindName(reader["Name"].ToString());
                                if (cb != null)
                                {
                                    cb.Content = reader["Language"].ToString();
                                }

                            }
                            if (reader["Name"].ToString().StartsWith("TabItem"))
                            {

                                TabItem TabItem = (TabItem)userControl.FindName(reader["Name"].ToString());
                                if (TabItem != null)
                                {
                                    // Tab headers are upper-cased with ToUpper, which uses the
                                    // current culture, so "Orders" is shown as "ORDERS".
                                    TabItem.Header = reader["Language"].ToString().ToUpper();
                                }

                            }

                            // The "vc" prefix and the "GridViewColumn" prefix both lead to
                            // GridViewColumn objects, so either naming style works.
                            if (reader["Name"].ToString().StartsWith("vc"))
                            {

                                GridViewColumn vc = (GridViewColumn)userControl.FindName(reader["Name"].ToString());
                                if (vc != null)
                                {
                                    vc.Header = reader["Language"].ToString();
                                }

                            }
                            if (reader["Name"].ToString().StartsWith("GridViewColumn"))
                            {

                                GridViewColumn vc = (GridViewColumn)userControl.FindName(reader["Name"].ToString());
                                if (vc != null)
                                {
                                    vc.Header = reader["Language"].ToString();
                                }

                            }
                            if (reader["Name"].ToString().StartsWith("DataGridTextColumn"))
                            {

                                DataGridTextColumn vc = (DataGridTextColumn)userControl.FindName(reader["Name"].ToString());
                                if (vc != null)
                                {
                                    vc.Header = reader["Language"].ToString();
                                }

                            }

                            // Only the lowercase "label" prefix is recognised, so "Label1" would
                            // be ignored.
                            if (reader["Name"].ToString().StartsWith("label"))
                            {

                                Label lbl = (Label)userControl.FindName(reader["Name"].ToString());
                                if (lbl != null)
                                {
                                    lbl.Content = reader["Language"].ToString();
                                }

                            }
                            if (reader["Name"].ToString().StartsWith("ComboBoxItem"))
                            {

                                ComboBoxItem cbi = (ComboBoxItem)userControl.FindName(reader["Name"].ToString());
                                if (cbi != null)
                                {
                                    cbi.Content = reader["Language"].ToString();
                                }

                            }
                            if (reader["Name"].ToString().StartsWith("RadioButton"))
                            {

                                RadioButton rb = (RadioButton)userControl.FindName(reader["Name"].ToString());
                                if (rb != null)
                                {
                                    rb.Content = reader["Language"].ToString();
                                }

                            }
                            if (reader["Name"].ToString().StartsWith("Hyperlink"))
                            {

                                Hyperlink hi = (Hyperlink)userControl.FindName(reader["Name"].ToString());
                                if (hi != null)
                                {
                                    // Here Language holds a link target, not display text. new Uri
                                    // needs an absolute URI and throws UriFormatException for an
                                    // empty or relative value, which ends processing in the catch.
                                    hi.NavigateUri = new Uri(reader["Language"].ToString());
                                }

                            }
                            if (reader["Name"].ToString().StartsWith("TextBox"))
                            {

                                TextBox TB = (TextBox)userControl.FindName(reader["Name"].ToString());
                                if (TB != null)
                                {
                                    // The Text is overwritten, so applying the language replaces
                                    // anything already in these boxes.
                                    TB.Text = reader["Language"].ToString();
                                }

                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                // The dialog is shown directly, so this overload has to run on the UI thread.
                // After the dialog closes, the method still returns the dictionary.
                new View.MessageBoxCustom(ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
            }
            return messageName;
        }
        /// <summary>
        /// UserControl variant and the only asynchronous one. The prefix tests form an else-if
        /// chain, so the first matching prefix decides each row. It also recognises "CheckBox" and
        /// "DataGridTemplateColumn" names. A non-blank userlanguage argument overrides the global
        /// setting.
        /// </summary>
        public async static Task<Dictionary<string, string>> GetUserLanguage(UserControl userControl, string ucName, string userlanguage = "")
        {
            Dictionary<string, string> messageName = new Dictionary<string, string>();
            try
            {
                using (var conn = new SqlConnection(GlobalInfo.ConnectionString))
                {
                    // Open is synchronous, so the caller blocks until the connection is made; only
                    // the query execution is awaited.
                    conn.Open();

                    using (SqlCommand cmd = new SqlCommand("dbo.Language_Get", conn))
                    {

                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@Window", ucName));

                        // A whitespace-only argument counts as absent, whereas the global value is
                        // only checked for null or empty, so a whitespace global value is sent as
                        // it is. For example, userlanguage "German" is sent even when a global
                        // language is set, and userlanguage " " with an empty global language
                        // sends "English".
                        if (!string.IsNullOrWhiteSpace(userlanguage))
                        {
                            cmd.Parameters.Add(new SqlParameter("@UserLanguage", userlanguage));
                        }
                        else if (string.IsNullOrEmpty(GlobalInfo.Userlanguage))
                        {
                            cmd.Parameters.Add(new SqlParameter("@UserLanguage", "English"));
                        }
                        else
                        {
                            cmd.Parameters.Add(new SqlParameter("@UserLanguage", GlobalInfo.Userlanguage));
                        }

                        cmd.CommandTimeout = 120;



                        SqlDataReader reader = null;
                        // After this await the method continues on the captured synchronization
                        // context. When called from the UI thread, that is where the FindName
                        // calls and control updates below run.
                        reader = await cmd.ExecuteReaderAsync();

                        // Rows are then read synchronously with Read, not ReadAsync.
                        while (reader.Read())
                        {
                            if (reader["Name"].ToString().StartsWith("TextBlock"))
                            {
                                // Because of the else-if chain, a row that matches "TextBlock" is
                                // never tested against any later prefix.
                                TextBlock tb = (TextBlock)userControl.FindName(reader["Name"].ToString());
                                if (tb != null)
                                {
                                    tb.Text = reader["Language"].ToString();
                                }
                            }
                            else if (reader["Name"].ToString().StartsWith("m"))
                            {

                                messageName.Add(reader["Name"].ToString(), reader["Language"].ToString());


                            }
                            else if (reader["Name"].ToString().StartsWith("btn"))
                            {
                                Button btn = (Button)userControl.FindName(reader["Name"].ToString());
                                if (btn != null)
                                {
                                    btn.Content = reader["Language"].ToString();
                                }
                            }
                            else if (reader["Name"].ToString().StartsWith("CheckBox"))
                            {

                                // Full "CheckBox" names and the shorter "cb" names below both set
                                // a CheckBox's Content.
                                CheckBox cb = (CheckBox)userControl.FindName(reader["Name"].ToString());
                                if (cb != null)
                                {
                                    cb.Content = reader["Language"].ToString();
                                }

                            }
                            else if (reader["Name"].ToString().StartsWith("cb"))
                            {

                                CheckBox checkBox = (CheckBox)userControl.FindName(reader["Name"].ToString());
                                if (checkBox != null)
                                {
                                    checkBox.Content = reader["Language"].ToString();
                                }

                            }
                            else if (reader["Name"].ToString().StartsWith("TabItem"))
                            {

                                TabItem TabItem = (TabItem)userControl.FindName(reader["Name"].ToString());
                                if (TabItem != null)
                                {
                                    // Upper-cased with the current culture, as in the Page
                                    // variant.
                                    TabItem.Header = reader["Language"].ToString().ToUpper();
                                }

                            }

                            else if (reader["Name"].ToString().StartsWith("vc"))
                            {

                                GridViewColumn vc = (GridViewColumn)userControl.FindName(reader["Name"].ToString());
                                if (vc != null)
                                {
                                    vc.Header = reader["Language"].ToString();
                                }

                            }
                            else if (reader["Name"].ToString().StartsWith("GridViewColumn"))
                            {

                                GridViewColumn vc = (GridViewColumn)userControl.FindName(reader["Name"].ToString());
                                if (vc != null)
                                {
                                    vc.Header = reader["Language"].ToString();
                                }

                            }
                            else if (reader["Name"].ToString().StartsWith("DataGridTextColumn"))
                            {

                                DataGridTextColumn vc = (DataGridTextColumn)userControl.FindName(reader["Name"].ToString());
                                if (vc != null)
                                {
                                    vc.Header = reader["Language"].ToString();
                                }

                            }
                            else if (reader["Name"].ToString().StartsWith("DataGridTemplateColumn"))
                            {

                                // Only this overload handles DataGridTemplateColumn headers.
                                DataGridTemplateColumn vc = (DataGridTemplateColumn)userControl.FindName(reader["Name"].ToString());
                                if (vc != null)
                                {
                                    vc.Header = reader["Language"].ToString();
                                }

                            }

                            else if (reader["Name"].ToString().StartsWith("label"))
                            {

                                Label lbl = (Label)userControl.FindName(reader["Name"].ToString());
                                if (lbl != null)
                                {
                                    lbl.Content = reader["Language"].ToString();
                                }

                            }
                            else if (reader["Name"].ToString().StartsWith("ComboBoxItem"))
                            {

                                ComboBoxItem cbi = (ComboBoxItem)userControl.FindName(reader["Name"].ToString());
                                if (cbi != null)
                                {
                                    cbi.Content = reader["Language"].ToString();
                                }

                            }
                            else if (reader["Name"].ToString().StartsWith("RadioButton"))
                            {

                                RadioButton rb = (RadioButton)userControl.FindName(reader["Name"].ToString());
                                if (rb != null)
                                {
                                    rb.Content = reader["Language"].ToString();
                                }

                            }
                            else if (reader["Name"].ToString().StartsWith("Hyperlink"))
                            {

                                Hyperlink hi = (Hyperlink)userControl.FindName(reader["Name"].ToString());
                                if (hi != null)
                                {
                                    hi.NavigateUri = new Uri(reader["Language"].ToString());
                                }

                            }
                            else if (reader["Name"].ToString().StartsWith("TextBox"))
                            {

                                TextBox TB = (TextBox)userControl.FindName(reader["Name"].ToString());
                                if (TB != null)
                                {
                                    TB.Text = reader["Language"].ToString();
                                }

                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {

                // After the dialog closes, the task completes with whatever messages were
                // collected before the failure.
                new View.MessageBoxCustom(ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
            }
            return messageName;
        }
        /// <summary>
        /// Window variant. It uses independent if tests like the Page variant but recognises fewer
        /// prefixes: RadioButton, Hyperlink, TextBox and DataGridTemplateColumn rows are ignored
        /// here.
        /// </summary>
        public static Dictionary<string, string> GetUserLanguage(Window window, string ucName)
        {
            Dictionary<string, string> messageName = new Dictionary<string, string>();
            try
            {
                using (SqlConnection conn = new SqlConnection(GlobalInfo.ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand("dbo.Language_Get", conn))
                    {

                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@Window", ucName));

                        if (string.IsNullOrEmpty(GlobalInfo.Userlanguage))
                        {
                            cmd.Parameters.Add(new SqlParameter("@UserLanguage", "English"));
                        }
                        else
                        {
                            cmd.Parameters.Add(new SqlParameter("@UserLanguage", GlobalInfo.Userlanguage));
                        }

                        cmd.CommandTimeout = 120;



                        SqlDataReader reader = null;
                        reader = cmd.ExecuteReader();

                        while (reader.Read())
                        {
                            if (reader["Name"].ToString().StartsWith("TextBlock"))
                            {
                                TextBlock tb = (TextBlock)window.FindName(reader["Name"].ToString());
                                if (tb != null)
                                {
                                    tb.Text = reader["Language"].ToString();
                                }
                            }
                            if (reader["Name"].ToString().StartsWith("m"))
                            {

                                messageName.Add(reader["Name"].ToString(), reader["Language"].ToString());


                            }
                            if (reader["Name"].ToString().StartsWith("btn"))
                            {
                                Button btn = (Button)window.FindName(reader["Name"].ToString());
                                if (btn != null)
                                {
                                    btn.Content = reader["Language"].ToString();
                                }
                            }
                            if (reader["Name"].ToString().StartsWith("cb"))
                            {

                                CheckBox cb = (CheckBox)window.FindName(reader["Name"].ToString());
                                if (cb != null)
                                {
                                    cb.Content = reader["Language"].ToString();
                                }

                            }
                            if (reader["Name"].ToString().StartsWith("TabItem"))
                            {

                                TabItem TabItem = (TabItem)window.FindName(reader["Name"].ToString());
                                if (TabItem != null)
                                {
                                    // Unlike the Page and UserControl variants, tab headers keep
                                    // the casing stored in the database here.
                                    TabItem.Header = reader["Language"].ToString();
                                }

                            }

                            if (reader["Name"].ToString().StartsWith("vc"))
                            {

                                GridViewColumn vc = (GridViewColumn)window.FindName(reader["Name"].ToString());
                                if (vc != null)
                                {
                                    vc.Header = reader["Language"].ToString();
                                }

                            }
                            if (reader["Name"].ToString().StartsWith("GridViewColumn"))
                            {

                                GridViewColumn vc = (GridViewColumn)window.FindName(reader["Name"].ToString());
                                if (vc != null)
                                {
                                    vc.Header = reader["Language"].ToString();
                                }

                            }
                            if (reader["Name"].ToString().StartsWith("DataGridTextColumn"))
                            {

                                DataGridTextColumn vc = (DataGridTextColumn)window.FindName(reader["Name"].ToString());
                                if (vc != null)
                                {
                                    vc.Header = reader["Language"].ToString();
                                }

                            }

                            if (reader["Name"].ToString().StartsWith("label"))
                            {

                                Label lbl = (Label)window.FindName(reader["Name"].ToString());
                                if (lbl != null)
                                {
                                    lbl.Content = reader["Language"].ToString();
                                }

                            }
                            if (reader["Name"].ToString().StartsWith("ComboBoxItem"))
                            {

                                ComboBoxItem cbi = (ComboBoxItem)window.FindName(reader["Name"].ToString());
                                if (cbi != null)
                                {
                                    cbi.Content = reader["Language"].ToString();
                                }

                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                // Shown on the calling thread, as in the Page variant.
                new View.MessageBoxCustom(ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
            }
            return messageName;
        }
        /// <summary>
        /// Returns message texts only and touches no UI element; the default language is Danish.
        /// </summary>
        public static Dictionary<string, string> GetUserLanguage(string ucName)
        {
            // Uses the same query and the same language selection as the Page variant, but keeps
            // only "m" rows; rows with any other name are read and dropped.
            Dictionary<string, string> messageName = new Dictionary<string, string>();
            try
            {
                using (SqlConnection conn = new SqlConnection(GlobalInfo.ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand("dbo.Language_Get", conn))
                    {

                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@Window", ucName));
                        if (string.IsNullOrEmpty(GlobalInfo.Userlanguage))
                        {
                            cmd.Parameters.Add(new SqlParameter("@UserLanguage", "Danish"));
                        }
                        else
                        {
                            cmd.Parameters.Add(new SqlParameter("@UserLanguage", GlobalInfo.Userlanguage));
                        }
                        cmd.CommandTimeout = 120;



                        SqlDataReader reader = null;
                        reader = cmd.ExecuteReader();

                        while (reader.Read())
                        {
                            if (reader["Name"].ToString().StartsWith("m"))
                            {

                                // A duplicate "m" name throws here, as in the other overloads, and
                                // ends the loop.
                                messageName.Add(reader["Name"].ToString(), reader["Language"].ToString());


                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                // Dispatcher.Invoke runs the dialog on the UI thread and waits for it to close, so
                // this overload can be called from a background thread. Application.Current must
                // exist for this line to work.
                Application.Current.Dispatcher.Invoke(() => new View.MessageBoxCustom(ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog());
            }
            return messageName;
        }
    }
}
