/*
 * Provides a window that prints in three ways, each after the user confirms a print dialog. The
 * XAML flow document is printed page by page, the XAML canvas is printed as one visual, and a
 * receipt is built in code from a DataTable. The receipt is a logo, a header line and one text
 * line per row, stacked in a panel and sized to the printer's printable area.
 */
using Ixbenix.Helper;

using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Ixbenix.Pages
{
    public partial class Print : Window
    {


        public Print()
        {
            InitializeComponent();
      
        }

        private void PrintMenu_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog pd = new PrintDialog();

            if (pd.ShowDialog() == true)
            {
                // The cast exposes the flow document's paginator, so the content is split into
                // pages that fit the chosen printer.
                pd.PrintDocument(((IDocumentPaginatorSource)flowDocument).DocumentPaginator,
                        "Flow Document Print Job");
            }
        }

        private void PrintClick(object sender, RoutedEventArgs e)
        {
            PrintDialog pd = new PrintDialog();
            if (pd.ShowDialog() == true)
            {


                // PrintVisual sends the canvas as a single image with no pagination, so anything
                // beyond one page is not printed.
                pd.PrintVisual(this._PrintCanvas, "My Canvas");
            }
        }



        public void PrintSomethingNew(DataTable dataTable)
        {
            StackPanel outerStackPanel = new StackPanel();
            DBConnection dBConnection = new DBConnection();

            PrintDialog printDlg = new PrintDialog();
            // The receipt is built only after the dialog is confirmed; cancelling prints nothing.
            if (printDlg.ShowDialog() == true)
            {
                outerStackPanel.Margin = new Thickness(15);

                Image image = new Image();
                image.Width = 100;
                image.Height = 100;
                image.Stretch = Stretch.Uniform;
                BitmapImage imageSource = new BitmapImage(new Uri("C:\\logo.png"));
                image.Source = imageSource;

                outerStackPanel.Children.Add(image);

                TextBlock headerText = new TextBlock();
                headerText.Text = "Quantity     Description     Enhedspris     Total";
                headerText.TextAlignment = TextAlignment.Left;
                outerStackPanel.Children.Add(headerText);

                //PRINT RECIPIT DESCRIPTION
                TextBlock rowsText = new TextBlock();
                rowsText.TextAlignment = TextAlignment.Left;




                // Each row needs at least five columns, because the indexer throws otherwise.
                // Columns 0, 2, 3 and 4 are written in that order and column 1 is skipped.
                foreach (DataRow row in dataTable.Rows)
                {
                    rowsText.Text += row[0].ToString();

                    rowsText.Text +=   "           " + row[2].ToString();


                    rowsText.Text += "           " + row[3].ToString();
                    rowsText.Text += "           " + row[4].ToString();

                    rowsText.Text += "\n";
                }
                outerStackPanel.Children.Add(rowsText);


                // The panel is never shown in a window, so Measure and Arrange must run to give it
                // a layout size before it is printed.
                outerStackPanel.Measure(new Size(printDlg.PrintableAreaWidth, printDlg.PrintableAreaHeight));
                outerStackPanel.Arrange(new Rect(new Point(0, 0), outerStackPanel.DesiredSize));

                printDlg.PrintVisual(outerStackPanel, "AGreatImage.");
            }
        }
    }
}
