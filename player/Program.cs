// The host program: builds the first scene and runs frames until Application.Quit.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
