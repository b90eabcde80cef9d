/*
 * Facebook settings on the app profile. AppId and AppName are serialized, while the
 * [NonSerialized] fields start from their initializers rather than stored values.
 * FacebookPlugin.Configure copies those fields into FBHelper.
 */
using System;
using UnityEngine;
using Hive.Application;

//====================================================

/// <summary>
/// Facebook settings
/// </summary>
[Serializable]
public sealed class FacebookExtension : AppProfileExtension
{
	public string AppId;
	public string AppName;
	
	[NonSerialized]
	public string[] ReadPermissions = new string[] { "user_friends" };

	[NonSerialized]
	public string[] PublishPermissions = new string[] { "publish_actions" };

	[NonSerialized]
	public Vector2 DefaultUserPictureSize = new Vector2(128, 128);

	[NonSerialized]
	public int LeadersTableSize = 4;
}
