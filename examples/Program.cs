/*
 * Picks an example by its first argument and passes it the remaining arguments; no argument or an
 * unknown one prints usage to standard error and returns 2.
 */
using System;
using System.Linq;

/// <summary>
/// Runs one library's README example, named by its part number.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        // Skip(1) on an empty array gives an empty array.
        string[] rest = args.Skip(1).ToArray();
        // With no arguments, "" falls to the default case.
        switch (args.Length > 0 ? args[0] : "")
        {
            case "001": return Example001.Run(rest);
            case "002": return Example002.Run(rest);
            case "005": return Example005.Run(rest);
            case "007": return Example007.Run(rest);
            case "008": return Example008.Run(rest);
            default:
                Console.Error.WriteLine("usage: Examples.exe 001 | 002 | 005 | 008 | 007 ftp://HOST:PORT/DIR/ USER PASSWORD");
                return 2;
        }
    }
}
