using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("The start comes with its own issue.");
        return 0;
    }
}
