///
/// ハッシュ.
///
class Crc32
{
	///<summary>ハッシュ値を求める。</summary>
	///<param name="key">文字列</param>
	///<returns>ハッシュ値</returns>
	public static uint ComputeCrc(string key)
	{
		// Characters outside ASCII are encoded as '?' bytes, so strings that differ only in such
		// characters hash the same.
		return ComputeCrc(System.Text.Encoding.ASCII.GetBytes(key));
	}

	///<summary>ハッシュ値を求める。</summary>
	///<param name="bytes">バイト配列</param>
	///<returns>ハッシュ値</returns>
	public static uint ComputeCrc(byte[] bytes)
	{
		// Reflected CRC-32 using polynomial 0xEDB88320, with an all-ones start value and a final
		// XOR; an empty array returns 0.
		uint hash = 0xFFFFFFFF;
		for (int i = 0; i < bytes.Length; i++) {
			hash = (uint) (hash ^ bytes[i]);

			for (int j = 0; j < 8; j++) {
				if ((hash & 1) != 0) {
					hash = (uint) ((hash >> 1) ^ 0xEDB88320);
				} else {
					hash = (uint) (hash >> 1);
				}
			}
		}
		return (uint) (hash ^ 0xFFFFFFFF);
	}
}
