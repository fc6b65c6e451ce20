/*
 * Numeric codes for a signal light: four colours at 0 to 3, and 99 for all lights off.
 */
namespace AutoScale.Business.StationUI.Manual
{
    public enum LightSignal
    {
        RedLight = 0,
        GreenLight = 1,
        YellowLight = 2,
        WhiteLight = 3,
        AllLightOFF = 99
    }
}
