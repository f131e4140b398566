/*
 * Keeps ten integer options in shared boxes, clamps and applies them, and stores them in
 * 'option.dat' with a checksum. When a storage device is selected, Load reads the file through
 * StorageHelper, either straight into Values or into a backup that RestoreBackup applies later.
 * Load then calls ApplyAll, which clamps the values and pushes volume and vibration settings. Save
 * writes the values followed by a CRC of their joined decimal text.
 */
using System;
using Random = System.Random;
using Microsoft.Xna.Framework;
using System.Text;
using System.IO;

/// <summary>
/// ゲームシステム上の設定値。
/// </summary>
class Settings
{
	/// <summary>
	/// 設定値を正常範囲内に補正する。
	/// </summary>
	static void Clamp(Box<int> a_value, int a_min, int a_max)
	{
		if (a_value.Value < a_min) a_value.Value = a_min;
		if (a_value.Value > a_max) a_value.Value = a_max;
	}


	/// <summary>
	/// 全設定値を正常範囲内に補正して反映する。
	/// </summary>
	public static void ApplyAll()
	{
		// Only the first six options are range-checked.
		Clamp(Values[(int)OptionId.Option0], 0, 1);
		Clamp(Values[(int)OptionId.Option1], 100, 150);
		Clamp(Values[(int)OptionId.Option2], 0, 100);
		Clamp(Values[(int)OptionId.Option3], 0, 100);
		Clamp(Values[(int)OptionId.Option4], 0, 100);
		Clamp(Values[(int)OptionId.Option5], 0, 1);

		// A BGM value of 0..100 becomes a 0..1 scale.
		Music.VolumeScale = Values[(int)OptionId.Option2].Value / 100.0f;

		// One option switches vibration for pad indices 0 to 3.
		for (int i = 0; i < 4; i++)
		{
			if (Values[(int)OptionId.Option0].Value != 0) GamePadPoller.EnableVibration(i);
			else GamePadPoller.DisableVibration(i);
		}
	}


	/// <summary>
	/// 指定された設定値を取得する
	/// </summary>
	public static int GetValue(OptionId a_id)
	{
		return Values[(int)a_id].Value;
	}

	/// <summary>
	/// 指定された設定値の参照を取得する
	/// </summary>
	public static Box<int> GetSetting(OptionId a_id)
	{
		return Values[(int)a_id];
	}


	/// <summary>
	/// 設定値を読み込む
	/// </summary>
	public static void Load(bool a_flag)
	{
		m_savedData = null;
		// Decides whether readOption fills Values or only the backup.
		m_isLoadSave = a_flag;

		if (StorageHelper.DeviceSelected)	// セーブデータが有効だったら…
		{
			// 設定値の読み込み
			if (StorageHelper.ReadFile("option.dat", readOption) == true)
			{
				// SE音量を反映
				SoundManager.SetVolume(Values[(int)OptionId.Option3].Value / 100.0f);
			}
		}

		// 設定値補正
		ApplyAll();
	}

	static bool readOption(FileStream a_fs)
	{
		bool ret = false;
		// Accepts only a 44-byte file: ten 4-byte ints plus a 4-byte checksum.
		if (a_fs.Length == (int)OptionId.Option10 * sizeof(int) + 4)
		{
			int[] checkData = new int[(int)OptionId.Option10];
			BinaryReader br = new BinaryReader(a_fs);
			string verificationStr = "";

			for (int i = 0; i < (int)OptionId.Option10; i++)
			{
				checkData[i] = br.ReadInt32();

				// The values are joined as decimal text; the defaults give '012010010010010000'.
				verificationStr += checkData[i].ToString();
			}

			// Nothing is applied unless the stored checksum matches.
			ret = br.ReadUInt32() == Crc32.ComputeCrc(Encoding.ASCII.GetBytes(verificationStr));

			if (ret)
			{
				if (m_isLoadSave)
				{
					// Kept for RestoreBackup instead of replacing the current values.
					m_savedData = checkData;
				}
				else
				{
					for (int i = 0; i < (int)OptionId.Option10; i++) Values[i].Value = checkData[i];
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// 読み込んだ設定値を反映する
	/// </summary>
	public static bool RestoreBackup()
	{
		if (m_savedData != null)
		{
			for (int i = 0; i < (int)OptionId.Option10; i++) Values[i].Value = m_savedData[i];
			// Cleared after use, so a second call returns false until the next load.
			m_savedData = null;

			return true;
		}

		return false;
	}

	/// <summary>
	/// 設定値をセーブする
	/// </summary>
	public static void Save()
	{
		if (StorageHelper.DeviceSelected)	// セーブデータが有効だったら…
		{
			StorageHelper.WriteFile(
							"option.dat",
							writeOption
						);
		}
	}

	static bool writeOption(FileStream a_fs)
	{
		BinaryWriter bw = new BinaryWriter(a_fs);

		string verificationStr = "";
		for (int i = 0; i < (int)OptionId.Option10; i++)
		{
			// Written in the order readOption expects: ten ints, then the checksum.
			bw.Write(Values[i].Value);
			verificationStr += Values[i].Value.ToString();
		}
		bw.Write(Crc32.ComputeCrc(verificationStr));

		return true;
	}


	/// <summary>
	/// 0:バイブレーション,2:BGM,3:SE
	/// </summary>
	public static Box<int>[] Values = {
		new Box<int>(0),
		new Box<int>(120),
		new Box<int>(100),
		new Box<int>(100),
		new Box<int>(100),
		new Box<int>(1),
		new Box<int>(0),
		new Box<int>(0),
		new Box<int>(0),
		new Box<int>(0),
	};

	/// <summary>
	/// ロード用に読み込んだ設定値
	/// </summary>
	static int[] m_savedData = null;

	/// <summary>
	/// ロード用かどうか
	/// </summary>
	static bool m_isLoadSave = false;


	public enum OptionId
	{
		Option0,    // 00. バイブレーション
		Option1,
		Option2,    // 02. BGM
		Option3,    // 03. SE
		Option4,
		Option5,
		Option6,
		Option7,
		Option8,
		Option9,
		/// <summary>
		/// The number of stored values and the record length of the file, not a setting itself.
		/// </summary>
		Option10,   // データ数
		// Names the callers use.
		VIBRATION = Option0,
		SCREENSIZE = Option1,
		BGM_VOLUME = Option2,
		SE_VOLUME = Option3,
		WALLPAPER = Option4,
	}
}
