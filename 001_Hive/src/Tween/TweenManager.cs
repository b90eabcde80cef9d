/*
 * Global registry that drives tweens each frame. AddTween groups tweens under their target and
 * starts them. Update steps each tween with scaled or unscaled frame time and drops finished or
 * throwing tweens, as well as targets whose Unity object is gone. Removal can happen while Update
 * is iterating, so both lists are MutableList, whose cursor moves back when the current or an
 * earlier item is removed. The Removed flag keeps an entry from being removed twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tween
{
	public sealed class TweenManager
	{
		#region Singleton

		private static TweenManager _instance = null;

		public static TweenManager Instance
		{
			get
			{
				if (_instance == null)
					_instance = new TweenManager();
				return _instance;
			}
		}

		#endregion

		public bool IgnoreTimeScaleByDefault;

		private MutableList<TargetEntry> _targets = new MutableList<TargetEntry>();

		internal class MutableList<T> : List<T>
		{
			private int _currentIndex = -1;

			public int CurrentIndex {
				get { return _currentIndex; }
			}

			public void BeginEnum()
			{
				_currentIndex = -1;
			}

			public bool NextItem(out T item)
			{
				if (++_currentIndex >= Count)
				{
					item = default(T);
					return false;
				}
				item = this[_currentIndex];
				return true;
			}

			public void EndEnum()
			{
				_currentIndex = -1;
			}

			public new void Remove(T item)
			{
				int index = IndexOf(item);
				if (index >= 0)
					RemoveAt(index);
			}

			/// <summary>
			/// Removing at or before the cursor moves it back by one: while at index 2, RemoveAt(2)
			/// sets it to 1, so the next NextItem returns the item that used to be at 3.
			/// </summary>
			public new void RemoveAt(int index)
			{
				base.RemoveAt(index);
				if (index <= _currentIndex)
					--_currentIndex;
			}

			public new void Clear()
			{
				_currentIndex = -1;
				base.Clear();
			}
		}

		private class TweenEntry
		{
			public BaseTween Tween;
			public TimeMode TimeMode;
			/// <summary>
			/// Set when the entry has been stopped and taken out, so Update does not remove it
			/// again after Step.
			/// </summary>
			public bool Removed;
		}

		private class TargetEntry
		{
			public ITarget Target;
			public MutableList<TweenEntry> Tweens = new MutableList<TweenEntry>();

			public void Clear()
			{
				Tweens.Clear();
				Target = null;
			}
		}

		private int IndexOfTargetEntry(ITarget target)
		{
			for (int i = 0; i < _targets.Count; i++)
				if (_targets[i].Target == target)
					return i;
			return -1;
		}

		private int IndexOfTweenEntry(int targetEntryIdx, int tweenTag)
		{
			TargetEntry targetEntry = _targets[targetEntryIdx];
			for (int i = 0; i < targetEntry.Tweens.Count; i++)
				if (targetEntry.Tweens[i].Tween.Tag == tweenTag)
					return i;
			return -1;
		}

		private int IndexOfTweenEntry(int targetEntryIdx, BaseTween tween)
		{
			TargetEntry targetEntry = _targets[targetEntryIdx];
			for (int i = 0; i < targetEntry.Tweens.Count; i++)
				if (targetEntry.Tweens[i].Tween == tween)
					return i;
			return -1;
		}

		public void AddTween(ITarget target, BaseTween tween, TimeMode timeMode = TimeMode.Default)
		{
			TargetEntry targetEntry = null;
			int idx = IndexOfTargetEntry(target);
			if (idx < 0)
			{
				targetEntry = new TargetEntry();
				targetEntry.Target = target;
				_targets.Add(targetEntry);
			}
			else
				targetEntry = _targets[idx];

			// Default resolves to unscaled or scaled time from IgnoreTimeScaleByDefault at the
			// moment the tween is added.
			if (timeMode == TimeMode.Default)
				timeMode = IgnoreTimeScaleByDefault ? TimeMode.UnscaledTime : TimeMode.Time;

			targetEntry.Tweens.Add(new TweenEntry() {Tween = tween, TimeMode = timeMode, Removed = false});
			// The tween starts immediately, so its start values are read from the target now
			// rather than on the next Update.
			tween.Start(target);
		}

		public void RemoveTween(ITarget target, int tweenTag)
		{
			int targetIndex = IndexOfTargetEntry(target);
			if (targetIndex < 0)
				return;
			int tweenEntryIndex = IndexOfTweenEntry(targetIndex, tweenTag);
			if (tweenEntryIndex < 0)
				return;
			RemoveTween(targetIndex, tweenEntryIndex);
		}

		public void RemoveTween(ITarget target, BaseTween tween)
		{
			int targetIndex = IndexOfTargetEntry(target);
			if (targetIndex < 0)
				return;
			int tweenEntryIndex = IndexOfTweenEntry(targetIndex, tween);
			if (tweenEntryIndex < 0)
				return;
			RemoveTween(targetIndex, tweenEntryIndex);
		}

		public void RemoveTarget(ITarget target)
		{
			int targetIndex = IndexOfTargetEntry(target);
			if (targetIndex < 0)
				return;
			MutableList<TweenEntry> tweenList = _targets[targetIndex].Tweens;
			for (int i = 0; i < tweenList.Count; i++)
			{
				tweenList[i].Tween.Stop();
				tweenList[i].Removed = true;
			}
			tweenList.Clear();
			_targets.RemoveAt(targetIndex);
		}

		private void RemoveTween(int targetEntryIdx, int tweenIdx)
		{
			TargetEntry targetEntry = _targets[targetEntryIdx];
			targetEntry.Tweens[tweenIdx].Tween.Stop();
			targetEntry.Tweens[tweenIdx].Removed = true;
			// A target entry with no tweens left is dropped, so later lookups miss it.
			targetEntry.Tweens.RemoveAt(tweenIdx);
			if (targetEntry.Tweens.Count == 0)
			{
				targetEntry.Clear();
				_targets.RemoveAt(targetEntryIdx);
			}
		}

		internal void Update()
		{
			if (_targets.Count == 0)
				return;
			TargetEntry targetEntry = null;
			_targets.BeginEnum();
			while (_targets.NextItem(out targetEntry))
			{
				TweenEntry tweenEntry;
				MutableList<TweenEntry> tweenList = targetEntry.Tweens;
				// The cast yields null for a non-Unity target, and a destroyed Unity object also
				// tests false, so in either case the target and its tweens are removed. RemoveAt
				// moves the cursor back, so continue does not skip the next target.
				if (!(targetEntry.Target as UnityEngine.Object))
				{
					RemoveTarget(targetEntry.Target);
					continue;
				}
				tweenList.BeginEnum();
				while (tweenList.NextItem(out tweenEntry))
				{
					try
					{
						tweenEntry.Tween.Step(tweenEntry.TimeMode == TimeMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
						// Removed may already be set if stepping the tween removed it; otherwise
						// the finished tween is taken out at the current cursor positions.
						if (tweenEntry.Tween.Done && !tweenEntry.Removed)
							RemoveTween(_targets.CurrentIndex, tweenList.CurrentIndex);
					}
					catch (Exception e)
					{
						if (!tweenEntry.Removed)
							RemoveTween(_targets.CurrentIndex, tweenList.CurrentIndex);
						Debug.LogException(e);
						// After an exception, the rest of this target's tweens wait until the next
						// frame.
						break;
					}
				}
				tweenList.EndEnum();
			}
			_targets.EndEnum();
		}
	}
}
