// The start: builds the main scene (or, with the argument "test", the test scene), then runs
// typed commands from standard input, one a line (see README).
using System;
using StandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        bool testScene = args.Length > 0 && args[0] == "test";
        using GeocoderServer geocoder = StartGeocoder();
        if (testScene) SceneBuilder.BuildTest();
        else SceneBuilder.BuildMain();
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Commands.Run(line)) break;
        }
        return 0;
    }

    /// <summary>The loopback geocoder stand-in, when the setting GEOCODER_PORT asks for it.</summary>
    static GeocoderServer StartGeocoder()
    {
        string port = Environment.GetEnvironmentVariable("GEOCODER_PORT");
        return string.IsNullOrEmpty(port) ? null : new GeocoderServer(int.Parse(port));
    }
}
