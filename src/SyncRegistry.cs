///
/// 垂直同期の登録.
///
class SyncRegistry
{
	private IVSync target;
	/// <summary>
	/// One static list shared by every instance. Tick implementations must not create or unregister
	/// entries, because changing a List during foreach throws.
	/// </summary>
	private static System.Collections.Generic.List<IVSync> registered = new System.Collections.Generic.List<IVSync>();

	public SyncRegistry(IVSync sync)
	{
		target = sync;
		registered.Add(sync);
	}

	///
	/// 登録の解除.
	///
	public void Unregister()
	{
		registered.Remove(target);
		target = null;
	}

	///
	/// 登録されたものを全部処理.
	///
	public static void TickAll()
	{
		foreach (IVSync sync in registered) {
			sync.Tick();
		}
	}
}
