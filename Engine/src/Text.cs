/*
 * Draws one string as a 2D entity, optionally with an outline made by stamping the same string in
 * BoarderColor around it before drawing the string itself. Changing Message or calling LoadFont
 * sets ValuesHaveChanged, and RecalculateVisibleRectangle measures the string to size the
 * Rectangle. Draw() wraps the work in its own SpriteBatch Begin and End, while Draw(SpriteBatch)
 * adds to a batch the caller has begun. Measuring and drawing both read the font, so one must be
 * assigned first.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    public class Text : VisibleEntity2D
    {
        private string message = "";
        private bool hasBoarder = false;
        private Color boarderColor = Color.Black;
        private int boarderSize = 1;

        SpriteFont font;

        /// <summary>
        /// The SpriteFont object representing the font type to draw text with
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
            set { font = value; }
        }
        /// <summary>
        /// The text to be drawn whenever this object is drawn.
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; ValuesHaveChanged = true; }
        }
        /// <summary>
        /// The width in pixels of the current message using the current font.
        /// </summary>
        public int MessagePixelWidth
        {
            // Truncates toward zero, so a measured width of 80.6 gives 80; the measure ignores any
            // scale.
            get { return (int)font.MeasureString(message).X; }
        }
        /// <summary>
        /// The size of the current message using the current font.
        /// </summary>
        public Vector2 MessagePixelSize
        {
            get { return font.MeasureString(message); }
        }
        /// <summary>
        /// True if the font is to be drawn with a boarder, false if otherwise
        /// </summary>
        public bool HasBoarder
        {
            get { return hasBoarder; }
            set { hasBoarder = value; }
        }
        /// <summary>
        /// Color of the boarder
        /// </summary>
        public Color BoarderColor
        {
            get { return boarderColor; }
            set { boarderColor = value; }
        }
        /// <summary>
        /// Size of the boarder in pixels. Each pixel is a duplicate of the font drawn at the specified radius,
        /// which gives the appearance of a boarder around the font.
        /// </summary>
        public int BoarderSize
        {
            get { return boarderSize; }
            set { boarderSize = value; }
        }

        public Text() : base() { }
        public Text(SpriteFont font) : base() { this.font = font; }

        /// <summary>
        /// Loads a special font content from the font file name specified in path.
        /// </summary>
        /// <param name="path">Name of the font file in the content directory with path relative to Content directory.</param>
        public void LoadFont(string path)
        {
            font = Engine.Kontent.GetFont(path);
            ValuesHaveChanged = true;
        }

        protected override void RecalculateVisibleRectangle()
        {
            Vector2 size = font.MeasureString(message);
            // Places the box at ScreenPosition minus Origin with the unscaled, truncated text
            // size: position (100, 50), origin (10, 5) and size (80.6, 20) give (90, 45, 80, 20).
            Rectangle = new Rectangle((int)(ScreenPosition.X - Origin.X), (int)(ScreenPosition.Y - Origin.Y), (int)(size.X), (int)(size.Y));
            base.RecalculateVisibleRectangle();
        }

        public override void Draw()
        {
            if (!Hidden)
            {
                SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                Draw(SpriteBatch);
                SpriteBatch.End();
            }
        }

        /// <summary>
        /// The caller owns the batch and must have called Begin; its sort mode decides whether the
        /// layer depths, 1 for outline and 0 for text, change the stacking, while Deferred keeps
        /// submission order.
        /// </summary>
        public void Draw(SpriteBatch parentSpriteBatch)
        {
            if (!Hidden)
            {
                // A null message is swapped for an empty string and nothing is drawn on this call.
                if (message == null)
                    message = "";
                else
                {

                    if (hasBoarder)
                    {
                        // One ring per pixel of BoarderSize, so i runs from 1 to BoarderSize; a
                        // size of 0 or less draws no outline.
                        for (int i = 1; i < boarderSize + 1; i++)
                        {
                            // Stepping by 2i lets j take only -i and then +i: for i = 2, j is -2,
                            // then 2, and 6 ends the loop.
                            for (int j = -i; j < i * 2; j += i * 2)
                            {
                                // With IgnoreScale a ring has 4 copies (left, right, up, down);
                                // otherwise 8, adding diagonals, so BoarderSize 2 costs 16 outline
                                // draws plus the text.
                                if (IgnoreScale)
                                {
                                    // The offset j is added after scaling by SizeForScreen, so the
                                    // outline stays j screen pixels out at any scale; multiplying
                                    // by Alpha fades it with the text.
                                    parentSpriteBatch.DrawString(Font, message, ScreenPosition * Entity2D.SizeForScreen + Vector2.UnitX * j, boarderColor * Alpha, ScreenRotationRadians, Origin, Vector2.One, SpriteEffect, 1);
                                    parentSpriteBatch.DrawString(Font, message, ScreenPosition * Entity2D.SizeForScreen + Vector2.UnitY * j, boarderColor * Alpha, ScreenRotationRadians, Origin, Vector2.One, SpriteEffect, 1);
                                }
                                else
                                {
                                    parentSpriteBatch.DrawString(Font, message, ScreenPosition * Entity2D.SizeForScreen + Vector2.UnitX * j, boarderColor * Alpha, ScreenRotationRadians, Origin, CompleteSize * Entity2D.SizeForScreen, SpriteEffect, 1);
                                    parentSpriteBatch.DrawString(Font, message, ScreenPosition * Entity2D.SizeForScreen + Vector2.UnitY * j, boarderColor * Alpha, ScreenRotationRadians, Origin, CompleteSize * Entity2D.SizeForScreen, SpriteEffect, 1);
                                    // These two add the diagonal corners, offset by (j, j) and (j,
                                    // -j).
                                    parentSpriteBatch.DrawString(Font, message, ScreenPosition * Entity2D.SizeForScreen + Vector2.One * j, boarderColor * Alpha, ScreenRotationRadians, Origin, CompleteSize * Entity2D.SizeForScreen, SpriteEffect, 1);
                                    parentSpriteBatch.DrawString(Font, message, ScreenPosition * Entity2D.SizeForScreen + new Vector2(1, -1) * j, boarderColor * Alpha, ScreenRotationRadians, Origin, CompleteSize * Entity2D.SizeForScreen, SpriteEffect, 1);
                                }
                            }
                        }
                    }

                    // Drawn after the outline at depth 0 so it lands on top, in ColorWithAlpha.
                    if (IgnoreScale)
                        parentSpriteBatch.DrawString(Font, message, ScreenPosition * Entity2D.SizeForScreen, ColorWithAlpha, ScreenRotationRadians, Origin, Vector2.One, SpriteEffect, 0);
                    else
                        parentSpriteBatch.DrawString(Font, message, ScreenPosition * Entity2D.SizeForScreen, ColorWithAlpha, ScreenRotationRadians, Origin, CompleteSize * Entity2D.SizeForScreen, SpriteEffect, 0);
                }
            }
        }

    }
}
