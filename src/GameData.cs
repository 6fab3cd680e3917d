/*
 * Holds saved settings and progress as a singleton: the constructor loads each persisted value
 * from PlayerPrefs, and each persisted property setter updates its field and writes it back at
 * once. Storage goes through getInt, getFloat and getLong and their setters, which pass both key
 * and value through EncryptUtil and store them as strings. Stars and skin unlocks use a base key
 * with an index appended. It also keeps unsaved per-run state and wraps Android calls for ads.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData
{

    /// <summary>
    /// These must stay above _instance: static initializers run in text order, and the constructor
    /// reads them while building the instance, so moving _instance higher would leave them null at
    /// that point.
    /// </summary>
    public static string key_level_star = "level_star";
    public static string key_level = "level";
    public static string key_coin = "score";
    public static string key_skin = "skin";
    public static string key_voice = "voice";
    public static string key_voice_volume = "voice_volume";
    public static string key_music = "music";
    public static string key_music_volume = "music_volume";
    public static string key_vibrate = "vibrate";
    public static string key_unlockskin = "unlockskin";
    public static string key_history_score = "historyScore";
    public static string key_total_score = "total_score";
    public static string key_last_gift_time = "last_gift_time";
    public static string key_has_guide = "has_guide";

    /// <summary>
    /// Kept in memory only; nothing in this class loads or saves it.
    /// </summary>
    public List<RankInfo> rankInfos = new List<RankInfo>();
    /// <summary>
    /// Not persisted, unlike Skin; starts at -1 on each launch.
    /// </summary>
    public int selectSkin = -1;


    /// <summary>
    /// Built during static initialization; the private constructor stops other code from making
    /// another GameData.
    /// </summary>
    private static readonly GameData _instance = new GameData();
    public static GameData Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Persisted properties return the cached field and, on set, write the value to PlayerPrefs
    /// immediately, so it survives restarts.
    /// </summary>
    public int HasGuide
    {
        get { return this.mHasGuide; }
        set
        {
            mHasGuide = value;
            setInt(key_has_guide, mHasGuide);
        }
    }

    public int Level
    {
        get { return this.mLevel; }
        set
        {
            mLevel = value;
            setInt(key_level, mLevel);
        }
    }
    public int Coin
    {
        get { return this.mCoin; }
        set
        {
            mCoin = value;
            setInt(key_coin, mCoin);
        }
    }
    public int Skin
    {
        get { return this.mSkin; }
        set
        {
            mSkin = value;
            setInt(key_skin, mSkin);
        }
    }
    public int Voice
    {
        get { return this.mVoice; }
        set
        {
            mVoice = value;
            setInt(key_voice, mVoice);
        }
    }
    public float VoiceVolume
    {
        get { return this.mVoiceVolume; }
        set
        {
            mVoiceVolume = value;
            setFloat(key_voice_volume, mVoiceVolume);
        }
    }
    public int Vibrate
    {
        get { return this.mVibrate; }
        set
        {
            mVibrate = value;
            setInt(key_vibrate, mVibrate);
        }
    }
    public int Music
    {
        get { return this.mMusic; }
        set
        {
            mMusic = value;
            setInt(key_music, mMusic);
        }
    }
    public float MusicVolume
    {
        get { return this.mMusicVolume; }
        set
        {
            mMusicVolume = value;
            setFloat(key_music_volume, mMusicVolume);
        }
    }
    /// <summary>
    /// Nothing in this class saves these flags or the cur fields, so they reset each launch; the
    /// constructor seeds curLevel from Level.
    /// </summary>
    public bool startGeneratorCar;

    public bool startMove;
    public bool startMoveCamera;
    public bool endMoveCamera;
    public bool startFollowCamera;

    public int curLevel;

    public int curCoin;
    public int curScore;

    public int HistoryScore
    {
        get { return this.mHistoryScore; }
        set
        {
            mHistoryScore = value;
            setInt(key_history_score, mHistoryScore);
        }
    }

    public int TotalScore
    {
        get { return this.mTotalScore; }
        set
        {
            mTotalScore = value;
            setInt(key_total_score, mTotalScore);
        }
    }

    /// <summary>
    /// Level 3 reads the key "level_star3"; -1 or lower returns 0 without a lookup, and an unsaved
    /// level also gives 0.
    /// </summary>
    public int getLevelStar(int level)
    {
        int star = 0;
        if (level <= -1)
        {
            star = 0;
        }
        else
        {
            star = getInt(key_level_star + level, 0);
        }
        return star;
    }

    public void setLevelStar(int level, int star)
    {
        setInt(key_level_star + level, star);
    }

    /// <summary>
    /// Index 0 or below always reports 1, so the first skin counts as unlocked with no saved data;
    /// index 2 reads "unlockskin2" and gives 0 until setSkinStatus(2) runs.
    /// </summary>
    public int getSkinStatus(int index)
    {
        int status = 0;
        if (index <= 0)
        {
            status = 1;
        }
        else
        {
            status = getInt(key_unlockskin + index, 0);
        }
        return status;
    }

    /// <summary>
    /// Always writes 1; this method has no way to mark a skin locked again.
    /// </summary>
    public void setSkinStatus(int index)
    {
        setInt(key_unlockskin + index, 1);
    }

    long mLastGiftTime;

    public long LastGiftTime
    {
        get { return this.mLastGiftTime; }
        set
        {
            mLastGiftTime = value;
            setLong(key_last_gift_time, mLastGiftTime);
        }
    }

    /// <summary>
    /// In memory only; false on each launch.
    /// </summary>
    bool mGameStart = false;

    public bool GameStart
    {
        get { return this.mGameStart; }
        set { this.mGameStart = value; }
    }

    /// <summary>
    /// The key is encrypted the same way setInt stores it; a missing key gives an empty string and
    /// so defaultValue, while stored text that does not decrypt to an integer makes int.Parse
    /// throw.
    /// </summary>
    public int getInt(string key, int defaultValue)
    {
        int value = defaultValue;
        string stored = PlayerPrefs.GetString(EncryptUtil.Encrypt(key));
        if (!string.IsNullOrEmpty(stored))
        {
            value = int.Parse(EncryptUtil.Decrypt(stored));
        }
        return value;
    }
    /// <summary>
    /// The value becomes text (25 becomes "25") before Encrypt; setFloat and setLong follow the
    /// same scheme, and their getters parse that text back.
    /// </summary>
    public void setInt(string key, int value)
    {
        PlayerPrefs.SetString(EncryptUtil.Encrypt(key), EncryptUtil.Encrypt(string.Empty + value));
    }

    public float getFloat(string key, float defaultValue)
    {
        float value = defaultValue;
        string stored = PlayerPrefs.GetString(EncryptUtil.Encrypt(key));
        if (!string.IsNullOrEmpty(stored))
        {
            value = float.Parse(EncryptUtil.Decrypt(stored));
        }
        return value;
    }
    public void setFloat(string key, float value)
    {
        PlayerPrefs.SetString(EncryptUtil.Encrypt(key), EncryptUtil.Encrypt(string.Empty + value));
    }

    public long getLong(string key, long defaultValue)
    {
        long value = defaultValue;
        string stored = PlayerPrefs.GetString(EncryptUtil.Encrypt(key));
        if (!string.IsNullOrEmpty(stored))
        {
            value = long.Parse(EncryptUtil.Decrypt(stored));
        }
        return value;
    }
    public void setLong(string key, long value)
    {
        PlayerPrefs.SetString(EncryptUtil.Encrypt(key), EncryptUtil.Encrypt(string.Empty + value));
    }
    /// <summary>
    /// On Android, calls funcName on the current Unity activity, passing para or, when para is
    /// empty, no argument; para must not be null. On other platforms it does nothing.
    /// </summary>
    public void CallAndroidFunc(string funcName, string para)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (para.Length > 0)
            {
                jo.Call(funcName, para);
            }
            else
            {
                jo.Call(funcName);
            }
        }
    }
    /// <summary>
    /// Off Android this returns true, so getVideoAdCache returns true there.
    /// </summary>
    public bool CallAndroidFunc(string funcName)
    {
        bool ret = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            ret = jo.Call<bool>(funcName);
        }
        else
        {
            ret = true;
        }
        return ret;
    }


    public void showInterstitial(string index)
    {
        CallAndroidFunc("showInterstitial", index);
    }

    public bool getVideoAdCache()
    {
        return CallAndroidFunc("getVideoAdCache");
    }

    /// <summary>
    /// Calls a static Java method instead of the activity, and returns false off Android, unlike
    /// the true default of CallAndroidFunc(string).
    /// </summary>
    public bool getAdOpen()
    {
        bool ret = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            using AndroidJavaClass cls = new AndroidJavaClass("com.minigame.util.AdUtil");
            ret = cls.CallStatic<bool>("getAdOpen");
        }
        return ret;
    }


    /// <summary>
    /// Defaults when nothing is saved: level 1, voice, music and vibrate 1, both volumes 1.0,
    /// everything else 0. These reads overwrite the field initializers below, which run before the
    /// constructor body.
    /// </summary>
    GameData()
    {
        startMove = false;
        mLevel = getInt(key_level, 1);
        curLevel = mLevel;

        mCoin = getInt(key_coin, 0);
        mSkin = getInt(key_skin, 0);
        mVoice = getInt(key_voice, 1);
        mVoiceVolume = getFloat(key_voice_volume, 1.0f);
        mMusic = getInt(key_music, 1);
        mMusicVolume = getFloat(key_music_volume, 1.0f);
        mVibrate = getInt(key_vibrate, 1);
        mHistoryScore = getInt(key_history_score, 0);
        mTotalScore = getInt(key_total_score, 0);

        mLastGiftTime = getLong(key_last_gift_time, 0);
        mHasGuide = getInt(key_has_guide, 0);
    }

    int mLevel = 1; //记录当前玩到第几关

    int mCoin;
    int mSkin;
    int mVoice = 1;
    float mVoiceVolume = 1;
    int mMusic = 1;
    float mMusicVolume = 1;
    int mVibrate = 1;


    int mHistoryScore = 0;
    int mTotalScore = 0;

    int mHasGuide = 0;
}
