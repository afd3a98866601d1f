using System;

// The example that does the engine's part: it will build the scenes, run frames and read commands.
public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("usage: dotnet run --project host");
        return 0;
    }
}
