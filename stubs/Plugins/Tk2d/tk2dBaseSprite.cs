// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite component that shows one definition of a sprite
// collection, with colour and scale. It draws nothing; ids, names, colour and bounds work as in tk2d.
using System;
using UnityEngine;

/// <summary>
/// Holds the collection, sprite id, colour and scale. Every sprite change, whether by id or by
/// name, goes through SetSprite(collection, id). That method clamps the id into the collection's
/// range and returns early if nothing changed. Otherwise it stores the pair, calls Build and raises
/// SpriteChanged.
/// </summary>
public abstract class tk2dBaseSprite : MonoBehaviour, tk2dRuntime.ISpriteCollectionForceBuild
{
    public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

    [SerializeField]
    private tk2dSpriteCollectionData collection;

    [SerializeField]
    protected Color _color = Color.white;

    [SerializeField]
    protected Vector3 _scale = Vector3.one;

    [SerializeField]
    protected int _spriteId;

    public event Action<tk2dBaseSprite> SpriteChanged;

    public tk2dSpriteCollectionData Collection
    {
        get { return collection; }
        set { collection = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public int spriteId
    {
        get { return _spriteId; }
        set { SetSprite(collection, value); }
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            var inst = collection != null ? collection.inst : null;
            if (inst == null || _spriteId < 0 || _spriteId >= inst.spriteDefinitions.Length)
                return null;
            return inst.spriteDefinitions[_spriteId];
        }
    }

    public tk2dSpriteDefinition GetCurrentSpriteDef()
    {
        return CurrentSprite;
    }

    public void SetSprite(int newSpriteId)
    {
        SetSprite(collection, newSpriteId);
    }

    public bool SetSprite(string spriteName)
    {
        return SetSprite(collection, spriteName);
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        int id = newCollection != null ? newCollection.GetSpriteIdByName(spriteName, -1) : -1;
        if (id == -1)
        {
            Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
            return false;
        }
        SetSprite(newCollection, id);
        return true;
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        int count = newCollection != null ? newCollection.inst.spriteDefinitions.Length : 0;
        newSpriteId = count == 0 ? 0 : Mathf.Clamp(newSpriteId, 0, count - 1);
        if (newCollection == collection && newSpriteId == _spriteId)
            return;
        collection = newCollection;
        _spriteId = newSpriteId;
        Build();
        SpriteChanged?.Invoke(this);
    }

    public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection)
    {
        return collection == spriteCollection;
    }

    // Local bounds of the current sprite with the sprite's scale applied.
    public virtual Bounds GetBounds()
    {
        var sprite = CurrentSprite;
        if (sprite == null)
            return new Bounds();
        var b = sprite.GetBounds();
        var size = Vector3.Scale(b.size, _scale);
        return new Bounds(Vector3.Scale(b.center, _scale), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
    }

    // No mesh is drawn, so building has nothing to fill.
    public virtual void Build()
    {
    }

    public void ForceBuild()
    {
        Build();
    }
}
