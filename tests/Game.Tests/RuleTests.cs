using System.IO;
using System.Linq;
using Xunit;

/// <summary>The rules under the jobs that need no window.</summary>
public class RuleTests
{
    [Fact]
    public void SessionScoreLivesAndDepth()
    {
        InputRecorder.Create();
        Session session = new Session();
        session.StartRound(false);
        Assert.Equal(3, session.Life);

        session.AddScore(100);
        Assert.Equal(100u, session.GetScore());
        // 0.5 a tick against a step of 64: one metre every 128 ticks, none while paused.
        for (int i = 0; i < 1280; i++) session.UpdateDepth();
        Assert.Equal(10, session.GetDepth());
        session.IsGameOver = true;
        for (int i = 0; i < 128; i++) session.UpdateDepth();
        Assert.Equal(10, session.GetDepth());
        session.IsGameOver = false;
        // From depth 10 the factor is 2; the score stops at 99999999.
        session.AddScore(100);
        Assert.Equal(300u, session.GetScore());
        session.AddScore(99999999);
        Assert.Equal(99999999u, session.GetScore());

        // EX reaching NEXT gives a life and makes NEXT half as long again; lives stop at 20.
        for (int i = 0; i < 50; i++) session.AddExp();
        Assert.Equal(4, session.Life);
        Assert.Equal(0, session.GetExp());
        Assert.Equal(75, session.GetNextExp());
        for (int i = 0; i < 200000; i++) session.AddExp();
        Assert.Equal(20, session.Life);
    }

    [Fact]
    public void RankingOrderAndRejectedFiles()
    {
        WGScoreTable table = new WGScoreTable();
        Assert.Equal(0, table.Insert(30000, 5));
        // A tie goes above the entry already there.
        Assert.Equal(2, table.Insert(19000, 7));
        table.GetRecord(2, out uint score, out int depth);
        Assert.Equal((19000u, 7), (score, depth));
        table.GetRecord(3, out score, out depth);
        Assert.Equal((19000u, 19), (score, depth));
        Assert.Equal(-1, table.Insert(10, 0));

        GameDriver.SelectStorage();
        table.Save();
        string file = GameDriver.SaveFile("score.dat");
        byte[] saved = File.ReadAllBytes(file);
        WGScoreTable loaded = new WGScoreTable();
        loaded.Load();
        loaded.GetRecord(0, out score, out depth);
        Assert.Equal((30000u, 5), (score, depth));

        // A bad checksum or a wrong length leaves the built-in table.
        byte[] corrupt = (byte[])saved.Clone();
        corrupt[corrupt.Length - 1] ^= 1;
        foreach (byte[] bytes in new[] { corrupt, saved.Take(saved.Length - 4).ToArray() })
        {
            File.WriteAllBytes(file, bytes);
            loaded.Load();
            loaded.GetRecord(0, out score, out depth);
            Assert.Equal((20000u, 20), (score, depth));
        }
        File.Delete(file);
    }

    [Fact]
    public void OptionsClampAndParkedLoad()
    {
        if (Music.Engine == null) Music.Initialize();
        Box<int> bgm = Settings.GetSetting(Settings.OptionId.BGM_VOLUME);
        Box<int> size = Settings.GetSetting(Settings.OptionId.SCREENSIZE);
        bgm.Value = 150;
        size.Value = 90;
        Settings.ApplyAll();
        Assert.Equal((100, 100), (bgm.Value, size.Value));
        Assert.Equal(1f, Music.VolumeScale);

        GameDriver.SelectStorage();
        bgm.Value = 30;
        Settings.Save();
        bgm.Value = 70;
        // Loading for a later restore keeps the live values until RestoreBackup, once.
        Settings.Load(true);
        Assert.Equal(70, bgm.Value);
        Assert.True(Settings.RestoreBackup());
        Assert.Equal(30, bgm.Value);
        Assert.False(Settings.RestoreBackup());
        File.Delete(GameDriver.SaveFile("option.dat"));
        bgm.Value = 100;
        size.Value = 120;
    }

    [Fact]
    public void DemoTrackDecodesIntoRecorderInput()
    {
        InputRecorder.Create();
        new Session().StartRound(true);
        InputRecorder recorder = InputRecorder.GetInstance();
        Assert.False(recorder.IsRecording());
        Assert.Equal(0u, recorder.GetBufferPosition());
        // The track holds A presses (bit 1) and D-pad directions (bits 256 to 2048).
        uint[] buffer = recorder.GetInputBuffer();
        Assert.Contains(buffer, v => (v & 1u) != 0);
        Assert.Contains(buffer, v => (v & 0xF00u) != 0);
    }

    class Probe : Behavior
    {
        public int Ticks;
        public bool FinishOnTick;
        protected override void OnTick() { Ticks++; if (FinishOnTick) SetDone(); }
    }

    [Fact]
    public void GroupAndSequenceStates()
    {
        // Group: an idle child ticks, an active one waits, a done one is removed.
        Probe idle = new Probe(), waiting = new Probe(), done = new Probe();
        waiting.SetActive();
        done.SetDone();
        Group group = new Group();
        group.Add(idle, waiting, done);
        group.Update();
        Assert.Equal((1, 0, 0), (idle.Ticks, waiting.Ticks, done.Ticks));
        Assert.Equal(2u, group.Count);

        // Sequence: children tick in order; an idle one holds back the rest, a finished one is
        // removed and the next one runs in the same frame, an active one lets the next run.
        Probe first = new Probe { FinishOnTick = true }, passed = new Probe(), blocking = new Probe(), later = new Probe();
        passed.SetActive();
        Sequence sequence = new Sequence();
        sequence.Add(first, passed, blocking, later);
        sequence.Update();
        Assert.Equal((1, 1, 1, 0), (first.Ticks, passed.Ticks, blocking.Ticks, later.Ticks));
        Assert.Equal(3u, sequence.Count);
    }

    class Phases : StateMachine
    {
        public override void Update() { }
        public override void LateUpdate() { }
        public override void HitTest() { }
        public override void Draw() { }
    }

    class Mark : IENDamaged
    {
        public int Tested;
        public bool TryHit(DamagerBody shot) { Tested++; return true; }
        public void BeginHitTest() { }
        public void EndHitTest() { }
    }

    [Fact]
    public void CollisionPhasesPairBucketsAndBoltScoresNextUpdate()
    {
        VecMath.InitConstants();
        InputRecorder.Create();
        Session session = new Session();
        session.StartRound(false);
        Phases phases = new Phases();
        ECvec at = new ECvec(320f, 100f);
        Bolt bolt = new Bolt(at, 0f);
        _ = new Bullet(0, ref at, 0f, 0f);
        Mark[] marks = { new Mark(), new Mark(), new Mark() };
        for (uint bucket = 0; bucket < 3; bucket++)
            new DamagedBody(marks[bucket], bucket).IsHittable = true;

        Assert.True(bolt.Update());
        phases.RunPhases();
        // Shots of bucket 0 meet targets of bucket 1, shots of bucket 1 targets of bucket 0, and
        // both meet bucket 2.
        Assert.Equal((1, 1, 2), (marks[0].Tested, marks[1].Tested, marks[2].Tested));
        Assert.Equal(0u, session.GetScore());
        // The bolt that hit scores on its next update and is gone.
        Assert.False(bolt.Update());
        Assert.Equal(10u, session.GetScore());
        phases.Shutdown();
    }

    class Pad : InputPad
    {
        public uint Down;
        protected override void Poll()
        {
            lastMask = pressedMask;
            pressedMask = Down;
            heldMask = (pressedMask ^ lastMask) & pressedMask;
        }
        protected override void OnTick() { }
    }

    [Fact]
    public void KeyRepeatWaitsTheDelayThenTheIntervalAndRestartsOnRelease()
    {
        Pad pad = new Pad();
        pad.Configure(8, 3, 2);
        uint[] down = { 8, 8, 8, 8, 8, 8, 0, 8, 8, 8, 8 };
        uint[] seen = new uint[down.Length];
        for (int i = 0; i < down.Length; i++)
        {
            pad.Down = down[i];
            pad.Tick();
            seen[i] = pad.GetHeld();
        }
        Assert.Equal(new uint[] { 8, 0, 0, 8, 0, 8, 0, 8, 0, 0, 8 }, seen);
        pad.Destroy();
    }

    [Fact]
    public void RecorderPlaybackEdgesAndRecordingOverwrites()
    {
        InputRecorder.Create();
        InputRecorder recorder = InputRecorder.GetInstance();
        recorder.LoadBuffer(ByteCodec.UintsToBytes(new uint[] { 0, 1, 1, 0x101 }));
        recorder.ResetBufferPosition();
        recorder.SetPlayback(true);
        uint[] held = new uint[4], pressed = new uint[4];
        for (int i = 0; i < 4; i++)
        {
            recorder.Poll();
            held[i] = recorder.GetButtons();
            pressed[i] = recorder.GetPressedButtons();
        }
        Assert.Equal(new uint[] { 0, 1, 1, 0x101 }, held);
        Assert.Equal(new uint[] { 0, 1, 0, 0x100 }, pressed);

        // Recording writes the live pad (none here) into the same slots that playback reads.
        recorder.ResetBufferPosition();
        recorder.SetRecording(true);
        recorder.Poll();
        recorder.Poll();
        Assert.Equal(2u, recorder.GetBufferPosition());
        Assert.Equal(new uint[] { 0, 0, 1, 0x101 }, recorder.GetInputBuffer().Take(4));
        recorder.SetRecording(false);
        recorder.ResetBufferPosition();
        recorder.Poll();
        recorder.Poll();
        recorder.Poll();
        Assert.Equal((1u, 1u), (recorder.GetButtons(), recorder.GetPressedButtons()));
    }

    [Fact]
    public void CellIdsFrom145AddressFontTiles()
    {
        EScellSet tile = CellTable.GetCellSet(145 + 35);
        Assert.Equal((Ids.Mode.Tex2, 24u, 16u, 8u, 8u), (tile.kind, tile.left, tile.top, tile.right, tile.bottom));
        EScellSet row = CellTable.GetCellSet(144);
        Assert.Equal((Ids.Mode.Cg2__, 0u, 64u, 64u), (row.kind, row.left, row.top, row.right));
    }

    [Fact]
    public void FormatNumberPadsLeftAndNeverCuts()
    {
        Assert.Equal("00042", TextRenderer.FormatNumber(42, 5, '0'));
        Assert.Equal("0-5", TextRenderer.FormatNumber(-5, 3, '0'));
        Assert.Equal("123456", TextRenderer.FormatNumber(123456, 4, ' '));
        Assert.Equal("7", TextRenderer.FormatNumber(7, 4, '\0'));
    }
}
