// The launcher's program: starts the app on the stand-in Android host and lets the user work its screen.
//   dotnet run --project stubs/BrasaRex.Launcher -- [--data <folder>] [deep link]
// Commands (one a line): tap <text or x:Name> | type <entry> <text> | pick <picker> <item> | scroll [<name>] | back | show | quit
//   | grant <permission> (the user grants a permission group, e.g. Camera or Location, as in the phone's settings)
//   | swipe [<carousel>] left|right (a finger swipes a carousel: left to the next item, right to the one before)
//   | locate <latitude> <longitude> (the phone's position, as an emulator is given one)
//   | scan <text> (the camera sees a QR code or barcode with this text; \r \n \t \\ in it stand for those characters)
//   | web <address> (the page in the app's web view goes to this address, as a link tapped in it)
//   | push key=value ... (Firebase delivers a message with this data; a value with spaces in "..." or '...')
//   | tap notification [title or button] (the user taps a notification that the app posted)
//   | touch fingerprint | touch other (a finger on the fingerprint sensor: the enrolled one, or one not enrolled)
// An entry, picker or target with spaces in its name is written in double quotes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.OS;
using Environment = System.Environment;

namespace BrasaRex.Launcher
{
    static class Program
    {
        static int Main(string [] args)
        {
            string data = Environment.GetEnvironmentVariable("BRASAREX_DATA_DIR");
            if (string.IsNullOrEmpty(data))
                data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrasaRex");
            string link = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args [i] == "--data" && i + 1 < args.Length)
                    data = args [++i];
                else
                    link = args [i];
            }
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Console.Error.WriteLine("The app stopped: " + e.ExceptionObject);

            bool quit = false, step = false;
            try
            {
                var host = Host.Start(data, link);
                host.Notice += Console.WriteLine;
                var main = new Handler(Looper.MainLooper);
                bool echo = Console.IsInputRedirected;
                var shownOnce = new AutoResetEvent(false);
                new Thread(() =>
                {
                    string line;
                    while (shownOnce.WaitOne() && (line = Console.ReadLine()) != null)
                    {
                        string command = line;
                        main.Post(() =>
                        {
                            if (echo)
                                Console.WriteLine("> " + command);
                            quit = !Run(host, command);
                            step = true;
                        });
                    }
                    main.Post(() => quit = true);
                }) { IsBackground = true, Name = "stdin" }.Start();

                host.RunUntilIdle();
                string shown = Show(host);
                shownOnce.Set();
                while (!quit && !host.Finished)
                {
                    step = false;
                    host.RunUntil(() => quit || step || host.Finished || host.ScreenDiffers(shown));
                    if (quit || host.Finished)
                        break;
                    host.RunUntilIdle();
                    shown = Show(host);
                    shownOnce.Set();
                }
                if (host.Finished)
                {
                    Console.WriteLine("(the app has closed)");
                }
                else
                {
                    host.Leave();
                    host.RunUntilIdle(5000);
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("The app stopped: " + e);
                return 1;
            }
        }

        static string Show(Host host)
        {
            string text = host.Screen.Render();
            Console.Write("\n" + text + (Console.IsInputRedirected ? "" : "> "));
            Console.Out.Flush();
            return text;
        }

        /// <summary>Runs one command on the main thread; false for quit.</summary>
        static bool Run(Host host, string line)
        {
            var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>().Select(m => m.Groups [1].Success ? m.Groups [1].Value : m.Value).ToList();
            if (words.Count == 0)
                return true;
            string rest(int from) => string.Join(" ", words.Skip(from));
            try
            {
                switch (words [0].ToLowerInvariant())
                {
                    case "tap" when words.Count > 1 && words [1].Equals("notification", StringComparison.OrdinalIgnoreCase) && host.Notifications.Count > 0:
                        host.TapNotification(rest(2));
                        break;
                    case "tap" when words.Count > 1: host.Tap(rest(1)); break;
                    case "type" when words.Count > 1: host.Type(words [1], rest(2)); break;
                    case "pick" when words.Count > 2: host.Pick(words [1], rest(2)); break;
                    case "scroll": host.Scroll(words.Count > 1 ? words [1] : null); break;
                    case "web" when words.Count > 1: host.Web(rest(1)); break;
                    case "back": host.Back(); break;
                    case "grant" when words.Count > 1: host.Grant(words [1]); break;
                    case "swipe" when words.Count > 1 && Regex.IsMatch(words.Last(), "^(left|right)$", RegexOptions.IgnoreCase):
                        host.Swipe(words.Count > 2 ? words [1] : null, words.Last().Equals("left", StringComparison.OrdinalIgnoreCase));
                        break;
                    case "locate" when words.Count == 3 && double.TryParse(words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
                        && double.TryParse(words [2], NumberStyles.Float, CultureInfo.InvariantCulture, out double lon):
                        host.Locate(lat, lon);
                        break;
                    case "scan" when words.Count > 1: host.Scan(Unescape(Regex.Replace(line, @"^\s*\S+\s", ""))); break;
                    case "push": host.Push(PushData(Regex.Replace(line, @"^\s*\S+", ""))); break;
                    case "touch" when words.Count == 2 && (words [1] == "fingerprint" || words [1] == "other"): host.Touch(words [1] == "fingerprint"); break;
                    case "show": break;
                    case "quit": case "exit": return false;
                    default:
                        Console.WriteLine("Commands: tap <text or name> | type <entry> <text> | pick <picker> <item> | scroll [<name>] | back | grant <permission> | swipe [<carousel>] left|right | locate <lat> <lon> | scan <text> | web <address> | push key=value ... | tap notification [title or button] | touch fingerprint | touch other | show | quit");
                        break;
                }
            }
            catch (NotOnScreenException e)
            {
                Console.WriteLine(e.Message);
            }
            return true;
        }

        /// <summary>A message's data as typed: key=value pairs; a value with spaces in "..." or '...'.</summary>
        static Dictionary<string, string> PushData(string s)
        {
            var data = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(s, "(\\S+?)=(?:\"([^\"]*)\"|'([^']*)'|(\\S*))"))
                data [m.Groups [1].Value] = m.Groups [2].Success ? m.Groups [2].Value : m.Groups [3].Success ? m.Groups [3].Value : m.Groups [4].Value;
            return data;
        }

        /// <summary>A scanned text as typed on one line: \r, \n, \t and \\ stand for those characters.</summary>
        static string Unescape(string s) => Regex.Replace(s, @"\\([rnt\\])", m => m.Groups [1].Value switch { "r" => "\r", "n" => "\n", "t" => "\t", _ => "\\" });
    }
}
