// Stand-in for the Bluetooth LE plug-in (BluetoothLEHardwareInterface): one simulated "QuatetiaDrum" whose hits are sent by SendHit().
using System;
using System.Collections.Generic;
using System.Text;

public static class BluetoothLEHardwareInterface
{
    internal const string DrumName = "QuatetiaDrum";
    internal const string DrumAddress = "00:11:22:33:44:55";
    private const string Service = "2220";
    private const string Characteristic = "2221";

    // Callbacks reach the caller on the main thread during the next frame, as with the real plug-in.
    private static readonly List<Action> queue = new List<Action>();
    private static bool initialized;
    private static bool scanning;
    private static bool reported;
    private static bool connected;
    private static Action<string, string> scanAction;
    private static Action<string, string, byte[]> notifyAction;
    private static string subscribed;

    public static void Initialize(bool asCentral, bool asPeripheral, Action action, Action<string> errorAction)
    {
        initialized = true;
        queue.Add(() => { if (action != null) action(); });
    }

    public static void DeInitialize(Action action)
    {
        initialized = false;
        scanning = false;
        queue.Add(() => { if (action != null) action(); });
    }

    /// <summary>Reports the drum to action once per scan while it is not connected.</summary>
    public static void ScanForPeripheralsWithServices(string[] serviceUUIDs, Action<string, string> action, Action<string, string, int, byte[]> actionAdvertisingInfo, bool rssiOnly)
    {
        if (!initialized)
            return;
        scanning = true;
        reported = false;
        scanAction = action;
    }

    public static void StopScan()
    {
        scanning = false;
    }

    /// <summary>Connects to the drum and reports its service and notify characteristic.</summary>
    public static void ConnectToPeripheral(string name, Action<string> connectAction, Action<string, string> serviceAction, Action<string, string, string> characteristicAction)
    {
        if (!initialized || name != DrumAddress)
            return;
        queue.Add(() =>
        {
            connected = true;
            if (connectAction != null)
                connectAction(DrumAddress);
            if (serviceAction != null)
                serviceAction(DrumAddress, Service);
            if (characteristicAction != null)
                characteristicAction(DrumAddress, Service, Characteristic);
        });
    }

    public static void DisconnectPeripheral(string name, Action<string> action)
    {
        queue.Add(() =>
        {
            if (name == DrumAddress)
            {
                connected = false;
                notifyAction = null;
                subscribed = null;
                reported = false;
            }
            if (action != null)
                action(name);
        });
    }

    /// <summary>Keeps the latest data callback; the notification callback is called when the subscription is new.</summary>
    public static void SubscribeCharacteristicWithDeviceAddress(string name, string service, string characteristic, Action<string, string> notificationAction, Action<string, string, byte[]> action)
    {
        if (!connected || name != DrumAddress)
            return;
        notifyAction = action;
        if (subscribed == characteristic)
            return;
        subscribed = characteristic;
        queue.Add(() => { if (notificationAction != null) notificationAction(DrumAddress, characteristic); });
    }

    public static void UnSubscribeCharacteristic(string name, string service, string characteristic, Action<string> action)
    {
        if (name != DrumAddress)
            return;
        notifyAction = null;
        subscribed = null;
        queue.Add(() => { if (action != null) action(characteristic); });
    }

    /// <summary>
    /// One hit on the drum: a notification with the bytes "1" reaches the subscribed callback on the
    /// next frame. False when nothing is subscribed (the drum is not linked).
    /// </summary>
    public static bool SendHit()
    {
        if (!connected || subscribed == null)
            return false;
        string characteristic = subscribed;
        queue.Add(() =>
        {
            if (notifyAction != null)
                notifyAction(DrumAddress, characteristic, Encoding.UTF8.GetBytes("1"));
        });
        return true;
    }

    /// <summary>Runs the callbacks queued before this frame (called by the frame loop).</summary>
    internal static void Deliver()
    {
        if (scanning && !connected && !reported && scanAction != null)
        {
            reported = true;
            Action<string, string> a = scanAction;
            queue.Add(() => a(DrumAddress, DrumName));
        }
        Action[] now = queue.ToArray();
        queue.Clear();
        foreach (Action a in now)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Exception(e);
            }
        }
    }

    internal static void Reset()
    {
        queue.Clear();
        initialized = false;
        scanning = false;
        reported = false;
        connected = false;
        scanAction = null;
        notifyAction = null;
        subscribed = null;
    }
}
