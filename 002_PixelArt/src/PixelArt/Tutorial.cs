/*
 * Runs the first-play tutorial overlay as a chain of steps: rotate, zoom, move, single paint, then
 * a final screen before closing. Start enters the first step and the close button advances it.
 * Update polls each frame for the gesture or paint the current step asks for, then brings the
 * close button back, while the skip button closes at once. Title and message labels cross-fade
 * through tween sequences that read the step when they fire. The static helpers clear the tutorial
 * artwork's progress and open it behind a white mask.
 */
using Hive.IO.StorageFiles;
using Hive.RectGraphics;
using PixelArt.Gameplay;
using PixelArt.MainMenu;
using Tween;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PixelArt
{
public class Tutorial : Singleton<Tutorial> {

	[SerializeField] private Canvas _canvas;
	[SerializeField] private TutorialAction _action;
	[SerializeField] private Button _closeButton;
	[SerializeField] private GraphicsFader _closeButtonFader;
	[SerializeField] private Button _skipButton;
	[SerializeField] private GraphicsFader _skipButtonFader;
	[SerializeField] private TextLabel _title;
	[SerializeField] private TextLabel _message;
	[SerializeField] private TkSprite _background;

	/// <summary>
	/// The logical step; _action is also set to Default while the button shows, without touching
	/// this field.
	/// </summary>
	private TutorialAction.Type _currentAction;
	/// <summary>
	/// Set by HideButton's tween after its fade and cleared by ShowButton, so the button is shown
	/// at most once per step even though Update asks every frame.
	/// </summary>
	private bool _readyToShow;

	public event System.Action OnClose;
	public event System.Action OnPaintTutorial;
	public event System.Action OnMultiplePaintTutorial;

	private void Start()
	{
		_canvas.worldCamera = Game.Instance.DialogCamera;
		
		NextAction();
		// Handlers run in the order added, so NextAction changes the step before HideButton starts
		// SwitchMessage, and the title tween reads the new step when it fires.
		_closeButton.OnPressed += (object sender, System.EventArgs args) =>
		{
			NextAction();
		};
		_closeButton.OnPressed += (sender, args) => 
		{ 
			HideButton(0.5f, 1f);
		};
		_skipButton.OnPressed += (object sender, System.EventArgs args) =>
		{
			HideButton(0f, 1f);
			Close();
		};
		// Hides the close button at once; _readyToShow becomes true one second later.
		HideButton(0f, 0f);
		ShowBackgroung();
	}

	private void Update()
	{
		var readyToContinue = false;
		switch (_currentAction)
		{
			// Gesture steps count any touch or held left mouse button as done.
			case TutorialAction.Type.Rotaion:
			case TutorialAction.Type.Zoom:
			case TutorialAction.Type.Transform:
				readyToContinue = IsSomethingPressed();
				break;
			case TutorialAction.Type.SinglePaint:
				readyToContinue = ScrollRoot.Instance.PaintIsUsed;
				break;
			case TutorialAction.Type.MultiplePaint:
				readyToContinue = ScrollRoot.Instance.MultiplePaintIsUsed;
				break;
			case TutorialAction.Type.Final:
				readyToContinue = true;
				break;
			default:
				break;
		}
		if (readyToContinue)
		{
			ShowButton(1f, 1f);
		}
	}

	private bool IsSomethingPressed()
	{
		return Input.touchCount > 0 || Input.GetMouseButton(0);
	}

	/// <summary>
	/// Paint steps first reset the artwork pose and then raise their event.
	/// </summary>
	private void ToNextAction(TutorialAction.Type next)
	{
		_action.SetTutorialAction(next);
		_currentAction = next;
		switch (next)
		{
			case TutorialAction.Type.SinglePaint:
				ResetArtworkPose();
				if (OnPaintTutorial != null)
				{
					OnPaintTutorial.Invoke();
				}
				break;
			case TutorialAction.Type.MultiplePaint:
				ResetArtworkPose();
				if (OnMultiplePaintTutorial != null)
				{
					OnMultiplePaintTutorial.Invoke();
				}
				break;
			default:
				break;
		}
	}

	private void NextAction()
	{
		switch(_currentAction)
		{
			case TutorialAction.Type.Default:
				ToNextAction(TutorialAction.Type.Rotaion);
				break;
			case TutorialAction.Type.Rotaion:
				ToNextAction(TutorialAction.Type.Zoom);
				break;
			case TutorialAction.Type.Zoom:
				ToNextAction(TutorialAction.Type.Transform);
				break;
			case TutorialAction.Type.Transform:
				ToNextAction(TutorialAction.Type.SinglePaint);
				break;
			case TutorialAction.Type.SinglePaint:
				ToNextAction(TutorialAction.Type.Final);
				break;
			// NextAction's chain never selects MultiplePaint, but if it is set it also leads to
			// Final.
			case TutorialAction.Type.MultiplePaint:
				ToNextAction(TutorialAction.Type.Final);
				break;
			case TutorialAction.Type.Final:
				Close();
				break;
			default:
				break;
		}
	}

	private void HideButton(float delay, float time)
	{
		// Disabling the collider at once blocks presses during the fade. For a close press,
		// HideButton(0.5, 1) starts the fade at 0.5 s and sets _readyToShow at 2.5 s.
		_closeButton.Collider.enabled = false;
		_closeButton.transform.RunTween(
			new Sequence(
				new Delay(delay),
				new InvokeAction(() =>
				{
					_closeButtonFader.Hide(time);
				}, false),
				new Delay(time + 1),
				new InvokeAction(() =>
				{
					_readyToShow = true;
				}, false)
			));

		SwitchMessage(delay);
	}

	private void ShowButton(float delay, float time)
	{
		if (_readyToShow)
		{
			_closeButton.transform.RunTween(
				new Sequence(
					new Delay(delay),
					new InvokeAction(() =>
					{
						_closeButton.Collider.enabled = true;
						_closeButtonFader.Show(time);
						// Switches only the visual hint to Default; _currentAction stays on the
						// step just completed.
						_action.SetTutorialAction(TutorialAction.Type.Default);
					}, false)
				));

			_readyToShow = false;
			ShowAdditionalMessage(delay);
		}
	}

	private void ShowBackgroung()
	{
		_background.RunTween(new ColorTo(Color.white, 1));
		_skipButtonFader.Show(1);
	}

	private void HideBackgroung()
	{
		_background.RunTween(new ColorTo(new Color(1, 1, 1, 0), 1));
		_skipButtonFader.Hide(1);
	}

	private string GetTitle()
	{
		var key = string.Empty;
		switch(_currentAction)
		{
			case TutorialAction.Type.Rotaion:
				key = "Tutorial.Rotate";
				break;
			case TutorialAction.Type.Zoom:
				key = "Tutorial.Zoom";
				break;
			case TutorialAction.Type.Transform:
				key = "Tutorial.Move";
				break;
			case TutorialAction.Type.SinglePaint:
				key = "Tutorial.Paint";
				break;
			case TutorialAction.Type.MultiplePaint:
				// The MultiplePaint title uses the same key as its hint.
				key = "Tutorial.MultiplePaintHint";
				break;
			case TutorialAction.Type.Final:
				key = "Tutorial.Final";
				break;
		}
		return GetValue(key);
	}

	private string GetHint()
	{
		var key = string.Empty;
		switch (_currentAction)
		{
			case TutorialAction.Type.MultiplePaint:
				key = "Tutorial.MultiplePaintHint";
				break;
		}
		return GetValue(key);
	}

	private string GetMessage()
	{
		var key = string.Empty;
		switch (_currentAction)
		{
			case TutorialAction.Type.Rotaion:
				key = "Tutorial.RotateMessage";
				break;
			case TutorialAction.Type.Zoom:
				key = "Tutorial.ZoomMessage";
				break;
			case TutorialAction.Type.Transform:
				key = "Tutorial.MoveMessage";
				break;
			case TutorialAction.Type.SinglePaint:
				key = "Tutorial.Paint";
				break;
			case TutorialAction.Type.MultiplePaint:
				key = "Tutorial.MultiplePaint";
				break;
		}
		return GetValue(key);
	}

	private string GetValue(string key)
	{
		// An empty key, as for steps without text, returns an empty string without a lookup.
		if (string.IsNullOrEmpty(key))
		{
			return string.Empty;
		}
		return SmartLocalization.LanguageManager.Instance.GetTextValue(key);
	}

	private void SwitchMessage(float delay)
	{
		// Fades the title out, swaps in GetTitle for the step current at that moment, and fades it
		// back to black.
		_title.RunTween(
			new Sequence(
				new Sequence(
					new Delay(delay),
					new ColorTo(new Color(0, 0, 0, 0), 1),
					new InvokeAction(delegate { _title.Text = GetTitle(); }, false),
					new ColorTo(Color.black, 1)
					)
			)
		);
		var hint = GetHint();
		// Only MultiplePaint has a hint; for other steps the message just fades out with its old
		// text.
		if (!string.IsNullOrEmpty(hint)) {
			_message.RunTween(
				new Sequence(
					new Sequence(
						new Delay(delay),
						new ColorTo(new Color(0, 0, 0, 0), 1),
						new Delay(1),
						new InvokeAction(delegate { if (_currentAction != TutorialAction.Type.Close) { _message.Text = hint; } }, false),
						new ColorTo(new Color(0.25f, 0.25f, 0.25f, 1), 1)
						)
				)
			);
		} else {
			_message.RunTween(
				new Sequence(
					new Sequence(
						new Delay(delay),
						new ColorTo(new Color(0, 0, 0, 0), 1)
						)
				)
			);
		}
	}

	private void ShowAdditionalMessage(float delay)
	{
		// Shown when the button returns, this step message replaces the title text; Final and
		// Close have no message, so their title stays.
		var message = GetMessage();
		if (!string.IsNullOrEmpty(message))
		{
			_title.RunTween(
				new Sequence(
					new Sequence(
						new Delay(delay),
						new ColorTo(new Color(0, 0, 0, 0), 1),
						new InvokeAction(delegate { if (_currentAction != TutorialAction.Type.Close) { _title.Text = message; } }, false),
						new ColorTo(new Color(0.25f, 0.25f, 0.25f, 1), 1)
					)
				)
			);
		}
	}

	private void ResetArtworkPose()
	{
		Singleton<GameField3D>.Instance.ResetModelPose(null, false, false, 1.35f, false, true);
	}

	private void Close()
	{
		// Setting Close first makes pending tween callbacks skip their text updates and stops
		// Update from showing the button. The object is destroyed a second later, after the
		// one-second fades.
		_currentAction = TutorialAction.Type.Close;
		Destroy(gameObject, 1);
		HideBackgroung();
		_action.SetTutorialAction(TutorialAction.Type.Close);
		SwitchMessage(1);
		if(OnClose != null)
		{
			OnClose();
		}
	}

	public static Tutorial Create(Transform parent)
	{
		var tutorial = Instantiate(Resources.Load<Tutorial>("Prefabs/Tutorial/TutorialCanvas"), parent);
		// Marks the tutorial as shown as soon as it is created.
		StorageFileSingleton<GameData>.Instance.TutorialIsShown = true;
		return tutorial;
	}

	public static void ToTutorial(System.Action onShow)
	{
		ToTutorialFrom(onShow, MainMenuScreen.Instance.gameObject.scene);
	}

	public static void ToTutorialFrom(System.Action onShow, Scene scene)
	{
		Singleton<WhiteMask>.Instance.Show(0, delegate
		{
			if(onShow != null)
			{
				onShow.Invoke();
			}
			// Runs after the white mask appears: clears the shown flag and the tutorial coloring's
			// progress so it starts fresh, then opens gameplay from the given scene.
			StorageFileSingleton<GameData>.Instance.TutorialIsShown = false;
			var coloring = ListColoring.GetById("Flower_Tutorial");
			coloring.ClearProgress();
			MainMenuScreen.GoToGameplay(coloring, "Gallery", scene);
		});
	}
}
}
