class StorageStatusTask : Behavior
{
    protected override void OnTick()
    {
    }

    //デバッグ表示を行う
    protected override void OnApply()
    {
        DebugLog.LogCode(4);
        DebugLog.LogPair(0, 0);
        // Shows whether a connected storage device is selected.
        DebugLog.LogText("StorageConnect:" + StorageHelper.IsDeviceReady());

        base.OnApply();
    }
}
