using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityStandIn;

/// <summary>
/// The start: builds the first scene, runs about 50 frames a second and reads one command a line
/// from standard input until quit, the end of input or Application.Quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        FirstScene.Build();
        Frames.RunSeconds(0.1f);
        bool running = true;
        while (running && !Frames.Quit)
        {
            if (lines.TryTake(out string line, 20))
            {
                try
                {
                    running = Commands.Execute(line, Console.Out);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
            else if (lines.IsCompleted)
                running = false;
            else
                Frames.Step(0.02f);
        }
        Frames.Shutdown();
    }
}
