// Stands in for the phone: starts the app as the phone does, prints its screen to standard output
// and takes each line of standard input that holds a row number as a tap on that row.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Shell;
using VisualPackingList;

namespace Host
{
    public static class Program
    {
        private static readonly List<(ListBox Box, object Item)> _rows = new List<(ListBox, object)>();

        public static void Main(string[] args)
        {
            if (args.Length > 0)
                Site.Serve(File.ReadAllBytes(args[0]));
            App app = new App();
            PhoneApplicationService.Current.Closing += (sender, e) =>
            {
                Console.WriteLine("App closed.");
                Environment.Exit(0);
            };
            PhoneApplicationService.Current.RaiseLaunching();
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            string line = "";
            do
            {
                // A row number taps that row; the first round shows the screen as the app opens.
                if (int.TryParse(line, out int number) && number >= 1 && number <= _rows.Count)
                    _rows[number - 1].Box.SelectedItem = _rows[number - 1].Item;
                else if (line != "")
                    continue;
                app.RunUiThread();
                _rows.Clear();
                Print(app.RootVisual);
                Console.WriteLine();
            }
            while ((line = Console.ReadLine()) != null);
            PhoneApplicationService.Current.RaiseClosing();
        }

        /// <summary>
        /// Prints each visible TextBlock and each list row, numbered across the page.
        /// </summary>
        private static void Print(FrameworkElement element)
        {
            if (element == null || element.Visibility == Visibility.Collapsed)
                return;
            if (element is TextBlock text)
                Console.WriteLine(text.Text);
            if (element is ListBox box)
            {
                foreach (FrameworkElement row in box.Rows)
                {
                    _rows.Add((box, row.DataContext));
                    Console.WriteLine(_rows.Count + " " + string.Join(" ", row.Parts.Select(Cell)));
                }
                return;
            }
            foreach (FrameworkElement part in element.Parts)
                Print(part);
        }

        private static object Cell(FrameworkElement part)
        {
            return part switch
            {
                CheckBox box => box.IsChecked == true ? "[x]" : "[ ]",
                Image image => image.Source,
                _ => ((TextBlock)part).Text
            };
        }
    }
}
