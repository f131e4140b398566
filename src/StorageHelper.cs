/*
 * Manages one shared storage device for reading and writing small files. A caller first runs the
 * task from CreateDeviceTask, which opens the Guide device selector and waits for its callback to
 * store the chosen device. ReadFile and WriteFile then open the container named by
 * SetContainerName and pass a file stream to a handler the caller supplies. Any exception during
 * file access forgets the device, so a new selection is needed before the next access.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;

/// <summary>
/// ストレージを扱ったりする
/// </summary>
class StorageHelper
{
    /// <summary>
    /// Handlers return true on success, and that value becomes the result of ReadFile or WriteFile.
    /// </summary>
    public delegate bool ReadHandler(System.IO.FileStream reader);
    public delegate bool WriteHandler(System.IO.FileStream writer);

    static string containerName;

    public StorageHelper()
    {
    }

    /// <summary>
    /// 利用するコンテナ名を設定
    /// </summary>
    /// <param name="name"></param>
    public static void SetContainerName(string name)
    {
        containerName = name;
    }

    private static bool BeginSelectDevice()
    {
        if (!Guide.IsVisible)
        {
            // Set before the request so that DeviceSelectTask sees the selector as open until
            // OnDeviceSelected clears the flag. While the Guide is visible the method returns
            // false and the task tries again on its next tick.
            selectorOpen = true;

            try
            {
                Guide.BeginShowStorageDeviceSelector(OnDeviceSelected, null);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    private static void OnDeviceSelected(IAsyncResult result)
    {
        // Runs when the selector closes. A null device leaves deviceSelected false.
        device = Guide.EndShowStorageDeviceSelector(result);

        //ストレージが決定したかを
        if (device != null)
        {
            deviceSelected = true;
        }
        else
        {
            deviceSelected = false;
        }

        selectorOpen = false;
    }

    public static Behavior CreateDeviceTask()
    {
        return new DeviceSelectTask();
    }

    public static bool IsDeviceReady()
    {
        // deviceSelected can stay true after the device disconnects, so this check also tests
        // IsConnected.
        return device != null && device.IsConnected;
    }

    /// <summary>
    /// Basicロード用。検出に失敗するかも
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool FileExists(string key)
    {
        // Unlike the other members, FileExists is not static, so calling it needs a StorageHelper
        // instance.
        if (IsDeviceReady())
        {
            using (Microsoft.Xna.Framework.Storage.StorageContainer con = device.OpenContainer(containerName))
            {
                string filepath = GetFilePath(con, key);

                return System.IO.File.Exists(filepath);
            }
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// Basicセーブ用。
    /// </summary>
    /// <param name="key"></param>
    /// <param name="writer"></param>
    /// <returns></returns>
    public static bool WriteFile(string key, WriteHandler writer)
    {
        bool result = false;
        if (IsDeviceReady())
        {
            try
            {
                using (Microsoft.Xna.Framework.Storage.StorageContainer con = device.OpenContainer(containerName))
                {
                    string filepath = GetFilePath(con, key);
                    // FileMode.Create replaces any existing file, so the handler always writes
                    // into an empty file.
                    using (System.IO.FileStream stream = System.IO.File.Open(filepath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                    {
                        if (stream != null)
                        {
                            result = writer(stream);

                            stream.Close();
                        }
                    }
                }
            }
            catch (System.IO.IOException)
            {
                // Each failure, and also a device that is not ready, clears the device and the
                // selection. IsDeviceReady and DeviceSelected then both return false until the
                // selector runs again.
                device = null;
                deviceSelected = false;
            }
            catch (System.ArgumentException)
            {
                device = null;
                deviceSelected = false;
            }
            catch (System.InvalidOperationException)
            {
                device = null;
                deviceSelected = false;
            }
            catch (UnauthorizedAccessException)
            {
                device = null;
                deviceSelected = false;
            }
            catch (Exception)
            {
                device = null;
                deviceSelected = false;
            }
        }
        else
        {
            device = null;
            deviceSelected = false;
        }

        // True only when the device was ready, the file opened and the handler returned true.
        return result;
    }

    public static bool ReadFile(string key, ReadHandler loader)
    {
        bool result = false;
        if (IsDeviceReady())
        {
            try
            {
                using (Microsoft.Xna.Framework.Storage.StorageContainer con = device.OpenContainer(containerName))
                {
                    string filepath = GetFilePath(con, key);
                    // A missing file returns false without clearing the device, unlike an
                    // exception.
                    if (System.IO.File.Exists(filepath))
                    {
                        using (System.IO.FileStream reader = System.IO.File.Open(filepath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        {
                            if (reader != null)
                            {
                                result = loader(reader);

                                reader.Close();
                            }
                        }
                    }
                }
            }
            catch (System.IO.IOException)
            {
                device = null;
                deviceSelected = false;
            }
            catch (System.ArgumentException)
            {
                device = null;
                deviceSelected = false;
            }
            catch (System.InvalidOperationException)
            {
                device = null;
                deviceSelected = false;
            }
            catch (UnauthorizedAccessException)
            {
                device = null;
                deviceSelected = false;
            }
            catch (Exception)
            {
                device = null;
                deviceSelected = false;
            }
        }
        else
        {
            device = null;
            deviceSelected = false;
        }

        return result;
    }

    private static string GetFilePath(Microsoft.Xna.Framework.Storage.StorageContainer con, string key)
    {
        // Keys are file names relative to the container's path.
        return System.IO.Path.Combine(con.Path, key);
    }

    public class DeviceSelectTask : Behavior
    {
        private uint step;
        protected override void OnTick()
        {
            // Step 0 repeats on each tick until the selector request is accepted, for example
            // while the Guide is already showing. Step 1 finishes once the callback has closed the
            // selector.
            switch (step)
            {
                case 0:

                    //ストレージの利用要求開始
                    if (StorageHelper.BeginSelectDevice())
                    {
                        step++;
                    }
                    break;
                case 1:
                    if (!StorageHelper.SelectorOpen)
                    {
                        SetDone();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// ストレージが利用可能か
    /// </summary>
    private static bool deviceSelected = false;

    /// <summary>
    /// 現在要求中かどうかを調べています
    /// </summary>
    private static bool selectorOpen = false;

    private static Microsoft.Xna.Framework.Storage.StorageDevice device = null;

    public static bool DeviceSelected
    {
        get
        {
            return deviceSelected;
        }
    }

    public static bool SelectorOpen
    {
        get
        {
            return selectorOpen;
        }
    }
}
