/*
 * Shows a packing checklist taken from a web page. On load the page checks for a network and
 * downloads the HTML asynchronously. The completion handler parses it with HtmlAgilityPack, builds
 * a PackItemModel list for each index in _groupPositions and binds it to a ListBox. Tapping an
 * entry toggles its checked state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using HtmlAgilityPack;
using Microsoft.Phone.Controls;
using VisualPackingList.Models;

namespace VisualPackingList
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// These are section positions, matched by order among the grid_8 and grid_4 divs, so
        /// positions 4, 6 and 7 are skipped. A value with no case in the switch has its items built
        /// and then dropped.
        /// </summary>
        private int[] _groupPositions = { 0, 1, 2, 3, 5, 8 };

        public MainPage()
        {
            InitializeComponent();
            Loaded += MainPage_Loaded;
        }

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (!NetworkInterface.GetIsNetworkAvailable()) { 
                MessageBox.Show("No Connection!"); 
                // With no network the page goes back if it can; otherwise the app terminates.
                if (NavigationService.CanGoBack) NavigationService.GoBack(); else Application.Current.Terminate(); 
                return; 
            }
            WebClient client = new WebClient();
            client.DownloadStringCompleted += Client_DownloadStringCompleted;
            client.DownloadStringAsync(new Uri("http://www.visualpackinglist.com/?essentials=1"));
        }

        private void Client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // A failed or cancelled download leaves the loading text showing and binds no lists.
            if (e.Error != null || e.Cancelled) { MessageBox.Show("Download failed!"); return; }
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(e.Result);
            // The search covers only the first div whose class is exactly "column grid_12". First
            // throws if the page has no such div.
            IEnumerable<HtmlNode> nodes = doc.DocumentNode.Descendants("div").Where(x => x.GetAttributeValue("class", "") == "column grid_12").First().Descendants();

            for (int i = 0; i < _groupPositions.Length; i++)
            {
                List<PackItemModel> items = GetItems(nodes, _groupPositions[i]);
                switch (_groupPositions[i])
                {
                    case 0:
                        _clothes.ItemsSource = items;
                        break;
                    case 1:
                        _equipments.ItemsSource = items;
                        break;
                    case 2:
                        _hygiene.ItemsSource = items;
                        break;
                    case 3:
                        _health.ItemsSource = items;
                        break;
                    case 5:
                        _electronics.ItemsSource = items;
                        break;
                    case 8:
                        _moneyAndDocs.ItemsSource = items;
                        break;
                }
            }

            _loadingText.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The gridNum-th "column grid_8" div supplies the images and the gridNum-th "column
        /// grid_4" div supplies the spans. Each image is paired with a span by id number. For
        /// example, gridNum 2 reads the third div of each kind.
        /// </summary>
        static List<PackItemModel> GetItems(IEnumerable<HtmlNode> nodes, int gridNum)
        {
            List<PackItemModel> items = nodes.Where(x => x.GetAttributeValue("class", "") == "column grid_8")
                                             .ElementAt(gridNum)
                                             .Descendants("img")
                                             .Select(image => new PackItemModel
                                             {
                                                 Uri = image.GetAttributeValue("src", ""),
                                                 IDImg = int.Parse(image.GetAttributeValue("id", "").Substring(2))
                                             }).ToList();

            // Both parsers drop the first two characters of the id and parse the rest as an int,
            // so an image and its span must share that numeric tail.
            var descriptions = nodes.Where(x => x.GetAttributeValue("class", "") == "column grid_4")
                                    .ElementAt(gridNum)
                                    .Descendants("span")
                                    .Select(span => new
                                    {
                                        ID = int.Parse(span.GetAttributeValue("id", "").Substring(2)),
                                        Description = span.InnerText
                                    }).ToList();

            for (int i = 0; i < items.Count; i++)
            {
                PackItemModel item = items[i];
                // First throws when no span has the image's number; if several spans share that
                // number, the first one is used.
                item.Description = descriptions.Where(x => x.ID == item.IDImg).First().Description;
            }
            return items;
        }

        private void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Flipping IsChecked raises PropertyChanged, so the bound entry redraws.
            ListBox box = sender as ListBox;
            (box.SelectedItem as PackItemModel).IsChecked = !(box.SelectedItem as PackItemModel).IsChecked;
        }
    }
}
