/*
 * Holds one JSON object that is loaded from and saved to a named storage file, with a dirty flag
 * deciding whether Save actually writes. Load must run before Save does anything. It replaces Data
 * with a fresh object, which is cleared again if a read fails, and then calls the OnLoaded hook.
 * Subclasses keep typed values in the nested cached property structs. Each struct reads its value
 * at a JSON path once, writes changes back into Data and marks the owner dirty, so a later Save
 * persists them.
 */
using System;
using Hive.Json;
using UnityEngine;

public class UserData
{
    protected readonly string _filename;
    private bool _loaded;
    protected bool _dirty;

    protected JsonObject _data = new JsonObject();
    public JsonObject Data { get { return _data; } }

    public UserData(string filename)
    {
        // A null name is rejected at construction, so every later storage call has a name.
        if (filename == null) { throw new NullReferenceException("Filename must be not null!"); }
        _filename = filename;
    }

    public void SetDirty()
    {
        _dirty = true;
    }

    public void Load()
    {
        // Stays false while loading, so if LoadJson throws (for example a NotSupportedException),
        // Save remains disabled.
        _loaded = false;
        
        JsonObject node = new JsonObject();
        // Clearing on each failure removes content merged from a partly read file before the next
        // variant is tried. If neither file exists, the object stays empty and becomes the new
        // data.
        Storage.LoadJson(_filename, node, e1 => { node.Clear(); }, e2 => { node.Clear(); });
        // Data is replaced even when nothing loaded, so values written before Load are discarded.
        // Cached property structs are not reset by this and keep whatever they last read.
        _data = node;
        
        _loaded = true;
        _dirty = false;
        OnLoaded();
    }

    public void Save(bool force = false)
    {
        // Does nothing until Load has completed at least once.
        if (!_loaded) { return; }
        // force writes even when nothing was marked dirty. OnSaving runs just before the write so
        // a subclass can push pending values into Data.
        if (_dirty || force)
        {
            OnSaving();
            Storage.SaveJson(_filename, _data);
        }
        // Cleared even when nothing was written, since no change is then pending.
        _dirty = false;
    }

    public void Delete()
    {
        // Removes the active file and its backup but leaves Data and the flags unchanged, so a
        // later dirty or forced Save writes the file again.
        Storage.Delete(_filename);
    }

    protected virtual void OnLoaded()
    {
    }

    protected virtual void OnSaving()
    {
    }

    /// <summary>
    /// Only the default and the path carry SerializeField, so a serialized copy starts with an
    /// empty cache. Because this is a struct, the cache lives in whichever copy the call is made
    /// on. It must be held in a mutable field for GetValue's caching and SetValue's update to
    /// persist.
    /// </summary>
    [Serializable]
    protected struct CachedDateTimeProperty
    {
        private DateTime? _cache;
        [SerializeField]
        private DateTime _defaultValue;
        [SerializeField]
        private string _path;

        public CachedDateTimeProperty(string path, DateTime defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        /// <summary>
        /// Reads the stored UTC ticks once, falling back to the default converted to UTC. Only
        /// Local changes the result; any other kind returns the cached UTC value.
        /// </summary>
        public DateTime GetValue(UserData obj, DateTimeKind kind = DateTimeKind.Utc)
        {
            // cache it
            if (!_cache.HasValue)
            {
                long binary = _defaultValue.ToUniversalTime().Ticks;
                _cache = new DateTime(obj.Data.OptInt64FromPath(_path, binary), DateTimeKind.Utc);
            }

            // get with different kind
            if (kind == DateTimeKind.Local)
            {
                return _cache.Value.ToLocalTime();
            }

            // get directly
            return _cache.Value;
        }

        public bool SetValue(UserData obj, DateTime value)
        {
            // DateTime equality compares ticks only, so the stored value is first brought into the
            // caller's kind. A Local value is compared with the local time, and any other kind
            // with the UTC value.
            if (value == GetValue(obj, value.Kind))
            {
                return false;
            }
            
            // Stored as UTC ticks so the value reads back the same whatever the local time zone
            // is.
            value = value.ToUniversalTime();
            obj.Data.SetInt64ToPath(_path, value.Ticks);
            obj.SetDirty();
            _cache = value;
            return true;
        }
    }

    [Serializable]
    protected struct CachedBooleanProperty
    {
        private bool? _cache;
        [SerializeField]
        private bool _defaultValue;
        [SerializeField]
        private string _path;

        public CachedBooleanProperty(string path, bool defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        /// <summary>
        /// Every cached struct below follows the same pattern. The first call reads the path with
        /// the default as fallback, and later calls return the cache without consulting Data.
        /// </summary>
        public bool GetValue(UserData obj)
        {
            if (!_cache.HasValue)
            {
                _cache = obj.Data.OptBooleanFromPath(_path, _defaultValue);
            }

            return _cache.Value;
        }

        public bool SetValue(UserData obj, bool value)
        {
            // Writing an equal value does nothing and returns false, so the owner is marked dirty
            // only on a real change.
            if (value == GetValue(obj))
            {
                return false;
            }
            
            obj.Data.SetBooleanToPath(_path, value);
            obj.SetDirty();
            _cache = value;
            return true;
        }
    }

    [Serializable]
    protected struct CachedInt32Property
    {
        private int? _cache;
        [SerializeField]
        private int _defaultValue;
        [SerializeField]
        private string _path;

        public CachedInt32Property(string path, int defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        public int GetValue(UserData obj)
        {
            if (!_cache.HasValue)
            {
                _cache = obj.Data.OptInt32FromPath(_path, _defaultValue);
            }

            return _cache.Value;
        }

        public bool SetValue(UserData obj, int value)
        {
            if (value == GetValue(obj))
            {
                return false;
            }
            
            obj.Data.SetInt32ToPath(_path, value);
            obj.SetDirty();
            _cache = value;
            return true;
        }
    }

    [Serializable]
    protected struct CachedInt64Property
    {
        private long? _cache;
        [SerializeField]
        private long _defaultValue;
        [SerializeField]
        private string _path;

        public CachedInt64Property(string path, long defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        public long GetValue(UserData obj)
        {
            if (!_cache.HasValue)
            {
                _cache = obj.Data.OptInt64FromPath(_path, _defaultValue);
            }

            return _cache.Value;
        }

        public bool SetValue(UserData obj, long value)
        {
            if (value == GetValue(obj))
            {
                return false;
            }
            
            obj.Data.SetInt64ToPath(_path, value);
            obj.SetDirty();
            _cache = value;
            return true;
        }
    }

    [Serializable]
    protected struct CachedUInt32Property
    {
        private uint? _cache;
        [SerializeField]
        private uint _defaultValue;
        [SerializeField]
        private string _path;

        public CachedUInt32Property(string path, uint defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        public uint GetValue(UserData obj)
        {
            if (!_cache.HasValue)
            {
                _cache = obj.Data.OptUInt32FromPath(_path, _defaultValue);
            }

            return _cache.Value;
        }

        public bool SetValue(UserData obj, uint value)
        {
            if (value == GetValue(obj))
            {
                return false;
            }
            
            obj.Data.SetUInt32ToPath(_path, value);
            obj.SetDirty();
            _cache = value;
            return true;
        }
    }

    [Serializable]
    protected struct CachedUInt64Property
    {
        private ulong? _cache;
        [SerializeField]
        private ulong _defaultValue;
        [SerializeField]
        private string _path;

        public CachedUInt64Property(string path, ulong defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        public ulong GetValue(UserData obj)
        {
            if (!_cache.HasValue)
            {
                _cache = obj.Data.OptUInt64FromPath(_path, _defaultValue);
            }

            return _cache.Value;
        }

        public bool SetValue(UserData obj, ulong value)
        {
            if (value == GetValue(obj))
            {
                return false;
            }
            
            obj.Data.SetUInt64ToPath(_path, value);
            obj.SetDirty();
            _cache = value;
            return true;
        }
    }

    [Serializable]
    protected struct CachedSingleProperty
    {
        private float? _cache;
        [SerializeField]
        private float _defaultValue;
        [SerializeField]
        private string _path;

        public CachedSingleProperty(string path, float defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        public float GetValue(UserData obj)
        {
            if (!_cache.HasValue)
            {
                _cache = obj.Data.OptSingleFromPath(_path, _defaultValue);
            }

            return _cache.Value;
        }

        public bool SetValue(UserData obj, float value)
        {
            // NaN never equals itself, so setting NaN always writes and marks the owner dirty.
            if (value == GetValue(obj))
            {
                return false;
            }
            
            obj.Data.SetSingleToPath(_path, value);
            obj.SetDirty();
            _cache = value;
            return true;
        }
    }

    [Serializable]
    protected struct CachedDoubleProperty
    {
        private double? _cache;
        [SerializeField]
        private double _defaultValue;
        [SerializeField]
        private string _path;

        public CachedDoubleProperty(string path, double defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        public double GetValue(UserData obj)
        {
            if (!_cache.HasValue)
            {
                _cache = obj.Data.OptDoubleFromPath(_path, _defaultValue);
            }

            return _cache.Value;
        }

        public bool SetValue(UserData obj, double value)
        {
            if (value == GetValue(obj))
            {
                return false;
            }
            
            obj.Data.SetDoubleToPath(_path, value);
            obj.SetDirty();
            _cache = value;
            return true;
        }
    }

    [Serializable]
    protected struct CachedStringProperty
    {
        private string _cache;
        [SerializeField]
        private string _defaultValue;
        [SerializeField]
        private string _path;

        public CachedStringProperty(string path, string defaultValue)
        {
            _cache = null;
            _defaultValue = defaultValue;
            _path = path;
        }

        public string GetValue(UserData obj)
        {
            // null also serves as the not-yet-read marker, so when the stored value and the
            // default are both null the path is read again on every call.
            if (_cache == null)
            {
                _cache = obj.Data.OptStringFromPath(_path, _defaultValue);
            }

            return _cache;
        }

        public bool SetValue(UserData obj, string value)
        {
            // After null is set, the cache is empty again, so the next GetValue reads the path
            // from Data.
            if (value == GetValue(obj))
            {
                return false;
            }
            
            obj.Data.SetStringToPath(_path, value);
            obj.SetDirty();
            _cache = value;
            return true;
        }
    }
}
