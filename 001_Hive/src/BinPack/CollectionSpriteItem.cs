/*
 * Serializable pairing of a name and a texture that reports padded pixel dimensions.
 */
using System;
using UnityEngine;

namespace BinPack
{
	[Serializable]
	public class CollectionSpriteItem
	{
		[SerializeField]
		private string _name;
		[SerializeField]
		private Texture2D _texture;

		public CollectionSpriteItem( string name, Texture2D texture )
		{
			_name = name;
			_texture = texture;
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public Texture2D Texture
		{
			get
			{
				return _texture;
			}
			set
			{
				_texture = value;
			}
		}

		/// <summary>
		/// Returns width and height grown by extrude on every side, so a 64×32 texture with extrude
		/// 2 gives {68, 36}.
		/// </summary>
		public int[] Size( int extrude )
		{
			return new [] { _texture.width + extrude * 2, _texture.height + extrude * 2 };
		}
	}
}
