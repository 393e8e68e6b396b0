/*
 * Fixed strings shared across the native messaging host.
 */
namespace DeepL.NativeMessagingHost.Common;

public static class Constants
{
    public const string LogFileName = "deepl-windows-native-messaging-host.log";
    public const string CompanyName = "DeepL_SE";
    public const string AppName = "DeepL";
    public const string DeepLZeroInstallFeedUri = "https://appdownload.example/windows/0install/feed.xml";
    public const string BrExtMessageCliFlag = "--message";
    /// <summary>
    /// Built from AppName at compile time, so renaming AppName also changes the pipe name.
    /// </summary>
    public const string PipeName = $"{AppName}-Windows-NmHost";
    public const string StartAppMetaFlag = "forceAppStart";
}
