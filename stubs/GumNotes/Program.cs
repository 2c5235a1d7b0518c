// Stand-in for the GumNotes notes application: writes the arguments it was started with, decoded, as one
// line to GumNotes.log beside itself and to its console.
using System;
using System.IO;
using System.Linq;

namespace GumNotes
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string line = string.Join(" ", args.Select(Uri.UnescapeDataString));
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GumNotes.log"),
                line + Environment.NewLine);
            Console.WriteLine("GumNotes: " + line);
        }
    }
}
