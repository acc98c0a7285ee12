// Stand-in for Unity's ad service: showing an ad prints one line.

namespace UnityEngine.Advertisements;

public static class Advertisement
{
    static bool initialized;

    public static void Initialize(string gameId, bool testMode) => initialized = true;
    public static bool IsReady() => initialized;
    public static void Show() => System.Console.WriteLine("ad: an advertisement is shown (stand-in)");
}
