// The stand-in for the bank's servers, as a program: `dotnet run --project stubs/BrasaRex.Gateway -- [--data <folder>]`.
// It listens on the address that the README's build setting names and prints one line for each call.
using System;
using System.IO;
using System.Threading;

namespace BrasaRex.Gateway
{
    static class Program
    {
        static int Main(string[] args)
        {
            string data = Environment.GetEnvironmentVariable("BRASAREX_GATEWAY_DATA");
            if (string.IsNullOrEmpty(data))
                data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrasaRex.Gateway");
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--data")
                    data = args[++i];

            using var gateway = Gateway.Start(data);
            Console.WriteLine($"The bank's servers (stand-in) on {Gateway.Address}, store {gateway.Bank.File}; Ctrl+C stops.");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.Wait();
            return 0;
        }
    }
}
