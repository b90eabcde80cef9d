// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: the sprite definitions of a collection, looked up by
// id or name. Create builds a collection from definitions at run time (the real ones are prefabs).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Names map to indexes through a dictionary that is rebuilt whenever spriteDefinitions is replaced
/// by another array. Duplicate names keep the first index, and inst is the collection itself.
/// </summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
    public Material[] materials = new Material[0];
    public string spriteCollectionName;

    private Dictionary<string, int> _lookup;
    private tk2dSpriteDefinition[] _lookupSource;

    public tk2dSpriteCollectionData inst
    {
        get { return this; }
    }

    public static tk2dSpriteCollectionData Create(string name, params tk2dSpriteDefinition[] definitions)
    {
        var data = new GameObject(name).AddComponent<tk2dSpriteCollectionData>();
        data.spriteCollectionName = name;
        data.spriteDefinitions = definitions;
        return data;
    }

    public int GetSpriteIdByName(string name)
    {
        return GetSpriteIdByName(name, 0);
    }

    public int GetSpriteIdByName(string name, int defaultValue)
    {
        if (_lookupSource != spriteDefinitions)
        {
            _lookup = new Dictionary<string, int>();
            for (int i = 0; i < spriteDefinitions.Length; i++)
                if (spriteDefinitions[i] != null && spriteDefinitions[i].name != null)
                    _lookup.TryAdd(spriteDefinitions[i].name, i);
            _lookupSource = spriteDefinitions;
        }
        return name != null && _lookup.TryGetValue(name, out var id) ? id : defaultValue;
    }

    public tk2dSpriteDefinition GetSpriteDefinition(string name)
    {
        int id = GetSpriteIdByName(name, -1);
        return id == -1 ? null : spriteDefinitions[id];
    }
}
