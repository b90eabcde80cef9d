/*
 * Opens the "Message" dialog with a text and an icon type, either at once through OpenDialog or
 * through QueueDialog on DialogManager. Both paths wrap the text and type in a Data object. That
 * object reaches OnLoaded, which sends the text through SetMessage and picks the icon.
 */
using System;
using Hive;
using Hive.RectGraphics;
using UnityExtensions.Events;

namespace PixelArt
{
	public class MessageDialog : Dialog
	{
		public StringEvent SetMessage;
		public TkSprite Icon;

		public enum Type
		{
			Info,
			Warning,
			Error
		}

		private class Data
		{
			public string Message;
			public Type Type;

			public Data(string message, Type type)
			{
				Message = message;
				this.Type = type;
			}
		}

		public static void Show(string message, Type type, Action cb = null)
		{
			// The close callback ignores the dialog's result and only runs cb, if one was given.
			var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>("Message", new Data(message, type), (s, result) =>
			{
				if(cb != null) cb();
			});
			DialogManager.Instance.OpenDialog(intention);
		}

		public static void Queue(string message, Type type, Action cb = null)
		{
			var intention = new DialogIntention<AnimationInTransition, AnimationOutTransition>("Message", new Data(message, type), (s, result) =>
			{
				if (cb != null) cb();
			});
			DialogManager.Instance.QueueDialog(intention);
		}

		public override void OnLoaded(object data)
		{
			base.OnLoaded(data);
			var d = data as Data;
			SetMessage.Invoke(d.Message);
			// Only Info gets the "Info" sprite; Warning and Error both show "Error".
			Icon.SetSprite(d.Type == Type.Info ? "Info" : "Error");
		}
	}
}
