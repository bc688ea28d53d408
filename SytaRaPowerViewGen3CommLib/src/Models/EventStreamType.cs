namespace SytaRa.PowerViewGen3.CommLib.Models
{
    /// <summary>
    /// Event stream event types
    /// </summary>
    public enum EventStreamType { MotionStarted, MotionStopped, ShadeOffline, ShadeOnline, SceneActivated, SceneDeactived, BatteryAlert, Unknown };
}
