/*
 * A rect mesh that shows one sprite of a 2D Toolkit sprite collection: it keeps the collection and
 * the sprite id, draws with the sprite's material, and leaves the mesh to its subclasses (without a
 * sprite the base quad is drawn). Changing the collection or the sprite marks material and geometry
 * dirty.
 */
using UnityEngine;

namespace Hive.RectGraphics
{
    public abstract class BaseTkSprite : RectMesh
    {
        [SerializeField]
        private tk2dSpriteCollectionData _collection;

        [SerializeField]
        private int _spriteId;

        private tk2dSpriteCollectionData _collectionInst;

        /// <summary>
        /// A new collection starts at its first sprite.
        /// </summary>
        public tk2dSpriteCollectionData Collection
        {
            get { return _collection; }
            set
            {
                if (_collection == value)
                    return;
                _collection = value;
                _collectionInst = null;
                _spriteId = 0;
                MarkRebuild(DityFlag.Material | DityFlag.Geometry);
            }
        }

        protected tk2dSpriteCollectionData CollectionInst
        {
            get
            {
                if (_collectionInst == null && _collection != null)
                    _collectionInst = _collection.inst;
                return _collectionInst;
            }
        }

        protected tk2dSpriteDefinition CurrentSpriteDefinition
        {
            get
            {
                var inst = CollectionInst;
                if (inst == null || _spriteId < 0 || _spriteId >= inst.spriteDefinitions.Length)
                    return null;
                return inst.spriteDefinitions[_spriteId];
            }
        }

        public string SpriteName
        {
            get
            {
                var definition = CurrentSpriteDefinition;
                return definition == null ? null : definition.name;
            }
        }

        /// <summary>
        /// An unknown name is logged and leaves the current sprite.
        /// </summary>
        public bool SetSprite(string spriteName)
        {
            var inst = CollectionInst;
            var id = inst == null ? -1 : inst.GetSpriteIdByName(spriteName, -1);
            if (id == -1)
            {
                Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
                return false;
            }

            if (id != _spriteId)
            {
                _spriteId = id;
                MarkRebuild(DityFlag.Material | DityFlag.Geometry);
            }
            return true;
        }

        /// <summary>
        /// Sizes the rect to the sprite's native bounds.
        /// </summary>
        public void SetNativeSize()
        {
            var definition = CurrentSpriteDefinition;
            if (definition == null)
                return;
            rectTransform.sizeDelta = definition.GetBounds().size;
            MarkRebuild(DityFlag.Geometry);
        }

        protected override Material MainMaterial
        {
            get
            {
                var definition = CurrentSpriteDefinition;
                if (definition == null)
                    return base.MainMaterial;
                if (definition.material != null)
                    return definition.material;
                var materials = CollectionInst.materials;
                return definition.materialId >= 0 && definition.materialId < materials.Length
                    ? materials[definition.materialId]
                    : base.MainMaterial;
            }
        }
    }
}
