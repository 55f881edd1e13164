/*
 * xUnit checks of frame-by-frame behaviour: press edges in ControllingPlayers, selection wrap in
 * StandardMenuScreen, the Camera's transform, area, bounds and easing, and Helper's angles,
 * overlap and font filtering. Input goes through the internal update overload with a chosen
 * keyboard and pad array, so no hardware is read. Fonts are built in memory without a texture.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MyFirstLibrary;
using Xunit;

namespace MyFirstLibraryTests
{
    public class ControllingPlayersTests
    {
        static readonly GamePadState none = new GamePadState();
        static readonly KeyboardState noKeys = new KeyboardState();

        /// <summary>
        /// Both sticks centred and both triggers at zero, with only the given buttons down.
        /// </summary>
        static GamePadState pad(params Buttons[] buttons)
        {
            return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
        }

        [Fact]
        public void PressedHeldAndReleasedFollowTheEdges()
        {
            ControllingPlayers players = new ControllingPlayers();
            bool[] seen = new bool[9];
            GamePadState[][] frames = { new[] { pad(Buttons.A), none, none, none }, new[] { pad(Buttons.A), none, none, none }, new[] { pad(), none, none, none } };
            for (int f = 0; f < frames.Length; f++)
            {
                players.update(noKeys, frames[f]);
                seen[f * 3] = players.buttonPressed(0, Buttons.A);
                seen[f * 3 + 1] = players.buttonHeld(0, Buttons.A);
                seen[f * 3 + 2] = players.buttonReleased(0, Buttons.A);
            }
            // A goes down, stays down, then comes up: it counts as pressed only in the first
            // frame, held in the first two and released only in the third.
            Assert.Equal(new[] { true, true, false, false, true, false, false, false, true }, seen);
        }

    }

    public class StandardMenuScreenTests
    {
        /// <summary>
        /// A font whose every character is 10 by 20 pixels; measuring needs no texture.
        /// </summary>
        internal static SpriteFont font(string characters)
        {
            List<Rectangle> glyphs = new List<Rectangle>();
            List<Vector3> kerning = new List<Vector3>();
            foreach (char c in characters)
            {
                glyphs.Add(new Rectangle(0, 0, 10, 20));
                // Zero bearings around a width of 10, so each character advances 10 pixels.
                kerning.Add(new Vector3(0, 10, 0));
            }
            return new SpriteFont(null, glyphs, glyphs, new List<char>(characters), 20, 0, kerning, null);
        }

        [Fact]
        public void UpAndDownMoveTheSelectionAndWrap()
        {
            ControllingPlayers players = new ControllingPlayers();
            StandardMenuScreen menu = new StandardMenuScreen(new[] { "A", "B", "C" }, font("ABC"), 1, Vector2.Zero, 1);
            List<int> selections = new List<int>();
            foreach (Keys key in new[] { Keys.Up, Keys.None, Keys.Down, Keys.None, Keys.Down, Keys.Z })
            {
                // Every pad slot is a default, disconnected state, so pad One is read from its
                // keys: Up, Down and Z act as D-pad up, D-pad down and A.
                players.update(new KeyboardState(key), new GamePadState[4]);
                selections.Add(menu.update(players, 0) ? menu.getSelection : -1);
            }
            // Up wraps 0 to 2, Down wraps 2 to 0 and then goes to 1. The empty frames release the
            // keys, so the second Down is a new press, and Z moves nothing.
            Assert.Equal(new[] { 2, -1, 0, -1, 1, -1 }, selections);
            menu.reset();
            Assert.Equal(0, menu.getSelection);
        }

    }

    public class CameraTests
    {
        static Camera camera()
        {
            return new Camera(new Viewport(0, 0, 1280, 720));
        }

        [Fact]
        public void TransformPutsTheCentreMidScreenAndZoomScalesAroundIt()
        {
            Camera c = camera();
            c.update(new Vector2(1000, 2000));
            c.getZoom = 0.5f;
            // Zoom 0.5 halves offsets from the centre, so a point 100 right and 50 up lands at
            // (640 + 50, 360 - 25).
            Assert.Equal(new Vector2(640, 360), Vector2.Transform(new Vector2(1000, 2000), c.getTransform));
            Assert.Equal(new Vector2(690, 335), Vector2.Transform(new Vector2(1100, 1950), c.getTransform));
        }

        [Fact]
        public void CameraAreaFollowsTheCentreGrowsWithZoomOutAndKeepsItsMargin()
        {
            Camera c = camera();
            c.cameraArea.Width += 256;
            c.cameraArea.Height += 256;
            c.getZoom = 0.5f;
            c.update(new Vector2(1000, 2000));
            // With the 256 margin added, the area is 1536x976 at zoom 1; zoom 0.5 doubles it, and
            // both stay centred on the followed point.
            Assert.Equal(new Rectangle(1000 - 1536, 2000 - 976, 3072, 1952), c.cameraArea);
            c.getZoom = 1;
            c.update(new Vector2(1000, 2000));
            Assert.Equal(new Rectangle(1000 - 768, 2000 - 488, 1536, 976), c.cameraArea);
        }

        [Fact]
        public void ViewStaysInsideTheBoundsOrCentresOnThem()
        {
            Camera c = camera();
            c.setBounds = new Rectangle(0, 0, 3000, 500);
            c.update(new Vector2(-100, -100));
            // The bounds are 500 high, less than the 720 view, so Y sits at their middle, 250,
            // while X stops half a view in, at 640.
            Assert.Equal(new Vector2(640, 250), c.centre);
            c.update(new Vector2(5000, 300));
            Assert.Equal(new Vector2(2360, 250), c.centre);
            c.getZoom = 0.5f;
            c.update(new Vector2(5000, 300));
            // At zoom 0.5 the view is 2560 wide, so the right limit becomes 3000 - 1280 = 1720.
            Assert.Equal(new Vector2(1720, 250), c.centre);
        }

        [Fact]
        public void MovingUpdatesEaseWhileXNormalUpdateYSnapsY()
        {
            Camera c = camera();
            c.update(Vector2.Zero);
            c.movingUpdate(new Vector2(100, 100));
            // A moving update goes a tenth of the way, so 0 toward 100 gives 10.
            Assert.Equal(new Vector2(10, 10), c.centre);
            c.movingUpdate(new Vector2(110, 110), 2);
            // A factor of 2 doubles the step: 10 + (110 - 10) × 0.2 = 30.
            Assert.Equal(new Vector2(30, 30), c.centre);
            c.movingUpdateXnormalUpdateY(new Vector2(130, 500));
            // X eases to 30 + 100 / 10 = 40 while Y jumps straight to 500.
            Assert.Equal(new Vector2(40, 500), c.centre);
        }
    }

    public class HelperTests
    {
        [Fact]
        public void AnglesAreMeasuredClockwiseFromStraightUp()
        {
            Assert.Equal(0, Helper.VectorToAngle(new Vector2(0, -1)), 5);
            Assert.Equal(MathHelper.PiOver2, Helper.VectorToAngle(new Vector2(1, 0)), 5);
            Assert.Equal(-MathHelper.PiOver2, Helper.VectorToAngle(new Vector2(-5, 0)), 5);
            Vector2 down = Helper.AngleToVector(MathHelper.Pi);
            Assert.Equal(0, down.X, 5);
            Assert.Equal(1, down.Y, 5);
            // A round trip keeps the direction but returns a unit vector, so (3, 4) comes back as
            // (0.6, 0.8).
            Vector2 back = Helper.AngleToVector(Helper.VectorToAngle(new Vector2(3, 4)));
            Assert.Equal(0.6f, back.X, 5);
            Assert.Equal(0.8f, back.Y, 5);
        }

        [Fact]
        public void IntersectionDepthIsSignedAsThePushOutOfTheFirstRectangle()
        {
            Rectangle block = new Rectangle(0, 0, 128, 128);
            // Landing on the top edge, 6 deep and 20 in from the right side.
            Assert.Equal(new Vector2(20, -6), new Rectangle(108, -34, 40, 40).GetIntersectionDepth(block));
            // Distance X is -36 - 44 = -80 against a reach of 84, giving -4 (left); Y is 98 - 44 =
            // 54, giving 84 - 54 = 30 (down).
            Assert.Equal(new Vector2(-4, 30), new Rectangle(-36, 98, 40, 40).GetIntersectionDepth(block));
            // Touching edges put the distance exactly at the reach, 84, which counts as no
            // overlap.
            Assert.Equal(Vector2.Zero, new Rectangle(128, 0, 40, 40).GetIntersectionDepth(block));
        }

        [Fact]
        public void FontSaveStringDropsCharactersTheFontLacks()
        {
            SpriteFont font = StandardMenuScreenTests.font(" 1ANRa");
            // Characters missing from the font are dropped, and the rest keep their order.
            Assert.Equal("ARNa 1", Helper.getFontSaveString(font, "ARéNa 1€"));
            Assert.Null(Helper.getFontSaveString(font, null));
        }
    }
}
