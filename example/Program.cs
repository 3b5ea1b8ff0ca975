// Host part: the engine's player. Boots the game, then reads one command a line from stdin and prints the screen.
using System;

public static class Program
{
    public static void Main()
    {
        Host host = Host.Boot();
        Console.Write(host.Screen());
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(host.Run(line));
        }
    }
}
