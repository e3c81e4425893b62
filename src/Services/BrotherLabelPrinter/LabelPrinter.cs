using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.View;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;

namespace Ixbenix.Services.BrotherLabelPrinter
{
    public class LabelPrinter
    {
        public void PrintLabelUsingTemplate62x100(string name, string ingredients, string allergyProducts, string templatePath, int qty)
        {
            // Starts as null so the finally block closes only a document that was created.
            bpac.Document brotherLabel = null;

            try
            {
                // Create a new Brother label print object; without the b-PAC SDK this throws and
                // the message below asks for it.
                brotherLabel = (bpac.Document)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("B940C105-7F01-46FE-BF41-E040B9BDA83D")));
                // Open the label template
                if (brotherLabel.Open(templatePath))
                {
                    brotherLabel.SetPrinter(GlobalInfo.CompanyInfo.LabelPrinter100mm, true); // Set the printer name

                    // The fields are filled and printed only when the template has an "ItemText"
                    // object; otherwise nothing prints and no message is shown.
                    if (brotherLabel.GetObject("ItemText") != null)
                    {
                        brotherLabel.GetObject("ItemName").Text = name;
                        brotherLabel.GetObject("ItemText").Text = ingredients;
                        brotherLabel.GetObject("AllergyProducts").Text = allergyProducts;
                        // Sets the document's media to the one the printer reports, so the
                        // template matches the loaded roll.
                        brotherLabel.SetMediaByName(brotherLabel.Printer.GetMediaName(), true);
                        brotherLabel.StartPrint("", bpac.PrintOptionConstants.bpoDefault);
                        brotherLabel.PrintOut(qty, bpac.PrintOptionConstants.bpoDefault);
                        brotherLabel.EndPrint();
                    }
                   
                }
            }
            catch (Exception ex)
            {
                // Handle any printing errors
                new MessageBoxCustom("Please install the Brother SDK from this path: C:\\livetecpos\\Common\\SetupFiles\\bsdkw34013_64us"  + Environment.NewLine+ ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
            finally
            {
                brotherLabel?.Close();
            }
        }
        public void PrintTableUsingTemplate62x100(string name, List<NutritionalFactModel> items, string templatePath, int qty)
        {
            bpac.Document brotherLabel = null;
            try
            {
                
                // Create a new Brother label print object
                brotherLabel = (bpac.Document)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("B940C105-7F01-46FE-BF41-E040B9BDA83D")));

                // Open the label template
                if (brotherLabel.Open(templatePath))
                {
                    brotherLabel.GetObject("ItemName").Text = name;
                    int counter = 13;
                    for (int i = 0; i < items.Count; i++)
                    {
                        brotherLabel.SetText(counter--, items[i].Value + " " + items[i].Unit);
                        brotherLabel.SetText(counter--, items[i].Name);



                    }
                    // Item pairs fill template slots from 13 downward, so seven items use all
                    // fourteen slots. The slots below are then blanked. For example, three items
                    // fill 13 to 8, and 0 to 7 are cleared.
                    for (int i = 0; i <= counter; i++)
                    {
                        brotherLabel.SetText(i, "");
                    }
                        brotherLabel.StartPrint("", bpac.PrintOptionConstants.bpoDefault);
                        brotherLabel.PrintOut(qty, bpac.PrintOptionConstants.bpoDefault);
                        brotherLabel.EndPrint();

                    
                }
                else
                {
                    Console.WriteLine("Failed to open template.");
                }

            }
            catch (Exception ex)
            {
                // Handle any printing errors
                new MessageBoxCustom("Please install the Brother SDK from this path: C:\\livetecpos\\Common\\SetupFiles\\bsdkw34013_64us" + Environment.NewLine + ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
            finally
            {
                brotherLabel?.Close();
            }
        }

        public static void PrintTest(string ingredients, int labelCount)
        {
            try
            {
                string textFormat = "Consolas";

                float textSize = 10;
                Font normalFont = new Font(textFormat, textSize, FontStyle.Regular);
                Font boldFont = new Font(textFormat, textSize, FontStyle.Bold);

                PrintDocument printDocument = new PrintDocument
                {
                    PrinterSettings = { PrinterName = GlobalInfo.CompanyInfo.LabelPrinter100mm }
                };
                printDocument.PrintPage += (sender, e) =>
                {
                    int lineSpacing = 30;
                    PointF position = new PointF(5, 5); // Top margin
                    e.Graphics.DrawString("Title: " + GlobalInfo.EvmeBexPosLicense, boldFont, Brushes.Black, position);


                    position.Y += lineSpacing;
                    e.Graphics.DrawString(ingredients, normalFont, Brushes.Black, position);
                };

                printDocument.Print();
            }
            catch (Exception ex)
            {

                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        public void PrintOnSmallLabel29x90(string itemName, string ingredients, List<string> allergyWords, int labelCount)
        {
            string textFormat = "Consolas";
            float initialFontSize = 20;
            Font normalFont = new Font(textFormat, initialFontSize, FontStyle.Regular);
            Font boldFont = new Font(textFormat, initialFontSize, FontStyle.Bold);
            Font itemNameFont = new Font(textFormat, 12, FontStyle.Bold);

            float printableWidthMM = 90; // 90mm
            float printableHeightMM = 29; // 29mm
            float dpi = 96;
            // Converts millimetres to 96-dpi pixels: 90 mm gives about 340 px, and 29 mm gives
            // about 110 px.
            float printableWidth = printableWidthMM * dpi / 25.4f;
            float printableHeight = printableHeightMM * dpi / 25.4f;

            // Create a PrintDocument and set its PrinterName to the 29mm label printer
            PrintDocument printDocument = new PrintDocument
            {
                PrinterSettings = { PrinterName = GlobalInfo.CompanyInfo.LabelPrinter29mm, Copies = (short)labelCount }
            };

            // Subscribe to the PrintPage event
            printDocument.PrintPage += (sender, e) =>
            {
                // Get the graphics object
                Graphics g = e.Graphics;

                // Set the printable area rectangle
                RectangleF printableArea = new RectangleF(5, 5, printableWidth - 10, printableHeight - 10); // 5 pixel margin

                // Set the starting point for printing the ingredients
                PointF currentPoint = new PointF(printableArea.X, printableArea.Y);

                // Measure the size of the remaining text
                float fontSize = initialFontSize;
                // Steps down by 0.5 points from 20 until the ingredients fit the area. The loop
                // stops at 5 without measuring that size.
                while (fontSize > 5f)
                {
                    normalFont = new Font(textFormat, fontSize, FontStyle.Regular);
                    boldFont = new Font(textFormat, fontSize, FontStyle.Bold);
                    SizeF remainingTextSize = g.MeasureString(ingredients, normalFont, (int)printableArea.Width);

                    // If the text fits within the printable area, break out of the loop
                    if (remainingTextSize.Width <= printableArea.Width && remainingTextSize.Height <= printableArea.Height)
                    {
                        break;
                    }

                    // Decrease the font size and try again
                    fontSize -= 0.5f;
                }

                // Break the ingredients into words
                string[] words = ingredients.Split(new[] { ' ', ',', '.' }, StringSplitOptions.RemoveEmptyEntries);

                // Print the ingredient words
                float x = printableArea.X, y = currentPoint.Y;


                // Print the item name
                g.DrawString(itemName + " : ", itemNameFont, Brushes.Black, x, y);
                // The ingredient words start right after the name and a 5 px gap, on the same
                // line.
                SizeF wordSize = g.MeasureString(itemName + " ", itemNameFont);
                x += wordSize.Width + 5; // Add a space after the item name
                                       // Apply the highlighting to the allergy information

                foreach (var word in words)
                {
                    // The match is a case-insensitive substring test, so an allergy word "milk"
                    // also marks "buttermilk".
                    bool isAllergy = allergyWords.Any(allergy => word.IndexOf(allergy, StringComparison.OrdinalIgnoreCase) >= 0);
                    Font wordFont = isAllergy ? boldFont : normalFont;

                    wordSize = g.MeasureString(word + " ", wordFont);
                    if (x + wordSize.Width > printableArea.Right)
                    {
                        x = printableArea.X; // Reset the X coordinate to the beginning of the line
                        // Lines advance by the font size plus 5, not by the measured text height.
                        y += fontSize + 5; // Move to the next line
                    }

                    g.DrawString(isAllergy ? word.ToUpper() : word + " ", wordFont, Brushes.Black, x, y);
                    x += wordSize.Width;
                }
            };

            // Start the printing process
            printDocument.Print();
        }

        public void Print62x100(string itemName, string ingredients, List<string> allergyWords, int labelCount)
        {
            string textFormat = "Consolas";
            float initialFontSize = 20;
            Font normalFont = new Font(textFormat, initialFontSize, FontStyle.Regular);
            Font boldFont = new Font(textFormat, initialFontSize, FontStyle.Bold);

            float printableWidthMM = 100; // 100mm
            float printableHeightMM = 62; // 62mm
            float dpi = 96;
            // 100 mm gives about 378 px, and 62 mm gives about 234 px.
            float printableWidth = printableWidthMM * dpi / 25.4f;
            float printableHeight = printableHeightMM * dpi / 25.4f;

            // Each label is printed as its own job, with a new PrintDocument each time.
            for (int counter = 0; counter < labelCount; counter++)
            {
            // Create a PrintDocument and set its PrinterName to the 100mm label printer
                PrintDocument printDocument = new PrintDocument
                {
                    PrinterSettings = { PrinterName = GlobalInfo.CompanyInfo.LabelPrinter100mm }
                };
                printDocument.PrintPage += (sender, e) =>
                {
                    // Get the graphics object
                    Graphics g = e.Graphics;
                    // Set the printable area rectangle
                    RectangleF printableArea = new RectangleF(5, 5, printableWidth - 10, printableHeight - 10); // 5 pixel margin
                    int lineSpacing = 30;
                    // Set the starting point for printing the ingredients
                    PointF currentPoint = new PointF(printableArea.X, printableArea.Y);
                    // Draw the item name
                    g.DrawString(itemName, boldFont, Brushes.Red, currentPoint);
                    // The ingredients start 30 px below the name.
                    currentPoint.Y += lineSpacing;
                    // Measure the size of the remaining text
                    float fontSize = initialFontSize;
                    while (fontSize > 5f)
                    {
                        normalFont = new Font(textFormat, fontSize, FontStyle.Regular);
                        boldFont = new Font(textFormat, fontSize, FontStyle.Bold);
                        SizeF remainingTextSize = g.MeasureString(ingredients, normalFont, (int)printableArea.Width);

                        // If the text fits within the printable area, break out of the loop
                        if (remainingTextSize.Width <= printableArea.Width && remainingTextSize.Height <= printableArea.Height)
                        {
                            break;
                        }

                        // Decrease the font size and try again
                        fontSize -= 0.5f;
                    }

                    // Break the ingredients into words
                    string[] words = ingredients.Split(new[] { ' ', ',', '.' }, StringSplitOptions.RemoveEmptyEntries);

                    // Print the ingredient words
                    float x = printableArea.X, y = currentPoint.Y;

                    foreach (var word in words)
                    {
                        bool isAllergy = allergyWords.Any(allergy => word.IndexOf(allergy, StringComparison.OrdinalIgnoreCase) >= 0);
                        Font wordFont = isAllergy ? boldFont : normalFont;

                        SizeF wordSize = g.MeasureString(word + " ", wordFont);
                        if (x + wordSize.Width > printableArea.Right)
                        {
                            x = printableArea.X; // Reset the X coordinate to the beginning of the line
                            y += fontSize + 5; // Move to the next line
                        }


                        g.DrawString(word + " ", wordFont, Brushes.Black, x, y);
                        x += wordSize.Width;
                    }

                };

                // Start the printing process
                printDocument.Print();
            }
        }

        public void Print62x29(string itemName, string ingredients, List<string> allergyWords, int labelCount)
        {
            // Line breaks become spaces so the name draws as one line across the rotated label.
            itemName = itemName.Replace("\r\n", " ").Replace("\n", " ");
            string textFormat = "Consolas";
            float initialFontSize = 20;
            Font normalFont = new Font(textFormat, initialFontSize, FontStyle.Regular);
            Font boldFont = new Font(textFormat, initialFontSize, FontStyle.Bold);

            float printableWidthMM = 29; // 29mm
            float printableHeightMM = 62; // 62mm
            float dpi = 96;
            float printableWidth = printableWidthMM * dpi / 25.4f;
            float printableHeight = printableHeightMM * dpi / 25.4f;

            for (int counter = 0; counter < labelCount; counter++)
            {
                // Create a PrintDocument and set its PrinterName to the 29mm label printer
                PrintDocument printDocument = new PrintDocument
                {
                    PrinterSettings = { PrinterName = GlobalInfo.CompanyInfo.LabelPrinter29mm }
                };
                printDocument.PrintPage += (sender, e) =>
                {
                    Graphics g = e.Graphics;

                    // Shifts the origin by the label width and turns the drawing 90 degrees, so
                    // the text runs along the 62 mm length. The printable area below therefore
                    // swaps width and height.
                    g.TranslateTransform(printableWidth, 0);
                    g.RotateTransform(90);
                    // Set the printable area rectangle
                    RectangleF printableArea = new RectangleF(5, 5, printableHeight - 10, printableWidth - 10); // 5 pixel margin
                    int lineSpacing = 30;
                    // Set the starting point for printing the ingredients
                    PointF currentPoint = new PointF(printableArea.X, printableArea.Y + 10);
                    // Draw the item name
                    float fontSize = initialFontSize;
                    SizeF remainingTextSize;
                    do
                    {
                        // The fonts from the previous pass are disposed before new ones replace
                        // them.
                        normalFont.Dispose();
                        boldFont.Dispose();
                        normalFont = new Font(textFormat, fontSize, FontStyle.Regular);
                        boldFont = new Font(textFormat, fontSize, FontStyle.Bold);
                        remainingTextSize = g.MeasureString(ingredients, normalFont, (int)printableArea.Width);
                        fontSize -= 0.5f;
                    } while ((remainingTextSize.Width > printableArea.Width || remainingTextSize.Height > printableArea.Height) && fontSize > 5f);
                    // The loop has gone one step below the size that was measured last.
                    fontSize += 0.5f;

                    normalFont.Dispose();
                    boldFont.Dispose();
                    normalFont = new Font(textFormat, fontSize, FontStyle.Regular);
                    boldFont = new Font(textFormat, fontSize, FontStyle.Bold);
                    // The item name uses the same fitted size as the ingredients.
                    var smallItemNameFont = new Font(textFormat, fontSize, FontStyle.Bold);

                    g.DrawString(itemName, smallItemNameFont, Brushes.Red, currentPoint);
                    currentPoint.Y += lineSpacing - 15;
                    // Break the ingredients into words
                    string[] words = ingredients.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    // Print the ingredient words
                    float x = printableArea.X, y = currentPoint.Y;

                    foreach (var word in words)
                    {
                        if (string.IsNullOrWhiteSpace(word))
                        {
                            x += g.MeasureString(word, normalFont).Width;
                            continue;
                        }
                        bool isAllergy = allergyWords.Any(allergy => word.IndexOf(allergy, StringComparison.OrdinalIgnoreCase) >= 0);
                        Font wordFont = isAllergy ? boldFont : normalFont;

                        SizeF wordSize = g.MeasureString(word, wordFont);
                        if (x + wordSize.Width > printableArea.Right)
                        {
                            x = printableArea.X; // Reset the X coordinate to the beginning of the line
                            y += fontSize + 5; // Move to the next line
                        }


                        g.DrawString(isAllergy ? word.ToUpper() : word, wordFont, Brushes.Black, x, y);
                        x += wordSize.Width;
                    }

                };

                // Start the printing process
                printDocument.Print();
            }
        }

        public void ConfigureAndPrint(string printerName, int labelWidth, int labelHeight)
        {
        }

        public void PrintTablePage(string name, List<NutritionalFactModel> items, string templatePath, int labelCount)
        {
            // Constants for label size
            float printableWidthMM = 24; // 24mm
            float printableHeightMM = 60; // 60mm
            float dpi = 96;
            // 24 mm gives about 91 px, and 60 mm gives about 227 px.
            float printableWidth = printableWidthMM * dpi / 25.4f;
            float printableHeight = printableHeightMM * dpi / 25.4f;

            // Create a PrintDocument and set its PrinterName to the 29mm label printer
            for (int counter = 0; counter < labelCount; counter++)
            {
                PrintDocument printDocument = new PrintDocument
                {
                    DefaultPageSettings = { PaperSize = new PaperSize("Custom", 244, 114) }, // 62mm by 29mm in hundredths of an inch
                    PrinterSettings = { PrinterName = GlobalInfo.CompanyInfo.LabelPrinter29mm }
                };

                // Subscribe to the PrintPage event
                printDocument.PrintPage += (sender, e) =>
                {
                    // One extra row holds the column header. With 4 items that makes 5 rows, each
                    // (226.8 − 20) / 5 ≈ 41.4 px high.
                    int rows = items.Count() + 1;
                    int columns = 2;
                    // Calculate dimensions of the table
                    float rowHeight = (printableHeight - 20) / rows; // Adjust for header
                    float columnWidth = printableWidth / columns;

                    // Draw name as header with increased font size
                    Font headerFont = new Font("Arial", 12, FontStyle.Bold);
                    SizeF nameSize = e.Graphics.MeasureString(name, headerFont);

                    // Adjust font size if needed
                    while (nameSize.Width > printableWidth && headerFont.Size > 5)
                    {
                        headerFont = new Font(headerFont.FontFamily, headerFont.Size - 1, FontStyle.Bold);
                        nameSize = e.Graphics.MeasureString(name, headerFont);
                    }

                    float tableHeaderHeight = nameSize.Height;
                    e.Graphics.DrawString(name, headerFont, Brushes.Black, 0, 0); // Positioned at the top

                    // Draw table border and lines below the header
                    float tableTop = tableHeaderHeight + 5;
                    // The border encloses every row, starting just under the name header.
                    e.Graphics.DrawRectangle(Pens.Black, 0, tableTop, printableWidth, rowHeight * rows);

                    // Draw horizontal lines
                    for (int i = 1; i < rows; i++)
                    {
                        float lineY = tableTop + i * rowHeight;
                        e.Graphics.DrawLine(Pens.Black, 0, lineY, printableWidth, lineY);
                    }

                    // Draw vertical lines
                    for (int i = 1; i < columns; i++)
                    {
                        float x = i * columnWidth;
                        e.Graphics.DrawLine(Pens.Black, x, tableTop, x, tableTop + rowHeight * rows);
                    }

                    var y = 0;
                    // Print the table content
                    DrawTextInCell(e.Graphics, "Name", 0 * columnWidth, tableTop + (y * rowHeight), columnWidth, rowHeight);
                    DrawTextInCell(e.Graphics, "100 GR indeholder", 1 * columnWidth, tableTop + (y * rowHeight), columnWidth, rowHeight);
                    foreach (var item in items)
                    {
                        y = y + 1;
                        DrawTextInCell(e.Graphics, item.Name, 0 * columnWidth,  tableTop + (y * rowHeight), columnWidth, rowHeight);
                        DrawTextInCell(e.Graphics, item.Value.ToString(), 1 * columnWidth, tableTop + (y * rowHeight), columnWidth, rowHeight);
                    }

                };

                // Start the printing process
                printDocument.Print();
            }
        }

        private static void DrawTextInCellOld(Graphics graphics, string text, float x, float y, float width, float height)
        {
            // Set the initial font size
            Font font = new Font("Arial", 12);
            SizeF textSize = graphics.MeasureString(text, font);

            while ((textSize.Width > width - 5 || textSize.Height > height - 5) && font.Size > 5)
            {
                // Decrease font size until text fits within the cell dimensions or minimum font size is reached
                font = new Font(font.FontFamily, font.Size - 1);
                textSize = graphics.MeasureString(text, font);
            }

            // Calculate new position based on adjusted font size
            float textX = x + (width - textSize.Width) / 2; // Center horizontally
            float textY = y + (height - textSize.Height) / 2; // Center vertically

            // Draw the text inside the cell with adjusted position and font size
            graphics.DrawString(text, font, Brushes.Black, textX, textY);
        }

        private static void DrawTextInCell(Graphics graphics, string text, float x, float y, float width, float height)
        {
            // Set the initial font size
            Font font = new Font("Arial", 12);
            SizeF textSize = graphics.MeasureString(text, font);

            // The font shrinks in 1-point steps until the text fits with 5 px to spare or reaches
            // 5 points.
            while ((textSize.Width > width - 5 || textSize.Height > height - 5) && font.Size > 5)
            {
                // Decrease font size until text fits within the cell dimensions or minimum font size is reached
                font = new Font(font.FontFamily, font.Size - 1);
                textSize = graphics.MeasureString(text, font);
            }

            // Check if the text size exceeds the width of the cell
            if (textSize.Width > width - 5)
            {
                // Wrap the text to fit within the cell
                var stringFormat = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                var rect = new RectangleF(x, y, width, height);
                graphics.DrawString(text, font, Brushes.Black, rect, stringFormat);
            }
            else
            {
                // Calculate new position based on adjusted font size
                float newX = x + (width - textSize.Width) / 2; // Center horizontally
                float newY = y + (height - textSize.Height) / 2; // Center vertically

                // Draw the text inside the cell with adjusted position and font size
                graphics.DrawString(text, font, Brushes.Black, newX, newY);
            }
        }

    }
}
