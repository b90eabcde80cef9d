/*
 * Drives scroll components with simulated mouse and touch input one frame at a time, recording the
 * content's local y after each frame. Content builds the core, a 1080×1920 viewport and a
 * stretched content object carrying a TransformGesture plus the component under test, configured
 * before activation. Drag, Frames and Steps turn input into per-frame positions and deltas, and
 * the shared checks FlingPastTheLowerBorder and CoastUnderAHalfScaleCanvas are run against Scroll,
 * ScrollScaleV2 and the gameplay Scroll alike. Further tests drive motor nodes, PageScroll,
 * SmoothScroll and the TkSprite mesh directly.
 */
using System.Collections.Generic;
using System.Linq;
using Hive.RectGraphics;
using LayoutControl;
using LayoutControl.Motor;
using TouchScript.Gestures;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ScrollTests : TestWorld
    {
        // The boot core (an orthographic world camera, one unit a pixel) and a full-screen viewport
        // holding a stretched object with a TransformGesture and T.
        private static T Content<T>(System.Action<T> setup) where T : MonoBehaviour
        {
            CreateCore();
            var viewport = new GameObject("Viewport", typeof(RectTransform));
            ((RectTransform)viewport.transform).sizeDelta = new Vector2(1080f, 1920f);
            var go = new GameObject("Content", typeof(RectTransform));
            // Kept inactive until setup has set axis, borders and zone, so the component's startup
            // code sees the final values; the single step afterwards lets it initialise.
            go.SetActive(false);
            var rect = (RectTransform)go.transform;
            rect.SetParent(viewport.transform, false);
            // Anchors 0..1 with a zero sizeDelta stretch the content over the whole 1080×1920
            // viewport.
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            go.AddComponent<TransformGesture>();
            var scroll = go.AddComponent<T>();
            setup(scroll);
            go.SetActive(true);
            PlayerLoop.Step();
            return scroll;
        }

        // Press at the centre, move by step a frame, let go (seen next frame).
        private static List<float> Drag(Transform content, float step, int moves)
        {
            var ys = new List<float>();
            // Centre of the 1080×1920 screen.
            var at = new Vector3(540f, 960f);
            Input.SetMouseButton(0, true, at);
            PlayerLoop.Step();
            for (int i = 1; i <= moves; i++)
            {
                // Offsets are measured from the press point, so each frame moves the pointer by
                // one more step.
                Input.SetMouseButton(0, true, at + new Vector3(0f, step * i));
                PlayerLoop.Step();
                ys.Add(content.localPosition.y);
            }
            // The release is set but not stepped, so the first frame after Drag is the one that
            // sees the finger lift.
            Input.SetMouseButton(0, false, at + new Vector3(0f, step * moves));
            return ys;
        }

        private static List<float> Frames(Transform t, int frames)
        {
            // Steps one frame per entry and records y after each step.
            return Enumerable.Range(0, frames).Select(i => { PlayerLoop.Step(); return t.localPosition.y; }).ToList();
        }

        private static List<float> Steps(float from, List<float> ys)
        {
            // Pairs each y with the value before it (from for the first), giving per-frame deltas;
            // for example, from 120 with ys [150, 180] the result is [30, 30].
            return ys.Zip(new[] { from }.Concat(ys), (y, prev) => y - prev).ToList();
        }

        // Flung down onto the lower border (-200) with a 20 px elastic zone: it overshoots into the
        // zone, no further, then bounces back onto the border (within the given tolerance).
        private static void FlingPastTheLowerBorder(Transform content, float tolerance)
        {
            // Borders 2320 tall in a 1920 viewport give a range of ±200. Five drag steps of -40
            // leave the content at -160, still inside that range.
            Assert.Equal(-160f, Drag(content, -40f, 5).Last(), 3);
            var after = Frames(content, 60);
            // The content never goes past the 20 px zone below -200 and never back above its
            // release point.
            Assert.All(after, y => Assert.InRange(y, -220.001f, -160f));
            // Dipping below -210 proves the fling really overshoots into the zone.
            Assert.Contains(after, y => y < -210f);
            // The content ends on -200, within the given tolerance from below and 0.001 from
            // above.
            Assert.InRange(after.Last(), -200f - tolerance, -200f + 0.001f);
        }

        // Under a half-scale canvas a 30 px finger step moves the content 60 local units, and it
        // coasts on at that speed.
        private static void CoastUnderAHalfScaleCanvas(Transform content)
        {
            var drag = Drag(content, 30f, 5);
            // The last two drag frames differ by 60 local units, twice the 30 px finger step.
            Assert.Equal(60f, drag.Last() - drag[drag.Count - 2], 3);
            // Index 1 is the second frame after release, where coasting is already under way at
            // that speed.
            Assert.Equal(60f, Steps(drag.Last(), Frames(content, 2))[1], 3);
        }

        [Fact]
        public void ScrollDraggedPastBorderStretchesByElasticZoneThenBouncesOntoBorder()
        {
            // Y range: ±(2920 - 1920) / 2 - 100 = [-600, 400].
            var scroll = Content<Scroll>(s => { s.ActiveAxis = Scroll.Axis.Y; s.ElasticZone = 100f; s.Borders = new Rect(0f, 100f, 1080f, 2920f); });

            // Thirty steps of 40 px carry the finger well past the upper border.
            var drag = Drag(scroll.transform, 40f, 30);
            // Five moves put the content at 160, four steps' worth.
            Assert.Equal(160f, drag[4], 3);
            // The drag stops at 500, which is the 400 border plus the 100 px ElasticZone.
            Assert.Equal(500f, drag.Last(), 3);

            var after = Frames(scroll.transform, 60);
            Assert.All(after, y => Assert.InRange(y, -600f, 500.001f));
            // On the way back the content passes through the 420–480 band before settling on 400.
            Assert.Contains(after, y => y > 420f && y < 480f);
            Assert.Equal(400f, after.Last(), 3);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ScrollFlungPastBorderOvershootsByElasticZoneThenBouncesOntoBorder()
        {
            // Borders 2320 tall with a 20 px zone, the values FlingPastTheLowerBorder is built
            // around.
            var scroll = Content<Scroll>(s => { s.ActiveAxis = Scroll.Axis.Y; s.ElasticZone = 20f; s.Borders = new Rect(0f, 0f, 1080f, 2320f); });

            FlingPastTheLowerBorder(scroll.transform, 0.001f);
        }

        [Fact]
        public void ScrollUnderAHalfScaleCanvasCoastsAtTheContentsDragSpeed()
        {
            // The parent is scaled by 0.5, and borders 9920 tall give a ±4000 range, which the
            // coast never reaches.
            var scroll = Content<Scroll>(s => { s.transform.parent.localScale = new Vector3(0.5f, 0.5f, 1f); s.ActiveAxis = Scroll.Axis.Y; s.Borders = new Rect(0f, 0f, 1080f, 9920f); });

            CoastUnderAHalfScaleCanvas(scroll.transform);
        }

        [Fact]
        public void ScrollFlungInsideBordersCoastsAtFingerSpeedThenStops()
        {
            // Borders 3920 tall give a ±1000 range, so the fling stays inside.
            var scroll = Content<Scroll>(s => { s.ActiveAxis = Scroll.Axis.Y; s.Borders = new Rect(0f, 0f, 1080f, 3920f); });

            Assert.Equal(120f, Drag(scroll.transform, 30f, 5).Last(), 3);
            var after = Frames(scroll.transform, 60);
            var steps = Steps(120f, after);

            // The finger's last steps averaged (30), then v(k+1) = v(k) × (1 - t / InertiaTime) until t passes 0.5 s.
            Assert.Equal(30f, steps[0], 3);
            // The asserted numbers have t / InertiaTime growing by 1/30 a frame: 30 × (1 - 1/30) =
            // 29, then 29 × (1 - 2/30) = 29 × 28/30.
            Assert.Equal(30f, steps[1], 3);
            Assert.Equal(29f, steps[2], 3);
            Assert.Equal(29f * 28f / 30f, steps[3], 3);
            // Each delta is no larger than the one before it.
            Assert.All(steps.Skip(1).Zip(steps, (s, prev) => s <= prev), Assert.True);
            // The full coast covers 226–227 px, the sum of those shrinking steps.
            Assert.InRange(after.Last() - 120f, 226f, 227f);
            // From the 33rd frame on, the content stays still.
            Assert.All(steps.Skip(32), s => Assert.Equal(0f, s));
        }

        [Fact]
        public void ScrollScaleV2WithoutElasticZoneHoldsContentOnBorder()
        {
            // Y range: ±(2320 - 1920) / 2 = [-200, 200].
            var scroll = Content<ScrollScaleV2>(s => { s.ActiveAxis = ScrollScaleV2.Axis.Y; s.Borders = new Rect(0f, 0f, 1080f, 2320f); });

            // Twenty steps of -40 drag the finger far past the border, but the content is held at
            // -200.
            var ys = Drag(scroll.transform, -40f, 20);
            Assert.Equal(-200f, ys.Last(), 3);
            ys.AddRange(Frames(scroll.transform, 60));
            // With no elastic zone, neither the drag nor the frames after it leave [-200, 200].
            Assert.All(ys, y => Assert.InRange(y, -200.001f, 200f));
            Assert.Equal(-200f, ys.Last(), 3);
        }

        [Fact]
        public void ScrollScaleV2FlungPastBorderOvershootsByElasticZoneThenBouncesOntoBorder()
        {
            var scroll = Content<ScrollScaleV2>(s => { s.ActiveAxis = ScrollScaleV2.Axis.Y; s.ElasticZone = 20f; s.Borders = new Rect(0f, 0f, 1080f, 2320f); });

            FlingPastTheLowerBorder(scroll.transform, 0.001f);
        }

        [Fact]
        public void ScrollScaleV2UnderAHalfScaleCanvasCoastsAtTheContentsDragSpeed()
        {
            var scroll = Content<ScrollScaleV2>(s => { s.transform.parent.localScale = new Vector3(0.5f, 0.5f, 1f); s.ActiveAxis = ScrollScaleV2.Axis.Y; s.Borders = new Rect(0f, 0f, 1080f, 9920f); });

            CoastUnderAHalfScaleCanvas(scroll.transform);
        }

        [Fact]
        public void GameplayScrollFlungPastBorderOvershootsByElasticZoneThenBouncesOntoBorder()
        {
            var scroll = GameplayScroll(20f, 2320f);

            // The gameplay scroll is given a 1 px tolerance on where it settles, against 0.001 for
            // the others.
            FlingPastTheLowerBorder(scroll.transform, 1f);
        }

        [Fact]
        public void GameplayScrollCaughtWhileCoastingCoastsAsFarOnItsNextFling()
        {
            // No zone, and borders 19920 tall so no border is in reach.
            var scroll = GameplayScroll(0f, 19920f);

            float released = Drag(scroll.transform, 30f, 5).Last();
            float coast = Frames(scroll.transform, 60).Last() - released;
            Drag(scroll.transform, 30f, 5);
            // Only 20 frames, so the next drag catches this fling while it is still coasting.
            Frames(scroll.transform, 20);
            released = Drag(scroll.transform, 30f, 5).Last();
            // After being caught, the next fling coasts the same distance as the first.
            Assert.Equal(coast, Frames(scroll.transform, 60).Last() - released, 3);
        }

        [Fact]
        public void GameplayScrollHoldsStillAfterAPinchThatFollowsADrag()
        {
            var scroll = GameplayScroll(0f, 9920f);
            // A scale range of one leaves the pinch no scale to change.
            scroll.ScaleRange = Vector2.one;
            Drag(scroll.transform, 30f, 5);
            float rest = Frames(scroll.transform, 60).Last();

            // Both touches are mirrored about x = 540, so their midpoint never moves.
            System.Action<TouchPhase, float> fingers = (phase, apart) => Input.SetTouches(
                new Touch { fingerId = 0, position = new Vector2(540f - apart, 960f), phase = phase },
                new Touch { fingerId = 1, position = new Vector2(540f + apart, 960f), phase = phase });
            fingers(TouchPhase.Began, 100f);
            PlayerLoop.Step();
            for (int i = 1; i <= 4; i++)
            {
                // The fingers spread 40 px a side each frame, from 100 to 260.
                fingers(TouchPhase.Moved, 100f + 40f * i);
                PlayerLoop.Step();
            }
            fingers(TouchPhase.Ended, 260f);
            PlayerLoop.Step();
            // Clearing the touches after Ended ensures no finger remains for later frames.
            Input.SetTouches();
            // After the earlier fling has settled, the pinch moves the content neither during nor
            // after the gesture.
            Assert.All(Frames(scroll.transform, 40), y => Assert.Equal(rest, y, 3));
            Assert.Empty(Errors);
        }

        private static PixelArt.Gameplay.Scroll GameplayScroll(float elasticZone, float height)
        {
            return Content<PixelArt.Gameplay.Scroll>(s =>
            {
                s.ActiveAxis = PixelArt.Gameplay.Scroll.Axis.Y;
                s.ElasticZone = elasticZone;
                s.ScreenSize = new Vector2(1080f, 1920f);
                s.Borders = new Rect(0f, 0f, 1080f, height);
                // Forwards gesture state changes to OnChange; hooked during setup, before the
                // object is activated.
                s.GetComponent<TransformGesture>().StateChanged += (sender, e) => s.OnChange(e);
            });
        }

        [Fact]
        public void MotorScrollInertiaDecaysByAttenuationThenContentStops()
        {
            var content = new GameObject("List", typeof(RectTransform)).GetComponent<RectTransform>();
            content.sizeDelta = new Vector2(1080f, 6000f);
            // The 6000-tall list becomes a child of the scroll object and is set as its Content.
            Content<InfoScroll>(s => { content.SetParent(s.transform, false); s.Content = content; });

            Drag(content, 30f, 8);
            float released = content.localPosition.y;
            var after = Frames(content, 90);
            // SkipWhile drops any leading frames with no movement, so steps[0] is the first
            // coasting frame.
            var steps = Steps(released, after).SkipWhile(s => s == 0f).ToList();

            // Velocity 30 px a frame, cut by Attenuation 10 × dt each frame: v(k+1) = v(k) × 5/6, until under 1 px/s.
            Assert.Equal(30f, steps[0], 2);
            Assert.Equal(25f, steps[1], 2);
            // With those factors the coast is bounded by 30 / (1 - 5/6) = 180, so the 175–180
            // range below holds once the velocity falls under the cutoff.
            Assert.Equal(25f * 5f / 6f, steps[2], 2);
            Assert.InRange(after.Last() - released, 175f, 180f);
            // The last 30 of the 90 frames are identical.
            Assert.All(after.Skip(60), y => Assert.Equal(after.Last(), y));
        }

        [Fact]
        public void SpentInertiaLetsTheNextMotorOfAPriorityNodeFitTheContent()
        {
            var data = new MotorData(Vector2.zero, Vector2.one, Vector2.zero, new Rect(0f, 0f, 100f, 100f), new Rect(0f, 30f, 100f, 200f), new Vector2(0.5f, 0.5f), 0.02f);
            // In the Idle state Inertion has nothing to apply, so the priority node falls through
            // to ContentHardDescriber; the asserted -30 on y matches the 30 y offset of the second
            // rect.
            data.GestureState = GestureStateType.Idle;

            new PriorityMotorNode(new Inertion(), new ContentHardDescriber()).Update(data);
            Assert.Equal(-30f, data.DeltaPosition.y, 3);
        }

        [Fact]
        public void VerticalPageScrollCountsPagesDownItsAxisToTheNearestPage()
        {
            var go = new GameObject("Pages", typeof(RectTransform));
            // Kept inactive until Content, CanvasScaler, page count and direction are set.
            go.SetActive(false);
            var content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
            content.SetParent(go.transform, false);
            var pages = go.AddComponent<PageScroll>();
            pages.Content = content;
            pages.CanvasScaler = go.AddComponent<UnityEngine.UI.CanvasScaler>();
            pages.PageCount = 3;
            pages.IsVertical = true;
            go.SetActive(true);
            PlayerLoop.Step();

            pages.SwitchToPage(2);
            PlayerLoop.Step();
            // After SwitchToPage(2), ProcessPage reads 1 while CurrentPageNumber reads 2.
            Assert.Equal(1, pages.ProcessPage);
            Assert.Equal(2, pages.CurrentPageNumber);

            // A page is the scroll's height; a few pixels past page 2 is still page 2.
            content.anchoredPosition = new Vector2(0f, -pages.PageSize - 3f);
            Assert.Equal(2, pages.CurrentPageNumber);
            // 1.6 pages down rounds to 2 pages, which is page 3, whereas 1 page plus 3 px rounds
            // to 1, which is page 2.
            content.anchoredPosition = new Vector2(0f, -pages.PageSize * 1.6f);
            Assert.Equal(3, pages.CurrentPageNumber);
        }

        [Fact]
        public void PageScrollSoftSwitchEndsOnItsPageWhenPagesHaveAFractionalWidth()
        {
            var go = new GameObject("Pages", typeof(RectTransform));
            go.SetActive(false);
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            go.transform.SetParent(canvas.transform, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(750.3f, 200f);
            var pages = go.AddComponent<PageScroll>();
            pages.Content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
            pages.Content.SetParent(go.transform, false);
            pages.CanvasScaler = canvas.AddComponent<UnityEngine.UI.CanvasScaler>();
            pages.PageCount = 5;
            // The switch starts from page 4 of 5 and runs to page 2.
            pages.StartedPage = 4;
            int moves = 0;
            pages.OnChangePageInProcess.AddListener(() => moves++);
            go.SetActive(true);
            PlayerLoop.Step();

            pages.SoftSwitchToPage(2);
            PlayerLoop.Run(60);
            Assert.Equal(2, pages.CurrentPageNumber);
            int settled = moves;
            PlayerLoop.Run(10);
            // Ten more frames fire no further OnChangePageInProcess events, so the switch has
            // settled and is not still nudging the content.
            Assert.Equal(settled, moves);
        }

        [Fact]
        public void SmoothScrollHoldsAListShorterThanItsAreaStillThroughADrag()
        {
            var list = new GameObject("List", typeof(RectTransform)).GetComponent<RectTransform>();
            // The list is 1000 tall, shorter than the 1920 area it scrolls in.
            list.sizeDelta = new Vector2(1080f, 1000f);
            Content<SmoothScroll>(s =>
            {
                list.SetParent(s.transform, false);
                // These private fields are set by reflection during setup, before the component is
                // activated.
                var fields = new Dictionary<string, object> { { "_transformGesture", s.GetComponent<TransformGesture>() }, { "_content", list }, { "_workingArea", s.transform }, { "_axis", Vector3.up } };
                foreach (var field in fields)
                    typeof(SmoothScroll).GetField(field.Key, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(s, field.Value);
            });

            var ys = Drag(list, 40f, 5);
            ys.AddRange(Frames(list, 10));
            // A 40 px drag and ten more frames leave the list at y = 0 throughout.
            Assert.All(ys, y => Assert.Equal(0f, y));
        }

        [Fact]
        public void TkSpriteStretchesSpriteMeshOverItsRectWithDefinitionUvs()
        {
            var star = tk2dSpriteDefinition.CreateQuad("star", new Rect(-10f, -20f, 50f, 100f), new Rect(0.5f, 0.25f, 0.25f, 0.5f), new Vector2(0.01f, 0.01f));
            var go = new GameObject("Sprite", typeof(RectTransform));
            go.SetActive(false);
            var rect = (RectTransform)go.transform;
            rect.sizeDelta = new Vector2(200f, 100f);
            rect.pivot = new Vector2(0.25f, 0.5f);
            var sprite = go.AddComponent<TkSprite>();
            // The collection holds two definitions, and SetSprite picks one by name.
            sprite.Collection = tk2dSpriteCollectionData.Create("Atlas",
                tk2dSpriteDefinition.CreateQuad("dot", new Rect(0f, 0f, 8f, 8f), new Rect(0f, 0f, 0.1f, 0.1f), Vector2.one), star);
            Assert.True(sprite.SetSprite("star"));
            go.SetActive(true);
            PlayerLoop.Step();

            var mesh = go.GetComponent<MeshFilter>().sharedMesh;
            // Vertices follow the rect, not the definition's own bounds. With a 200×100 rect and
            // pivot (0.25, 0.5), x spans -0.25 × 200 = -50 to 150 and y spans -50 to 50, in the
            // order bottom-left, bottom-right, top-left, top-right.
            Assert.Equal(new[] { new Vector3(-50f, -50f), new Vector3(150f, -50f), new Vector3(-50f, 50f), new Vector3(150f, 50f) }, mesh.vertices);
            // The UVs and triangle indices are taken unchanged from the star definition.
            Assert.Equal(star.uvs, mesh.uv);
            Assert.Equal(star.indices, mesh.triangles);

            rect.sizeDelta = new Vector2(100f, 300f);
            PlayerLoop.Step();
            // After resizing to 100×300, the same pivot gives x from -25 to 75 and y from -150 to
            // 150.
            Assert.Equal(new[] { new Vector3(-25f, -150f), new Vector3(75f, -150f), new Vector3(-25f, 150f), new Vector3(75f, 150f) }, mesh.vertices);
        }
    }
}
