// Starts the game: the Menu scene, then a player's commands from standard input, one a line, until
// `quit` or the end of the input.
using System;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        Console.WriteLine("Balloon game started. " + Host.Help);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string output = Host.Do(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
    }
}
