// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount): logs only.
using System;
using System.IO;

public static class TalkingDataGA
{
    /// <summary>
    /// Only prints here, while the real SDK starts its analytics session.
    /// </summary>
    public static void OnStart(string appId, string channel) => Console.WriteLine("[TalkingData] start " + appId + " on " + channel);

    public static string GetDeviceId()
        => File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        Console.WriteLine("[TalkingData] account " + accountId);
        return new TDGAAccount();
    }
}
