/*
 * A 2D entity carrying a tint, an alpha that is multiplied down through its groups, an origin,
 * flip flags and an optional shader, for subclasses to draw. Each instance creates its own
 * SpriteBatch from Entity2D.graphics when built, so the graphics device must already exist.
 * Changing the origin sets ValuesHaveChanged. RecalculateRectangle runs the subclass's
 * visible-rectangle hook before the base recalculation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Engine
{
    public class VisibleEntity2D : Entity2D
    {
        private Color color = Color.White;
        private float alpha = 1.0f;
        private Vector2 origin = Vector2.Zero;
        private bool flipHorizontally = false;
        private bool flipVertically = false;
        private bool ignoreScale = false;

        private SpriteBatch spriteBatch;

        private Effect shader;
        /* * * * * * * * 
         * PROPERTIES 
         * * * * * * * */

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Scales all four colour channels by the combined alpha. For example, White with alpha 0.5
        /// inside a group whose combined alpha is 0.5 gives a factor of 0.25.
        /// </summary>
        public Color ColorWithAlpha
        {
            get { return Color * CompleteAlpha; }
        }

        public float Alpha
        {
            get { return alpha; }
            // Values outside 0 to 1 are clamped, so 1.5 is stored as 1 and −0.2 as 0.
            set { alpha = MathHelper.Clamp(value, 0.0f, 1.0f); }
        }

        public float CompleteAlpha
        {
            // Multiplies up the chain of groups until an entity has no group.
            get { if (Group == null) return Alpha; else return Alpha * Group.CompleteAlpha; }
        }

        public Effect Shader
        {
            get { return shader; }
            set { shader = value; }
        }

        public Vector2 Origin
        {
            get { return origin; }
            set { ValuesHaveChanged = true; origin = value; }
        }

        public bool FlipHorizontally
        {
            get { return flipHorizontally; }
            set { flipHorizontally = value; }
        }

        public bool FlipVertically
        {
            get { return flipVertically; }
            set { flipVertically = value; }
        }

        public bool IgnoreScale
        {
            get { return ignoreScale; }
            set { ignoreScale = value; }
        }

        /// <summary>
        /// Combines the two flip flags into SpriteEffects flags for sprite drawing.
        /// </summary>
        public SpriteEffects SpriteEffect
        {
            get
            {
                if (flipHorizontally && flipVertically)
                {
                    return SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically;
                }
                else if (flipHorizontally)
                {
                    return SpriteEffects.FlipHorizontally;
                }
                else if (flipVertically)
                {
                    return SpriteEffects.FlipVertically;
                }
                else
                {
                    return SpriteEffects.None;
                }
            }
        }

        protected SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        /* * * * * * * * * * 
         * PUBLIC METHODS 
         * * * * * * * * * */

        public VisibleEntity2D()
        {
            spriteBatch = new SpriteBatch(Entity2D.graphics.GraphicsDevice);
        }

        public void CenterOrigin()
        {
            // Integer division rounds down, so a width of 5 gives an origin X of 2.
            Origin = new Vector2(Rectangle.Width/2,Rectangle.Height/2);
            ValuesHaveChanged = true;
        }

        /// <summary>
        /// The four align methods each change one axis and keep the other coordinate as it was.
        /// </summary>
        public void LeftAlignOrigin()
        {
            Origin = new Vector2(0, Origin.Y);
            ValuesHaveChanged = true;
        }

        public void RightAlignOrigin()
        {
            Origin = new Vector2(Rectangle.Width, Origin.Y);
            ValuesHaveChanged = true;
        }

        public void TopAlignOrigin()
        {
            Origin = new Vector2(Origin.X, 0);
            ValuesHaveChanged = true;
        }

        public void BottomAlignOrigin()
        {
            Origin = new Vector2(Origin.X, Rectangle.Height);
            ValuesHaveChanged = true;
        }

        public override void RecalculateRectangle()
        {
            // The visible rectangle is recalculated before the base rectangle.
            RecalculateVisibleRectangle();
            base.RecalculateRectangle();
        }

        protected virtual void RecalculateVisibleRectangle() 
        {
            
        }

        public virtual void Draw() { }

    }
}
