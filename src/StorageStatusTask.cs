/// <summary>
/// Shows at the top-left, at scale 4, whether storage is ready, each time it is applied.
/// </summary>
class StorageStatusTask : Behavior
{
    protected override void OnTick()
    {
    }

    //デバッグ表示を行う
    protected override void OnApply()
    {
        DebugText.SetScale(4);
        DebugText.SetCursor(0, 0);
        DebugText.Write("StorageConnect:" + StorageHelper.IsDeviceReady());

        base.OnApply();
    }
}
