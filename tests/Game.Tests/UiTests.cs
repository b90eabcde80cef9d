/*
 * Tests for tweens, a button, show/hide controls and two mesh builders, each on a fresh TestWorld.
 * The tween, button and control tests call CreateCore first, because Game's Update is what steps
 * tweens, and then advance time with PlayerLoop.Run or Step. The mesh tests build geometry
 * directly and run no frames.
 */
using System.Linq;
using Geometry;
using Tween;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UiTests : TestWorld
    {
        [Fact]
        public void TweenSequenceSteppedByTheGameReachesItsEndValuesThenRunsItsAction()
        {
            CreateCore();
            var target = new GameObject("target").transform;
            int actionAt = -1;
            // The sequence runs its parts in order: the 0.5 s move, then the 0.25 s scale, then
            // the action.
            target.RunTween(new Sequence(
                new PositionTo(new Vector3(4f, 2f, 0f), 0.5f),
                new ScaleTo(2f, 0.25f),
                new InvokeAction(() => actionAt = Time.frameCount)));
            var label = new GameObject("label").AddComponent<TextLabel>();
            label.RunTween(new ColorTo(Color.red, 0.5f));

            PlayerLoop.Run(30);
            Assert.Equal(new Vector3(4f, 2f, 0f), target.localPosition);
            // After 30 frames the move has ended and the scale has barely begun, which shows the
            // parts do not run side by side.
            Assert.True(target.localScale.x < 1.1f);
            Assert.Equal(-1, actionAt);

            PlayerLoop.Run(30);
            Assert.Equal(new Vector3(2f, 2f, 2f), target.localScale);
            // 0.5 s plus 0.25 s is 45 frames at 60 frames per second, and the range leaves a
            // little slack for when the sequence starts.
            Assert.InRange(actionAt, 45, 47);
            Assert.Equal(Color.red, label.Color);
        }

        [Fact]
        public void TappedButtonRaisesPressedOnlyWhileItsRequirementHolds()
        {
            CreateCore();
            var button = new GameObject("button").AddComponent<Button>();
            int pressed = 0, failed = 0;
            button.OnPressed += (s, e) => pressed++;
            button.OnRequirementFail += (s, e) => failed++;
            bool allowed = true;
            button.PressRequirement = () => allowed;

            // The first tap must press, the corner tap must raise neither event, and the tap with
            // allowed false must raise only OnRequirementFail.
            Tap(new Vector3(540f, 960f));
            Tap(new Vector3(20f, 20f));
            allowed = false;
            Tap(new Vector3(540f, 960f));

            Assert.Equal(1, pressed);
            Assert.Equal(1, failed);
        }

        [Fact]
        public void ShowHideScaleControlTakesAForcedHideMidShowAndARefusedCallLeavesItsState()
        {
            CreateCore();
            var control = new GameObject("control").AddComponent<ShowHideScaleControl>();
            var scale = control.transform;
            Assert.True(control.Hide(true));
            PlayerLoop.Run(30);

            Assert.True(control.Show());
            // A forced Hide is accepted while a Show is still running and ends at scale zero.
            Assert.True(control.Hide(true));
            PlayerLoop.Run(30);
            Assert.Equal(Vector3.zero, scale.localScale);

            Assert.True(control.Show());
            // An unforced Hide during a running Show is refused and the Show still finishes at
            // scale one.
            Assert.False(control.Hide());
            PlayerLoop.Run(60);
            Assert.Equal(Vector3.one, scale.localScale);
            Assert.True(control.Hide());
            // A Show during a running unforced Hide is likewise refused, and the Hide still ends
            // at zero.
            Assert.False(control.Show());
            PlayerLoop.Run(30);
            Assert.Equal(Vector3.zero, scale.localScale);
            Assert.True(control.Show());
        }

        [Fact]
        public void ShowHideAlphaControlTakesAForcedHideMidShow()
        {
            CreateCore();
            var sprite = new GameObject("sprite").AddComponent<Hive.RectGraphics.TkSprite>();
            var control = sprite.gameObject.AddComponent<ShowHideAlphaControl>();
            Assert.True(control.Hide(true));
            PlayerLoop.Run(30);

            Assert.True(control.Show());
            Assert.True(control.Hide(true));
            PlayerLoop.Run(30);
            Assert.Equal(0f, sprite.Color.a);
        }

        /// <summary>
        /// The press and the release each get their own frame, so down and up are seen on separate
        /// steps.
        /// </summary>
        private static void Tap(Vector3 screenPoint)
        {
            Input.SetMouseButton(0, true, screenPoint);
            PlayerLoop.Step();
            Input.SetMouseButton(0, false, screenPoint);
            PlayerLoop.Step();
        }

        [Fact]
        public void MeshBuilderStripAlternatesItsTrianglesSoTheyFaceOneWay()
        {
            var mesh = new MeshBuilder().SetAutoshape(MeshBuilderAutoshape.TriangleStrip)
                .AddVertex(Vector3.zero).AddVertex(Vector3.up).AddVertex(Vector3.right).AddVertex(Vector3.one)
                .Build();

            // With four vertices the strip gives two triangles, (2,1,0) and (1,2,3), with the
            // order switched on alternate triangles so both wind the same way.
            Assert.Equal(new[] { 2, 1, 0, 1, 2, 3 }, mesh.triangles);
            // A colour is expected for each of the four vertices even though none were given.
            Assert.Equal(4, mesh.colors.Length);
        }

        [Fact]
        public void StrokeRibbonRunsAroundThePolygonBetweenItsTwoRails()
        {
            var stroke = new GameObject("stroke").AddComponent<SmoothStrokeConjugateMesh>();
            stroke.AddPolygon(new[] { new Vector3(-20f, -20f), new Vector3(-20f, 20f), new Vector3(20f, 20f), new Vector3(20f, -20f) });
            stroke.UpdateView(true);

            var mesh = stroke.GetComponent<MeshFilter>().sharedMesh;
            var vertices = mesh.vertices;
            Assert.True(vertices.Length >= 16 && vertices.Length % 2 == 0);
            // A strip over n vertices gives n − 2 triangles, and 6 more indices make two triangles
            // that close the ring; for 16 vertices that is 14 × 3 + 6 = 48.
            Assert.Equal((vertices.Length - 2) * 3 + 6, mesh.triangles.Length);
            // Each vertex lies between the squares of half-size 10 and 18.6 around the centre,
            // measured as the larger of |x| and |y|.
            Assert.All(vertices, v => Assert.InRange(Mathf.Max(Mathf.Abs(v.x), Mathf.Abs(v.y)), 10f, 18.6f));
            Assert.Contains(vertices, v => Mathf.Approximately(v.y, -18.5f));
            // Vertices at y = −18.5 and y = −15.5 put two rails 3 units apart along the bottom
            // edge.
            Assert.Contains(vertices, v => Mathf.Approximately(v.y, -15.5f));
        }
    }
}
