using System;

namespace SELBETO.Host
{
    // The start: `dotnet run --project host -- <start> [frames]`.
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("usage: host <start> [frames]");
            return args.Length == 0 ? 1 : 0;
        }
    }
}
