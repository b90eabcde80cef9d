/*
 * Holds persisted player settings in a lazily created singleton built on UserData's stored data.
 * The music and sound effect switches are read once with a default of true. A real change writes
 * the stored value, flags the data dirty and mutes or unmutes SoundManager. The nested Cached
 * structs each wrap one typed value at a path and read it once into a nullable cache. When
 * SetValue gets a new value, they write it to PlayerData.Instance.Data and call SetDirty.
 */
using System;
using UnityEngine;

using Hive;

public class PlayerData : UserData
{
    private const string DEFAULT_FILENAME = "player.dat";

    /// <summary>
    /// Shared by Instance and GetInstance, so whichever runs first fixes the concrete type of the
    /// singleton.
    /// </summary>
    private static PlayerData _instance = null;

    private Nullable<bool> _musicEnabled;
    private Nullable<bool> _sfxEnabled;

    protected PlayerData() : base(DEFAULT_FILENAME)
    {
    }

    public static PlayerData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Lets a subclass become the singleton if called before Instance is first read; if a plain
    /// PlayerData already exists, the cast to T throws InvalidCastException.
    /// </summary>
    protected static T GetInstance<T>() where T : PlayerData, new()
    {
        if (_instance == null)
        {
            _instance = new T();
        }
        return (T)_instance;
    }

    public bool MusicEnabled
    {
        get
        {
            if (_musicEnabled == null)
            {
                _musicEnabled = _data.OptBooleanFromPath("Player.MusicEnabled", true);
            }
            return (bool)_musicEnabled;
        }
        set
        {
            // The getter loads the cache first, so an unchanged value writes nothing and leaves
            // the data clean, and SoundManager is touched only on a real change.
            if (this.MusicEnabled == value)
                return;
            _dirty = true;

            _musicEnabled = value;
            _data.SetBooleanToPath("Player.MusicEnabled", value);
            SoundManager.Instance.MuteMusic = !value;
        }
    }

    public bool SfxEnabled
    {
        get
        {
            if (_sfxEnabled == null)
            {
                // Getter and setter both use the key Player.SxfEnabled; changing it in one place
                // would lose the value the other stored.
                _sfxEnabled = _data.OptBooleanFromPath("Player.SxfEnabled", true);
            }
            return (bool)_sfxEnabled;
        }
        set
        {
            if (this.SfxEnabled == value)
                return;
            _dirty = true;

            _sfxEnabled = value;
            _data.SetBooleanToPath("Player.SxfEnabled", value);
            SoundManager.Instance.MuteSfx = !value;
        }
    }

    #region Datas

    /// <summary>
    /// Stores a date as UTC ticks in an Int64 at _path. Being a struct, every copy has its own
    /// _cache, so setting a copy leaves the original's cache stale. Like the other Cached types it
    /// always goes through PlayerData.Instance.
    /// </summary>
    [Serializable]
    protected struct CachedDateTime
    {
        /// <summary>
        /// Has no SerializeField, so Unity does not serialize it; a deserialized value starts null
        /// and reads storage on first use.
        /// </summary>
        private DateTime? _cache;

        [SerializeField]
        private DateTime _defaultValue;

        [SerializeField]
        private string _path;

        public CachedDateTime(string path, DateTime defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;

        }

        public DateTime GetValue(DateTimeKind kind = DateTimeKind.Utc)
        {
            if (_cache == null)
            {
                // ToUniversalTime treats a Local or Unspecified default as local time, so a
                // default of 10:00 at UTC+2 is looked up as the ticks of 08:00 UTC.
                long timeStamp = this._defaultValue.ToUniversalTime().Ticks;
                _cache = new DateTime(PlayerData.Instance.Data.OptInt64FromPath(_path, timeStamp), DateTimeKind.Utc);
            }

            if (kind == DateTimeKind.Local)
                return ((DateTime)_cache).ToLocalTime();

            return (DateTime)_cache;
        }

        public bool SetValue(DateTime value)
        {
            // DateTime equality compares ticks and ignores Kind, so the cache is first converted
            // to the incoming kind; a Local 10:00 is compared with the cache in local time, not
            // its UTC ticks.
            if (value == this.GetValue(value.Kind))
                return false;
            // Normalised to UTC so the stored ticks and the cache match what GetValue reads back.
            value = value.ToUniversalTime();
            PlayerData.Instance.Data.SetInt64ToPath(_path, value.Ticks);
            PlayerData.Instance.SetDirty();
            _cache = value;
            return true;
        }
    }

    [Serializable]
    protected struct CachedBoolean
    {
        private bool? _cache;

        [SerializeField]
        private bool _defaultValue;

        [SerializeField]
        private string _path;

        public CachedBoolean(string path, bool defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        public bool GetValue()
        {
            if (_cache == null)
            {
                _cache = PlayerData.Instance.Data.OptBooleanFromPath(_path, _defaultValue);
            }
            return (bool)_cache;
        }

        /// <summary>
        /// Returns true only when the value differed and was written, so callers can react to real
        /// changes only.
        /// </summary>
        public bool SetValue(bool value)
        {
            if (value == this.GetValue())
                return false;
            PlayerData.Instance.Data.SetBooleanToPath(_path, value);
            PlayerData.Instance.SetDirty();
            _cache = value;
            return true;
        }

        /// <summary>
        /// Writes _defaultValue explicitly instead of clearing the path, and marks the data dirty
        /// only if the current value differs.
        /// </summary>
        public void Reset()
        {
            this.SetValue(this._defaultValue);
        }
    }

    [Serializable]
    protected struct CachedInt32
    {
        private int? _cache;

        [SerializeField]
        private int _defaultValue;

        [SerializeField]
        private string _path;

        public CachedInt32(string path, int defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;

        }

        public int GetValue()
        {
            if (_cache == null)
            {
                _cache = PlayerData.Instance.Data.OptInt32FromPath(_path, _defaultValue);
            }
            return (int)_cache;
        }

        public bool SetValue(int value)
        {
            // The check goes through GetValue, so the first SetValue on a fresh struct reads
            // storage before deciding whether anything changed.
            if (value == this.GetValue())
                return false;
            PlayerData.Instance.Data.SetInt32ToPath(_path, value);
            PlayerData.Instance.SetDirty();
            _cache = value;
            return true;
        }

        public void Reset()
        {
            this.SetValue(this._defaultValue);
        }
    }

    /// <summary>
    /// A default-initialised instance, made without the constructor, has a null _path and a zero
    /// _defaultValue.
    /// </summary>
    [Serializable]
    protected struct CachedInt64
    {
        private long? _cache;

        [SerializeField]
        private long _defaultValue;

        [SerializeField]
        private string _path;

        public CachedInt64(string path, long defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;

        }

        public long GetValue()
        {
            if (_cache == null)
            {
                _cache = PlayerData.Instance.Data.OptInt64FromPath(_path, _defaultValue);
            }
            return (long)_cache;
        }

        public bool SetValue(long value)
        {
            if (value == this.GetValue())
                return false;
            PlayerData.Instance.Data.SetInt64ToPath(_path, value);
            PlayerData.Instance.SetDirty();
            _cache = value;
            return true;
        }

        public void Reset()
        {
            this.SetValue(this._defaultValue);
        }
    }

    [Serializable]
    protected struct CachedUInt32
    {
        private uint? _cache;

        [SerializeField]
        private uint _defaultValue;

        [SerializeField]
        private string _path;

        public CachedUInt32(string path, uint defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;

        }

        public uint GetValue()
        {
            if (_cache == null)
            {
                _cache = PlayerData.Instance.Data.OptUInt32FromPath(_path, _defaultValue);
            }
            return (uint)_cache;
        }

        public bool SetValue(uint value)
        {
            if (value == this.GetValue())
                return false;
            PlayerData.Instance.Data.SetUInt32ToPath(_path, value);
            PlayerData.Instance.SetDirty();
            _cache = value;
            return true;
        }

        public void Reset()
        {
            this.SetValue(this._defaultValue);
        }
    }

    [Serializable]
    protected struct CachedUInt64
    {
        private ulong? _cache;

        [SerializeField]
        private ulong _defaultValue;

        [SerializeField]
        private string _path;

        public CachedUInt64(string path, ulong defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;

        }

        public ulong GetValue()
        {
            if (_cache == null)
            {
                _cache = PlayerData.Instance.Data.OptUInt64FromPath(_path, _defaultValue);
            }
            return (ulong)_cache;
        }

        public bool SetValue(ulong value)
        {
            if (value == this.GetValue())
                return false;
            PlayerData.Instance.Data.SetUInt64ToPath(_path, value);
            PlayerData.Instance.SetDirty();
            _cache = value;
            return true;
        }

        public void Reset()
        {
            this.SetValue(this._defaultValue);
        }
    }

    [Serializable]
    protected struct CachedSingle
    {
        private float? _cache;

        [SerializeField]
        private float _defaultValue;

        [SerializeField]
        private string _path;

        public CachedSingle(string path, float defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        public float GetValue()
        {
            if (_cache == null)
            {
                _cache = PlayerData.Instance.Data.OptSingleFromPath(_path, _defaultValue);
            }
            return (float)_cache;
        }

        public bool SetValue(float value)
        {
            // NaN never equals itself, so setting NaN always writes, marks dirty and returns true,
            // even when NaN is already stored.
            if (value == this.GetValue())
                return false;
            PlayerData.Instance.Data.SetSingleToPath(_path, value);
            PlayerData.Instance.SetDirty();
            _cache = value;
            return true;
        }

        public void Reset()
        {
            this.SetValue(this._defaultValue);
        }
    }

    [Serializable]
    protected struct CachedDouble
    {
        private double? _cache;

        [SerializeField]
        private double _defaultValue;

        [SerializeField]
        private string _path;

        public CachedDouble(string path, double defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        public double GetValue()
        {
            if (_cache == null)
            {
                _cache = PlayerData.Instance.Data.OptDoubleFromPath(_path, _defaultValue);
            }
            return (double)_cache;
        }

        public bool SetValue(double value)
        {
            // Equality is exact: 0.1 + 0.2 does not equal a stored 0.3, so it is written as a
            // change.
            if (value == this.GetValue())
                return false;
            PlayerData.Instance.Data.SetDoubleToPath(_path, value);
            PlayerData.Instance.SetDirty();
            _cache = value;
            return true;
        }

        public void Reset()
        {
            this.SetValue(this._defaultValue);
        }
    }

    [Serializable]
    protected struct CachedString
    {
        private string _cache;

        [SerializeField]
        private string _defaultValue;

        [SerializeField]
        private string _path;

        public CachedString(string path, string defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        public string GetValue()
        {
            // Null also means not loaded, so when the stored or default value is null, every call
            // reads storage again.
            if (_cache == null)
            {
                _cache = PlayerData.Instance.Data.OptStringFromPath(_path, _defaultValue);
            }
            return _cache;
        }

        public bool SetValue(string value)
        {
            // String == compares contents, so an equal string built elsewhere counts as unchanged.
            // Setting null caches null, which the next GetValue treats as not loaded.
            if (value == this.GetValue())
                return false;
            PlayerData.Instance.Data.SetStringToPath(_path, value);
            PlayerData.Instance.SetDirty();
            _cache = value;
            return true;
        }

        public void Reset()
        {
            this.SetValue(this._defaultValue);
        }
    }

    #endregion
}
