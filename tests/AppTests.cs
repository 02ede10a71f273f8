/*
 * Starts the host as a separate dotnet process, feeds it taps on standard input and compares what
 * it prints on standard output with the screens the packing list should show.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the host as a user does and reads its screen.
    /// </summary>
    public class AppTests
    {
        private static readonly string Host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
        private static readonly string Page = Path.Combine(AppContext.BaseDirectory, "essentials.html");

        /// <summary>
        /// Writing every tap and then closing standard input makes the host's ReadLine return null
        /// after the last tap, so the host raises Closing and exits; ReadToEnd then collects every
        /// screen it printed.
        /// </summary>
        private static string Run(string taps, params string[] command)
        {
            ProcessStartInfo start = new ProcessStartInfo(command[0], command.Skip(1)) { RedirectStandardInput = true, RedirectStandardOutput = true };
            using Process host = Process.Start(start);
            host.StandardInput.Write(taps);
            host.StandardInput.Close();
            return host.StandardOutput.ReadToEnd();
        }

        [Fact]
        public void ListLoads()
        {
            Assert.Equal("Clothes\n1 [ ] shirt.png Shirt\n2 [ ] socks.png Socks\n"
                + "Equipment\n3 [ ] tent.png Tent\n4 [ ] torch.png Torch\n"
                + "Hygiene\n5 [ ] brush.png Toothbrush\n6 [ ] soap.png Soap\n"
                + "Health\n7 [ ] plasters.png Plasters\n8 [ ] pills.png Pills\n"
                + "Electronics\n9 [ ] charger.png Charger\n10 [ ] adapter.png Adapter\n"
                + "Money and documents\n11 [ ] passport.png Passport\n12 [ ] cash.png Cash\n\nApp closed.\n", Run("", "dotnet", Host, Page));
        }

        [Fact]
        public void TapsToggleRows()
        {
            // Each screen ends with a blank line, so screens[0] is the opening screen and
            // screens[n] is the one printed after the nth tap.
            string[] screens = Run("1\n2\n1\n1\n", "dotnet", Host, Page).Split("\n\n");
            Assert.Contains("1 [x] shirt.png", screens[1]);
            Assert.Contains("1 [ ] shirt.png", screens[3]);
            Assert.Contains("2 [x] socks.png", screens[3]);
            Assert.Equal(screens[3], screens[4]);
        }

        [Fact]
        public void ConnectionFailuresAreReported()
        {
            // unshare -n runs the host with no network and no page file, so no local site is
            // served; the http_proxy case keeps the network but sends requests to loopback port 1.
            Assert.Equal("No Connection!\nApp closed.\n", Run("", "unshare", "-n", "dotnet", Host));
            Assert.StartsWith("Download failed!\nClothes\n", Run("", "env", "http_proxy=http://127.0.0.1:1", "dotnet", Host));
        }

        [Fact]
        public void PageWithoutListEndsApp()
        {
            string page = Path.Combine(AppContext.BaseDirectory, "broken.html");
            File.WriteAllText(page, "<div class=\"column grid_8\"><img id=\"im1\" src=\"a.png\"></div>");
            // Expects empty output: an exception rethrown by the first RunUiThread ends the host
            // before its first screen is printed and before Closing can print App closed.
            Assert.Equal("", Run("1\n", "dotnet", Host, page));
        }
    }
}
