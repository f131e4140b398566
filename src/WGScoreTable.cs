/*
 * Keeps a 20-entry high-score table sorted by descending score, with a depth stored beside each
 * score. Insert places a new score and pushes lower entries down. Load and Save go through
 * StorageHelper to a fixed file. File contents are used only when their length and checksum match,
 * and Save writes only after a change.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// スコアアタック用のテーブル
/// </summary>
class WGScoreTable
{
    /// <summary>
    /// 保存用ファイル
    /// </summary>
    private const string FileName = "score.dat";

    /// <summary>
    /// レコード数
    /// </summary>
    protected int EntryCount;

    /// <summary>
    /// 記録
    /// </summary>
    private Record[] mRec;

    /// <summary>
    /// データの差分判定フラグ
    /// </summary>
    private bool dirty;

    public WGScoreTable()
    {
        EntryCount = 20;
        mRec = new Record[EntryCount];

        ResetRecords();
    }

    private void ResetRecords()
    {
        for (int i = 0; i < EntryCount; ++i)
        {
            // Defaults fall in steps of 1000: index 0 holds 20000 with depth 20, and index 19
            // holds 1000 with depth 1.
            mRec[i].Score = (uint)((EntryCount - i) * 1000);
            mRec[i].Depth = EntryCount - i;
        }
    }

    public void Close()
    {
    }

    ~WGScoreTable()
    {
    }

    public void Load()
    {
        if (StorageHelper.DeviceSelected)
        {
            // Defaults are restored first, so a missing or rejected file leaves the default table
            // in place.
            ResetRecords();

            if (StorageHelper.ReadFile(FileName, ReadRecords))
            {
                dirty = false;
            }
        }
    }

    private bool ReadRecords(System.IO.FileStream reader)
    {
        bool ret = false;

        List<Record> newData = new List<Record>();

        System.IO.BinaryReader readFile = new System.IO.BinaryReader(reader);

        // The file must hold exactly 20 pairs of a 4-byte score and a 4-byte depth, plus a 4-byte
        // checksum: 20 * 8 + 4 = 164 bytes.
        if (reader.Length == EntryCount * 8 + 4)
        {
            string rawData = "";

            //レコードの生データを読み込んで保持しておく
            for (int i = 0; i < EntryCount; ++i)
            {
                uint score = readFile.ReadUInt32();
                int depth = readFile.ReadInt32();

                newData.Add(new Record(score, depth));

                //生データ
                rawData = rawData + score.ToString() + depth.ToString();
            }

            //データのチェックサムが正しいかの確認
            ret = readFile.ReadUInt32() == Crc32.ComputeCrc(Encoding.ASCII.GetBytes(rawData));

            // The checksum covers each score and depth written as decimal text and joined, so
            // 20000 and 20 become "2000020". Records are copied in only when the checksum matches.
            if (ret)
            {
                for (int i = 0; i < EntryCount; ++i)
                {
                    // Record is a struct stored in an array, so assigning through mRec[i] changes
                    // the stored entry itself.
                    mRec[i].Score = newData[i].Score;
                    mRec[i].Depth = newData[i].Depth;
                }
            }
        }

        return ret;
    }

    public void Save()
    {
        if (StorageHelper.DeviceSelected && dirty)
        {
            if (StorageHelper.WriteFile(FileName, WriteRecords))
            {
                dirty = false;
            }
        }
    }

    private bool WriteRecords(System.IO.FileStream writer)
    {

        System.IO.BinaryWriter writeFile = new System.IO.BinaryWriter(writer);

        string rawData = "";

        for (int i = 0; i < EntryCount; ++i)
        {
            writeFile.Write(mRec[i].Score);
            writeFile.Write(mRec[i].Depth);

            rawData = rawData + mRec[i].Score.ToString() + mRec[i].Depth.ToString();
        }

        // The checksum is built from the same joined decimal text that reading uses.
        writeFile.Write(Crc32.ComputeCrc(rawData));

        return true;
    }


    public int Insert(uint score, int depth)
    {
        dirty = true;

        int ret = 0;
        bool cont = true;
        while (cont)
        {
            // Stops at the first entry that is not above the new score, so a tie places the new
            // score ahead of equal entries. A score below all 20 entries returns -1.
            if (score >= mRec[ret].Score)
            {
                cont = false;
            }
            else
            {
                ret++;
                if (ret == EntryCount)
                {
                    return -1;
                }
            }
        }

        //押し出す
        for (int i = EntryCount - 1; i >= ret + 1; --i)
        {
            // Entries from ret to 18 each move down one place, and entry 19 drops out. Inserting
            // 19500 into the default table gives index 1, and the old 1000 entry is lost.
            mRec[i].Score = mRec[i - 1].Score;
            mRec[i].Depth = mRec[i - 1].Depth;
        }

        mRec[ret].Score = score;
        mRec[ret].Depth = depth;

        return ret;
    }


    public int GetCount()
    {
        return EntryCount;
    }

    /// <summary>
    /// 指定したレコード番号のデータを返す
    /// </summary>
    public void GetRecord(int index, out uint score, out int depth)
    {
        score = mRec[index].Score;
        depth = mRec[index].Depth;
    }

    private struct Record
    {
        public uint Score;
        public int Depth;

        public Record(uint score, int depth)
        {
            Score = score;
            Depth = depth;
        }
    }
}
