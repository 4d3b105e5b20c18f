/*
 * Exercises 2D entities and checks them by exact positions, rectangles and read-back pixels. A
 * Group lays out, moves and aligns Image children, and an Entity2D orbits and centres. Images,
 * sprite-sheet frames and sub-images draw the right part of a texture at their rectangle, and Text
 * is measured and drawn with a border. The drawing tests run inside TestGame.Run and use the small
 * helpers below for solid textures, placed images and pixel lookups. They clear the back buffer to
 * black first, so unpainted pixels read Color.Black.
 */
using Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests
{
    public class Entity2DTests
    {
        /// <summary>
        /// Builds a texture of one colour, so any pixel it covers reads back exactly that colour.
        /// </summary>
        static Texture2D Solid(int width, int height, Color color)
        {
            Texture2D texture = new Texture2D(TestGame.Device, width, height);
            Color[] data = new Color[width * height];
            for (int i = 0; i < data.Length; i++) data[i] = color;
            texture.SetData(data);
            return texture;
        }

        static Image Placed(Texture2D texture, float x, float y)
        {
            Image image = new Image();
            image.Texture = texture;
            image.LocalPosition = new Vector2(x, y);
            return image;
        }

        static Color Pixel(Color[] pixels, int x, int y)
        {
            // Row-major lookup, y * BackBufferWidth + x; for example (100, 150) on a 1280-wide
            // buffer is index 192100.
            return pixels[y * TestGame.Device.PresentationParameters.BackBufferWidth + x];
        }

        [Fact]
        public void GroupLaysOutItsChildrenAndMovesThemTogether()
        {
            TestGame.Run(() =>
            {
                Image first = Placed(Solid(50, 20, Color.Red), 0, 0);
                Image second = Placed(Solid(30, 40, Color.Red), 100, 0);
                Group group = new Group();
                group.AddEntity(first);
                group.AddEntity(second);
                // The union of the first image at (0, 0, 50, 20) and the second at (100, 0, 30,
                // 40) spans x 0 to 130 and y 0 to 40.
                Assert.Equal(new Rectangle(0, 0, 130, 40), group.Rectangle);

                group.SpaceEvenlyHorizontally(10, 0, 0);
                // The second image follows the first's width of 50 plus the gap of 10.
                Assert.Equal(60, second.ScreenPosition.X);
                group.SpaceEvenlyHorizontallyRightToLeft(10);
                Assert.Equal(new Vector2(40, 0), first.ScreenPosition);
                // Right to left, the 30-wide second image goes first at 0, and the first follows
                // at 30 + 10 = 40.
                Assert.Equal(new Vector2(0, 0), second.ScreenPosition);
                group.SpaceEvenlyVertically(5, 0, 0);
                // Vertically, the first's height of 20 plus the gap of 5 puts the second at y 25,
                // with both back at x 0.
                Assert.Equal(new Vector2(0, 25), second.ScreenPosition);

                group.Move(100, 50);
                // Move shifts every child by (100, 50): the second goes from (0, 25) to (100, 75),
                // and the first from (0, 0) to (100, 50).
                Assert.Equal(new Vector2(100, 75), second.ScreenPosition);
                Assert.Equal(new Rectangle(100, 75, 30, 40), second.Rectangle);
                first.BottomAlignInEntity(second);
                // 115 is the second image's bottom edge, 75 + 40.
                Assert.Equal(115, first.ScreenPosition.Y);
                first.TopAlignInEntity(second);
                Assert.Equal(75, first.ScreenPosition.Y);

                second.Hidden = true;
                // With the second image hidden, the group's rectangle is the first image alone:
                // (100, 75) after the top alignment, 50 by 20.
                Assert.Equal(new Rectangle(100, 75, 50, 20), group.Rectangle);
                group.Clear();
                Assert.Null(first.Group);
                // Clearing detaches each child without moving it on screen.
                Assert.Equal(new Vector2(100, 75), first.ScreenPosition);
            });
        }

        [Fact]
        public void EntityOrbitsAroundItsOrigin()
        {
            // Nothing is drawn, so this test runs without TestGame.Run.
            Entity2D entity = new Entity2D();
            entity.LocalPosition = new Vector2(20, 10);
            // A quarter turn of (20, 10) about (10, 10) takes its offset (10, 0) to (0, 10),
            // giving (10, 20).
            entity.Orbit(MathHelper.PiOver2, new Vector2(10, 10));
            Assert.True(Vector2.Distance(new Vector2(10, 20), entity.LocalPosition) < 0.001f, entity.LocalPosition.ToString());
            entity.CenterHorizontally();
            Assert.Equal(Config.OriginalResolution.X / 2, entity.LocalPosition.X);
        }

        [Fact]
        public void ImagesDrawTheirTextureOrFrameAtTheirRectangle()
        {
            TestGame.Run(() =>
            {
                Image image = Placed(Solid(64, 64, Color.Red), 100, 100);
                image.Origin = new Vector2(16, 16);
                image.LocalSize = new Vector2(0.5f, 2);
                // The origin shifts the rectangle up and left by an unscaled 16, to 84. The size
                // scales the 64-pixel texture to 32 wide and 128 tall.
                Assert.Equal(new Rectangle(84, 84, 32, 128), image.Rectangle);

                Texture2D sheet = new Texture2D(TestGame.Device, 256, 128);
                Color[] data = new Color[256 * 128];
                // Each pixel's red is its 64-pixel column block times 60, and its green is its
                // 64-pixel row block times 200. So the 256 by 128 sheet is 4 by 2 blocks; for
                // example, column 200, row 100 is block (3, 1), colour (180, 200, 0).
                for (int i = 0; i < data.Length; i++) data[i] = new Color((i % 256) / 64 * 60, (i / 256) / 64 * 200, 0);
                sheet.SetData(data);
                SpriteSheetImage frames = new SpriteSheetImage();
                frames.LoadTexture(sheet, 1, 1, 1);
                frames.NumberOfFramesHorizontally = 4;
                frames.NumberOfFramesVertically = 2;
                frames.TotalNumOfFrames = 8;
                frames.CurrentFrame = 5;
                // Frame 5 with four frames across is column 1, row 1, so it starts at (64, 64).
                Assert.Equal(new Rectangle(64, 64, 64, 64), frames.RenderRectangle);
                frames.CurrentFrame = 12;
                // A frame past the eight there are reads back as 7, the last one.
                Assert.Equal(7, frames.CurrentFrame);
                frames.CurrentFrame = 5;
                frames.LocalPosition = new Vector2(300, 100);
                Assert.Equal(new Rectangle(300, 100, 64, 64), frames.Rectangle);

                SubImage part = new SubImage();
                part.LoadTexture(sheet, 4, 2, 8);
                // Column 192 starts the fourth block, coloured (180, 0, 0). The 10 by 10 part is
                // drawn at (500, 100).
                part.RenderRectangle = new Rectangle(192, 0, 10, 10);
                part.LocalPosition = new Vector2(500, 100);

                TestGame.Device.Clear(Color.Black);
                image.Draw();
                frames.Draw();
                part.Draw();
                Color[] pixels = TestGame.BackBuffer();
                // (100, 150) lies inside the image's 84–116 by 84–212 rectangle, and (126, 150)
                // just right of it. (330, 130) is 30 pixels into frame 5, block (1, 1). (505, 105)
                // is inside the sub-image, and (515, 105) is past its 10 pixels.
                Assert.Equal(Color.Red, Pixel(pixels, 100, 150));
                Assert.Equal(Color.Black, Pixel(pixels, 126, 150));
                Assert.Equal(new Color(60, 200, 0), Pixel(pixels, 330, 130));
                Assert.Equal(new Color(180, 0, 0), Pixel(pixels, 505, 105));
                Assert.Equal(Color.Black, Pixel(pixels, 515, 105));
            });
        }

        [Fact]
        public void TextIsMeasuredAndDrawnWithItsBorder()
        {
            TestGame.Run(() =>
            {
                Text text = new Text();
                text.LoadFont("TimerFont");
                text.Message = "Hello";
                text.LocalPosition = new Vector2(100, 300);
                Vector2 size = text.Font.MeasureString("Hello");
                // The rectangle is the position plus the font's measured size, with the fractions
                // dropped.
                Assert.Equal(new Rectangle(100, 300, (int)size.X, (int)size.Y), text.Rectangle);

                text.HasBoarder = true;
                text.BoarderColor = Color.Blue;
                TestGame.Device.Clear(Color.Black);
                text.Draw();
                Color[] pixels = TestGame.BackBuffer();
                bool white = false, blue = false;
                // The scan reaches 5 pixels beyond the text on each side, so a border drawn around
                // the glyphs is included.
                for (int y = 295; y < 305 + size.Y; y++)
                    for (int x = 95; x < 105 + size.X; x++)
                    {
                        white |= Pixel(pixels, x, y).R > 240 && Pixel(pixels, x, y).B > 240;
                        blue |= Pixel(pixels, x, y).B > 200 && Pixel(pixels, x, y).R < 50;
                    }
                // Both near-white glyph pixels and blue border pixels must appear somewhere in the
                // scanned area.
                Assert.True(white && blue);
            });
        }
    }
}
