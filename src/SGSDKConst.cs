/// <summary>
/// Holds settable static strings for the game key, secret and server hosts; instances carry no
/// data.
/// </summary>
public struct SGSDKConst
{
    public static string GameKey
    {get; set; }

    public static string GameSecret
    {get; set; }

    public static string GameServer_China
    { get; set; }
    public static string GameServer_China_Debug
    { get; set; }
    public static string GameServer
    {get; set; }
}
