/*
 * Screen that can replay a finished coloring. OnLoaded stores the Coloring it was opened with.
 * ClearArtworkAndRepaint fits the model into the result frame and wipes the item's progress and
 * voxels. It then redraws each history point in a coroutine over about five seconds. At the end it
 * stops the victory rotation and turns publishing back on so the painted layers show. The H key
 * starts the same replay.
 */
using System.Collections;
using System.Collections.Generic;
using Hive;
using PixelArt.Gameplay;
using PixelArt.ColoringResult;
using UnityEngine;
using PixelArt.D3;

namespace PixelArt
{
	public class GameSessionState : SceneScreen
	{
		private static GameSessionState _instance;
		public static GameSessionState Instance { get { return _instance; } }

		private Coloring _item;

		void Awake()
		{
			// The static instance is simply overwritten, so the most recently awakened screen
			// wins.
			_instance = this;
		}

		protected override void Start()
		{
			base.Start();
			this.Canvas.worldCamera = Game.Instance.DialogCamera;
		}

		public override void OnLoaded(object data)
		{
			_item = data as Coloring;
		}

		public void ClearArtwork()
		{
			// Nothing happens until OnLoaded has received a Coloring.
			if (_item == null)
				return;
			_item.ClearProgress();
			GameField3D.Instance.voxelModel.publishing = false;
			GameField3D.Instance.voxelModel.ClearVoxels();
			GameField3D.Instance.voxelModel.ShowProgress(_item);
		}

		public void ClearArtworkAndRepaint()
		{
			if (_item == null)
				return;
			GameField3D.Instance.ResetModelPose(ColoringResultScreen.Instance.Frame, true, true, 1f, true, false);
			Vector3Int[] points = _item.Progress.History();
			ClearArtwork();
			StartCoroutine(RepaintArtwork(points));
		}

		IEnumerator RepaintArtwork(Vector3Int[] points)
		{
			foreach (var point in points)
			{
				Debug.Log(point);
				ScreenRenderer.Instance.AwakeCamera();
				int paletteIndex = BaseColoringRoot.Instance.Map.Voxels[point.x, point.y, point.z];
				BaseColoringRoot.Instance.Draw(point, paletteIndex, true, PaintType.Point);
				// Spreads the replay over about 5 s: 100 points wait 0.05 s each. An empty history
				// skips the loop, so no division happens.
				yield return new WaitForSeconds(5f / points.Length);
			}
			Debug.Log("History is shown!");
			GameField3D.Instance.voxelModel.StopVictoryRotation();
			yield return new WaitForSeconds(0.5f);
			GameField3D.Instance.voxelModel.publishing = true;
			GameField3D.Instance.voxelModel.ShowPaintedLayers(0f);
		}

		// Update is called once per frame
		void Update()
		{
			if (Input.GetKeyDown(KeyCode.H))
				ClearArtworkAndRepaint();
		}

		public override void OnBackButtonPressed()
		{
			ExitFromTheNextScene();
		}
	}
}
