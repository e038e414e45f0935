/*
 * Creates the app's data folders and opens the login, update and agreement pages. It also connects
 * to a drum over Bluetooth LE: initialize, scan, filter advertised names, connect, then subscribe
 * every frame. Each notification is decoded as UTF-8 text and appended to
 * GrobalVariable.HitEventList for the rest of the game. Every frame it also keeps the camera's
 * orthographic size at half the screen height. BuleDevice records the first matching device's
 * name, address and last-seen time.
 */
using UnityEngine;
using System.Collections;
using TinyTeam.UI;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using LitJson;

/// <summary>
/// 蓝牙设备参数
/// </summary>
public class BuleDevice
{
    public string name = string.Empty;
    public string address = string.Empty;
    public DateTime lastlinktime = DateTime.Now;
    public bool isalive = true;
    public BuleDevice(string _name, string _address)
    {
        name = _name;
        address = _address;
        lastlinktime = DateTime.Now;
    }

    /// <summary>
    /// Marks the device dead once more than 3 seconds have passed since lastlinktime. If last seen
    /// at 10:00:00, a check at 10:00:04 gives 4 s and isalive becomes false, while exactly 3 s
    /// keeps it true.
    /// </summary>
    public void timespan()
    {
        DateTime nows = DateTime.Now;
        TimeSpan ts = nows - lastlinktime;
        if (ts.TotalSeconds > 3)
        {
            isalive = false;
        }
        else
        {
            isalive = true;
        }
    }

}

/// <summary>
/// 主调方法
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// Holds the most recent decoded notification and is overwritten by each one.
    /// </summary>
    public static string Ble_data = string.Empty;
    private static int cameraSize = 0;

    public Camera _maincamera;
    private bool _connected;
    /// <summary>
    /// Filled once from the first device whose name passes the filter, then used to recognise that
    /// device when it reappears in a scan.
    /// </summary>
    private BuleDevice QuatetiaBuletooth = new BuleDevice(string.Empty, string.Empty);

    void Awake()
    {
        if (!Directory.Exists(GrobalVariable.FileFolderPath))
            Directory.CreateDirectory(GrobalVariable.FileFolderPath);


        if (!Directory.Exists(GrobalVariable.FileTempFolderPath))
            Directory.CreateDirectory(GrobalVariable.FileTempFolderPath);

     
        if (!Directory.Exists(GrobalVariable.UpdateTempFolderPath))
            Directory.CreateDirectory(GrobalVariable.UpdateTempFolderPath);
    }

    void OnApplicationQuit()
    {
        BluetoothLEHardwareInterface.StopScan();
    }

    void Start()
    {
        TTUIPage.ShowPage<Login_UI>();
        TTUIPage.ShowPage<Update_UI>();
        // The agreement page is shown when the key is absent or stored as 0. Any other integer
        // skips it.
        if (PlayerPrefs.HasKey("_Agreement"))
        {
            int agreement = PlayerPrefs.GetInt("_Agreement");
            if (agreement == 0)
            {
                TTUIPage.ShowPage<Agreement_UI>();
            }
        }
        else
        {
            TTUIPage.ShowPage<Agreement_UI>();
        }

        Delegates.ButtonAnimationEvent += OnButtonAnimationListen;

        Initialize();
    }

    /// <summary>
    /// 中文界面版本（1920*1080）下，画布大小需要强制适应1：2的比例，否则会出现字体变形问题
    /// </summary>
    void Update()
    {
        // Integer division keeps the size whole: a 1080-pixel-high screen gives 540, so one world
        // unit spans one pixel vertically. It is only reassigned when the height changes.
        if (cameraSize != Screen.height / 2)
        {
            cameraSize = Screen.height / 2;
            _maincamera.orthographicSize = cameraSize;
        }

        // Runs every frame but does nothing until a connection has set _connected.
        SubscribeCharacteristicWithDeviceAddress();

    }

    void OnButtonAnimationListen(Transform _transform)
    {
        StartCoroutine(ButtonDownFx(_transform));
    }

    IEnumerator ButtonDownFx(Transform _transform)
    {
        // The null checks cover an object destroyed during the 0.1 s wait. The scale is restored
        // to 1, not to whatever it was before the press.
        if (_transform != null)
            _transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        yield return new WaitForSeconds(0.1f);
        if (_transform != null)
            _transform.localScale = new Vector3(1f, 1f, 1f);
    }

    #region 蓝牙插件信息

    public void Initialize()
    {
        // don't need to specify a service UUID here
        BluetoothLEHardwareInterface.Initialize(true, false, () =>
        {
            ScanDevice();
        },
        (error) =>
        {
            TTUIPage.ShowPage<Prompt_UI>();
            Delegates.OnNoticeDelegate(error);
        });
    }

    private void ScanDevice()
    {
        // Acts only while connected, so the first scan after Initialize skips the teardown.
        RemovePeripherals();

        // A null service list means no filtering by service. Both result callbacks route to
        // AddPeripheral.
        BluetoothLEHardwareInterface.ScanForPeripheralsWithServices(null, (address, name) =>
        {
            AddPeripheral(name, address);
        },
        (address, name, rssi, advertisingInfo) =>
        {

            AddPeripheral(name, address);
        }, false);
    }

    private string _deviceAddress;

    private void AddPeripheral(string name, string address)
    {
        // set up device name
        if (QuatetiaBuletooth.name.Equals(name) && QuatetiaBuletooth.address.Equals(address) && _connected)
        {
            _connected = false;
            GrobalVariable.DeviceLink = false;
        }

        // Only advertised names that contain DeviceName pass.
        if (name.IndexOf(DeviceName) == -1)
            return;
        // Set to the latest matching address, even when QuatetiaBuletooth keeps the first one.
        _deviceAddress = address;

        if (string.IsNullOrEmpty(QuatetiaBuletooth.name))
        {
            QuatetiaBuletooth.name = name;
            QuatetiaBuletooth.address = address;
            QuatetiaBuletooth.lastlinktime = DateTime.Now;
        }
        if (!GrobalVariable.DeviceLink)
        {
            ConnectToPeripherals();
        }
    }



    private void RemovePeripherals()
    {

        if (_connected)
        {
            // Teardown runs in order: unsubscribe, disconnect, then deinitialize. _connected is
            // cleared only in the final callback.
            BluetoothLEHardwareInterface.UnSubscribeCharacteristic(_deviceAddress, ServiceUUID, SubscribeCharacteristic, null);
            BluetoothLEHardwareInterface.DisconnectPeripheral(_deviceAddress, (address) =>
            {
                BluetoothLEHardwareInterface.DeInitialize(() =>
                {
                    _connected = false;

                });
            });
        }
    }

    private string DeviceName = "QuatetiaDrum";

    /// <summary>
    /// Short 16-bit forms. IsEqual expands them so they also match the full 128-bit strings the
    /// device reports.
    /// </summary>
    private string ServiceUUID = "2220";
    private string SubscribeCharacteristic = "2221";

    private bool _foundSubscribeID = false;
    private void ConnectToPeripherals()
    {
        // The last callback fires once for each discovered characteristic.
        BluetoothLEHardwareInterface.ConnectToPeripheral(_deviceAddress, null, null, (address, serviceUUID, characteristicUUID) =>
        {
            if (IsEqual(serviceUUID, ServiceUUID))
            {
                // Adopts the device's own spelling of the IDs so later subscribe and unsubscribe
                // calls pass the exact strings it reported.
                ServiceUUID = serviceUUID;
                if (IsEqual(characteristicUUID, SubscribeCharacteristic))
                    SubscribeCharacteristic = characteristicUUID;
                // Once the characteristic has been seen, the OR keeps the flag set for later
                // callbacks.
                _foundSubscribeID = _foundSubscribeID || IsEqual(characteristicUUID, SubscribeCharacteristic);
                if (_foundSubscribeID)
                {
                    GrobalVariable.DeviceLink = true;
                    _connected = true; 
                    AudioManager.Instance.Play("LinkSuccess");
                }
            }
        });
    }

    byte[] _dataBytes = null;

    private void SubscribeCharacteristicWithDeviceAddress()
    {
        if (_connected)
        {
            BluetoothLEHardwareInterface.SubscribeCharacteristicWithDeviceAddress(_deviceAddress, ServiceUUID, SubscribeCharacteristic, (notifyAddress, notifyCharacteristic) =>
            {
                SubscribeCharacteristic = notifyCharacteristic;
            }, (address, characteristicUUID, bytes) =>
            {
                _dataBytes = bytes;
                // Payloads are decoded as UTF-8. Empty payloads and empty decoded strings are not
                // queued.
                if (_dataBytes.Length > 0)
                {
                    System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

                    Ble_data = encoding.GetString(_dataBytes);
                    if (!string.IsNullOrEmpty(Ble_data))
                    {
                        GrobalVariable.HitEventList.Add(Ble_data);
                    }
                }
            });
        }
    }

    private string FullUUID(string uuid)
    {
        // Builds a UUID on the Bluetooth base UUID, so "2220" becomes
        // "00002220-0000-1000-8000-00805f9b34fb".
        return "0000" + uuid + "-0000-1000-8000-00805f9b34fb";
    }

    private bool IsEqual(string uuid1, string uuid2)
    {
        // Only 4-character IDs are expanded; others are compared as given. ToUpper makes the
        // comparison ignore case.
        if (uuid1.Length == 4)
            uuid1 = FullUUID(uuid1);
        if (uuid2.Length == 4)
            uuid2 = FullUUID(uuid2);

        return (uuid1.ToUpper().CompareTo(uuid2.ToUpper()) == 0);
    }

    #endregion

}
