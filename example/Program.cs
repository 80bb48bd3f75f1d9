// Starts the game at its menu and plays it by typed commands, one a line, from standard input or
// from the file named as the argument. --touch builds the rider for touch play (OnPC off);
// --prefs=FILE keeps PlayerPrefs in FILE (playerprefs.txt by default).
using System;
using System.IO;
using System.Linq;

public static class Program
{
    public static void Main(string[] args)
    {
        string file = args.FirstOrDefault(a => !a.StartsWith("--"));
        string prefs = args.FirstOrDefault(a => a.StartsWith("--prefs="))?.Substring(8) ?? "playerprefs.txt";
        Host host = new Host(prefs, !args.Contains("--touch"));
        Console.Write(host.Flush() + host.Screen());
        TextReader input = file != null ? File.OpenText(file) : Console.In;
        string line;
        while (!host.Done && (line = input.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(host.Execute(line));
        }
        Console.Write(host.Flush());
    }
}
