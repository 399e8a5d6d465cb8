/// <summary>
/// Static state that outlasts scene loads; level and mission start at 1.
/// </summary>
public static class Globals
{
    public static int currentLevelNumber = 1;
    public static int currentMission = 1;
    public static bool isReloading;
    public static bool isShowRateUs;
    public static bool addCash;
}
