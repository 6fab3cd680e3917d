/*
 * Exercises GameData's settings, stars and skins, EncryptUtil's text files, the Android-only ad
 * calls, IsSameOrSubclassOf, RotationY's looping spin and Sound's mute switch. Preferences persist
 * in a file beside the test program between runs, so the values read back are set first or picked
 * unlikely to exist already.
 */
using System;
using System.IO;
using DG.Tweening;
using UnityEngine;
using Xunit;

// Engine state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void SettingsComeBackAndAreSavedEncrypted()
    {
        // Each property set here is read back through its key, checking that the property stores
        // under that key.
        var data = GameData.Instance;
        data.Level = 7;
        data.VoiceVolume = 0.25f;
        data.LastGiftTime = 987654321012;
        Assert.Equal(7, data.getInt(GameData.key_level, 1));
        Assert.Equal(0.25f, data.getFloat(GameData.key_voice_volume, 1));
        Assert.Equal(987654321012, data.getLong(GameData.key_last_gift_time, 0));
        Assert.Equal(5, data.getInt("never_set", 5));

        // The prefs file itself is read: neither the key name nor the long value may appear in
        // plain text.
        var saved = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Assert.DoesNotContain(GameData.key_last_gift_time, saved);
        Assert.DoesNotContain("987654321012", saved);
    }

    [Fact]
    public void LevelStarsAndSkins()
    {
        var data = GameData.Instance;
        data.setLevelStar(3, 2);
        Assert.Equal(2, data.getLevelStar(3));
        Assert.Equal(0, data.getLevelStar(-1));

        // & binds tighter than |, so this is (TickCount & 0xffff) | 1, an odd id from 1 to 65535,
        // never 0; a TickCount of 0x20002 gives 3.
        int skin = Environment.TickCount & 0xffff | 1;
        Assert.Equal(1, data.getSkinStatus(0));
        Assert.Equal(0, data.getSkinStatus(skin));
        data.setSkinStatus(skin);
        Assert.Equal(1, data.getSkinStatus(skin));
    }

    [Fact]
    public void TextFileEncryptedAndPlain()
    {
        var file = Path.GetTempFileName();
        var util = new EncryptUtil();
        util.CreateTextFile(file, "关卡 12", true);
        Assert.NotEqual("关卡 12", File.ReadAllText(file));
        Assert.Equal("关卡 12", util.LoadTextFile(file, true));
        util.CreateTextFile(file, "关卡 12", false);
        Assert.Equal("关卡 12", File.ReadAllText(file));
        Assert.Equal("关卡 12", util.LoadTextFile(file, false));
        File.Delete(file);
    }

    [Fact]
    public void AdCallsAskTheBridgeOnAndroidOnly()
    {
        Assert.True(GameData.Instance.getVideoAdCache());
        Assert.False(GameData.Instance.getAdOpen());
        Application.platform = RuntimePlatform.Android;
        try
        {
            // On Android the bridge answers default values, so both read false, and
            // showInterstitial must not throw.
            Assert.False(GameData.Instance.getVideoAdCache());
            Assert.False(GameData.Instance.getAdOpen());
            GameData.Instance.showInterstitial("1");
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }

    [Fact]
    public void IsSameOrSubclassOf()
    {
        var sound = new GameObject("Sound").AddComponent<Sound>();
        Assert.True(sound.IsSameOrSubclassOf<MonoBehaviour>());
        Assert.False(sound.IsSameOrSubclassOf<CameraFollow>());
        Assert.False(((Component)null).IsSameOrSubclassOf<Sound>());
    }

    [Fact]
    public void RotationYSpinsWithEachManualUpdate()
    {
        var coin = new GameObject("Coin");
        coin.AddComponent<RotationY>();
        coin.SendMessage("Start");
        float yaw = coin.transform.rotation.eulerAngles.y;
        DOTween.ManualUpdate(0.25f, 0.25f);
        // The expected turn is -360 degrees per second, restarting from the start angle each loop:
        // a further full second lands on -90 again, and 1.75 s in all is 0.75 of a loop, -270.
        Assert.Equal(yaw - 90, coin.transform.rotation.eulerAngles.y, 3);
        DOTween.ManualUpdate(1f, 1f);
        Assert.Equal(yaw - 90, coin.transform.rotation.eulerAngles.y, 3);
        DOTween.ManualUpdate(0.5f, 0.5f);
        Assert.Equal(yaw - 270, coin.transform.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void SoundPlaysOnlyWithVoiceOn()
    {
        var gameObject = new GameObject("Sound");
        var audio = gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<Sound>();
        // AddComponent doesn't run Awake in this engine, so it is sent by hand to set
        // Sound.Instance.
        gameObject.SendMessage("Awake");
        Sound.Instance.PlayEffect("drive", true);
        Assert.True(audio.isPlaying && audio.loop);
        Assert.Equal("drive", audio.clip.name);
        Assert.Equal(GameData.Instance.VoiceVolume, audio.volume);

        // Stopping first makes isPlaying false, so the check below shows that the muted call never
        // played.
        Sound.Instance.StopEffect();
        GameData.Instance.Voice = 0;
        try
        {
            Sound.Instance.PlayEffect("coin");
            Assert.False(audio.isPlaying);
        }
        finally
        {
            GameData.Instance.Voice = 1;
        }
    }
}
