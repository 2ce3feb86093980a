// The start: reads one action a line and prints what it gives, until Escape quits or input ends.
using System;

public static class Program
{
    public static void Main()
    {
        LabyrinthHost host = LabyrinthHost.BuildScene();
        string line;
        while (!host.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(host.Run(line));
        }
    }
}
