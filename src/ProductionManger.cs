using UnityEngine;

public class ProductionManger 
{
	public const string MainVersionNum = "0"; /// For the marketting team
	public const string minorVersionNum = "10"; /// For the marketting team
	public const string developmentVersionNUm = "0"; /// For the development team
	/// <summary>
	/// This is a compile-time constant built from the three parts, for example "0" + "." + "10" +
	/// "." + "0" gives "0.10.0".
	/// </summary>
	public const string VersionNumber = MainVersionNum + "." + minorVersionNum + "." + developmentVersionNUm;
	public const bool displayVersionNumber = false;

	public static bool PurchaseIsDoneInstore = true; /// If true, then uses storeKitManager, if false used facebook

	public static string trackingID = "YOUR_TRACKING_ID";

    public static string ParseDotNetKey = "YOUR_PARSE_DOTNET_KEY";
    public static string ParseApplicationID = "YOUR_PARSE_APPLICATION_ID";

	public static bool timeBombQuiet()
	{
        return false;
	}
}
