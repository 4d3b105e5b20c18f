/*
 * Draws 2D textures: Image renders a whole texture, SpriteSheetImage renders one cell of a
 * grid-shaped sheet, and SubImage renders a rectangle set by the caller. All three place the
 * texture at ScreenPosition with Origin as the pivot, and derive their screen rectangle from the
 * texture size times CompleteSize. Each can open its own SpriteBatch or add itself to a caller's
 * batch, which lets many images share one batch. Changing the texture marks the entity as changed
 * so that its rectangle is rebuilt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Engine
{
    public class Image : VisibleEntity2D
    {
        Texture2D texture;

        public Texture2D Texture
        {
            get { return texture; }
            set
            {
                ValuesHaveChanged = true;
                texture = value;
            }
        }

        public virtual void ScaleTo(Vector2 newSize)
        {
            // LocalSize is a scale factor, not pixels: a 64×32 texture scaled to 128×64 gives (2,
            // 2). The texture must be loaded first.
            LocalSize = newSize / new Vector2(texture.Width, texture.Height);
        }
        public void ScaleTo(float x, float y)
        {
            ScaleTo(new Vector2(x, y));
        }

        public Image()
            : base()
        {

        }

        public void LoadTexture(string path)
        {
            texture = Engine.Kontent.GetTexture2D(path);
            ValuesHaveChanged = true;
        }

        protected override void RecalculateVisibleRectangle()
        {
            // The corner is ScreenPosition minus Origin and the size is the scaled texture, so a
            // 64×64 texture at CompleteSize (0.5, 2) gives 32×128.
            Rectangle = new Rectangle((int)(ScreenPosition.X - Origin.X), (int)(ScreenPosition.Y - Origin.Y), (int)(Texture.Width * CompleteSize.X), (int)(Texture.Height * CompleteSize.Y));
            base.RecalculateVisibleRectangle();
        }

        public override void Draw()
        {
            if (!Hidden)
            {
                // Opens a batch for this image alone, with Shader as its effect; the overload that
                // takes a SpriteBatch lets a caller share one batch.
                SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, Shader);
                Draw(SpriteBatch);
                SpriteBatch.End();
            }
        }

        public virtual void Draw(SpriteBatch parentSpriteBatch)
        {
            if (!Hidden)
            {
                // Position and scale are both multiplied by SizeForScreen; with IgnoreScale the
                // texture keeps its native pixel size and only the position is adapted. Layer
                // depth is always 1.
                if (IgnoreScale)
                    parentSpriteBatch.Draw(Texture, ScreenPosition * SizeForScreen, null, ColorWithAlpha, ScreenRotationRadians, Origin, Vector2.One, SpriteEffect, 1);
                else
                    parentSpriteBatch.Draw(Texture, ScreenPosition * SizeForScreen, null, ColorWithAlpha, ScreenRotationRadians, Origin, CompleteSize * SizeForScreen, SpriteEffect, 1);
            }
        }
    }
    public class SpriteSheetImage : Image
    {
        private bool showOrigin = false;
        private bool showCorners = false;
        public bool ShowOrigin
        {
            get { return showOrigin; }
            set { showOrigin = value; }
        }
        public bool ShowCorners
        {
            get { return showCorners; }
            set { showCorners = value; }
        }

        /// <summary>
        /// numOfFramesHor, through NumberOfFramesHorizontally, drives both FrameWidth and the frame
        /// lookup.
        /// </summary>
        private int numOfFramesHor = 0;
        private int numOfFramesVer = 0;
        private int numOfFramesHorizontally = 0;
        private int totalNumOfFrames = 0;
        private int currentFrame = 0;

        public int FrameWidth
        {
            get
            {
                return Texture.Width / NumberOfFramesHorizontally;
            }
        }
        public int FrameHeight
        {
            get
            {
                return Texture.Height / NumberOfFramesVertically;
            }
        }

        public int NumberOfFramesHorizontally
        {
            get { return numOfFramesHor; }
            set { numOfFramesHor = value; }
        }
        public int NumberOfFramesVertically
        {
            get { return numOfFramesVer; }
            set { numOfFramesVer = value; }
        }

        public int TotalNumOfFrames
        {
            get { return totalNumOfFrames; }
            set { totalNumOfFrames = value; }
        }

        public int CurrentFrame
        {
            get { return currentFrame; }
            // The value is limited to the frames there are, 0 through totalNumOfFrames - 1, so
            // with 8 frames a value of 12 becomes 7 and -1 becomes 0.
            set { currentFrame = (int)MathHelper.Clamp(value, 0, totalNumOfFrames - 1); }
        }

        public virtual Rectangle RenderRectangle
        {
            get {
                // Frames are numbered row by row: on a 256×128 sheet with 4 frames per row and 2
                // rows, frame 5 is row 1, column 1, giving (64, 64, 64×64). The frame counts must
                // be nonzero, which the LoadTexture overloads set.
                int frameRow = currentFrame / NumberOfFramesHorizontally;
                int frameColumn = currentFrame % NumberOfFramesHorizontally;
                return new Rectangle(frameColumn * FrameWidth, frameRow * FrameHeight, FrameWidth, FrameHeight);
            }
            set
            {
            }
        }

        public SpriteSheetImage()
            : base()
        {

        }

        public void LoadTexture(string path, int numOfFramesHorizontally, int numOfFramesVertically, int totalNumOfFrames)
        {
            LoadTexture(path);
            NumberOfFramesHorizontally = numOfFramesHorizontally;
            NumberOfFramesVertically = numOfFramesVertically;
            this.numOfFramesHorizontally = numOfFramesHorizontally;
            TotalNumOfFrames = totalNumOfFrames;
        }
        public void LoadTexture(Texture2D texture, int numOfFramesHorizontally, int numOfFramesVertically, int totalNumOfFrames)
        {
            Texture = texture;
            NumberOfFramesHorizontally = numOfFramesHorizontally;
            NumberOfFramesVertically = numOfFramesVertically;
            this.numOfFramesHorizontally = numOfFramesHorizontally;
            TotalNumOfFrames = totalNumOfFrames;
        }


        public override void Draw()
        {
            if (!Hidden)
            {
                // Unlike Image, this batch uses no Shader. Debug markers are drawn afterwards from
                // Group.helperImage, which must hold four images; slot 0 is reused for the
                // top-left corner when both flags are on.
                SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
                Draw(SpriteBatch);
                SpriteBatch.End();
                if (showOrigin)
                {
                    Group.helperImage[0].LocalPosition = ScreenPosition;
                    Group.helperImage[0].Draw();
                }
                if (showCorners)
                {
                    Group.helperImage[0].LocalPosition = new Vector2(Rectangle.Left, Rectangle.Top);
                    Group.helperImage[1].LocalPosition = new Vector2(Rectangle.Right, Rectangle.Top);
                    Group.helperImage[2].LocalPosition = new Vector2(Rectangle.Left, Rectangle.Bottom);
                    Group.helperImage[3].LocalPosition = new Vector2(Rectangle.Right, Rectangle.Bottom);

                    Group.helperImage[0].Draw();
                    Group.helperImage[1].Draw();
                    Group.helperImage[2].Draw();
                    Group.helperImage[3].Draw();
                }
            }
        }

        public override void Draw(SpriteBatch parentSpriteBatch)
        {
            if (!Hidden)
            {
                if (IgnoreScale)
                    parentSpriteBatch.Draw(Texture, ScreenPosition * SizeForScreen, RenderRectangle, ColorWithAlpha, ScreenRotationRadians, Origin, Vector2.One, SpriteEffect, 1);
                else
                    parentSpriteBatch.Draw(Texture, ScreenPosition * SizeForScreen, RenderRectangle, ColorWithAlpha, ScreenRotationRadians, Origin, CompleteSize * SizeForScreen, SpriteEffect, 1);
            }
        }

        public override void ScaleTo(Vector2 newSize)
        {
            // Scales against one frame, not the whole sheet, so a 64×64 frame sized to 32×32 gives
            // a LocalSize of (0.5, 0.5).
            LocalSize = newSize / new Vector2(RenderRectangle.Width, RenderRectangle.Height);
            ValuesHaveChanged = true;
        }

        protected override void RecalculateVisibleRectangle()
        {
            // Gives the size of one scaled frame; unlike Image, it does not call the base
            // recalculation.
            Rectangle = new Rectangle((int)(ScreenPosition.X - Origin.X), (int)(ScreenPosition.Y - Origin.Y), (int)(Texture.Width * CompleteSize.X) / NumberOfFramesHorizontally, (int)(Texture.Height * CompleteSize.Y) / NumberOfFramesVertically);
        }
    }

    public class SubImage : SpriteSheetImage
    {
        /// <summary>
        /// Starts as an empty rectangle until RenderRectangle is set; FrameWidth and the visible
        /// rectangle still come from the frame grid.
        /// </summary>
        Rectangle renderRect;

        public SubImage()
            : base()
        {
            renderRect = new Rectangle();
        }

        public override Rectangle RenderRectangle
        {
            get
            {
                return renderRect;
            }
            set
            {
                renderRect = value;
            }
        }
    }
}
