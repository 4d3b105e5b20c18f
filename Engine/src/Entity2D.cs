#region File Description
//-----------------------------------------------------------------------------
// Entity2D.cs
//
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Engine
{
    /// <summary>
    /// 2D components
    /// </summary>
    public class Entity2D
    {
        #region Fields
        // Static elements
        protected static GraphicsDeviceManager graphics;
        /// <summary>
        /// The ratio of the back buffer size to Config.OriginalResolution, per axis. It stays (1,1)
        /// until Graphics is assigned, and it is not recomputed if the back buffer changes later.
        /// For example, a 1920×1080 buffer over a 1280×720 original gives (1.5,1.5).
        /// </summary>
        public static Vector2 SizeForScreen = Vector2.One;
        /// <summary>
        /// Shared by every entity and never assigned here.
        /// </summary>
        public static ContentManager Content;

        // Position related
        private Vector2 localPosition = Vector2.Zero;
        /// <summary>
        /// Stored in radians, while the public rotation properties and Turn work in degrees.
        /// </summary>
        private float localRotation = MathHelper.ToRadians(0);
        private Vector2 localSize = Vector2.One;

        /// <summary>
        /// The parent whose screen position, rotation, size and hidden state are combined with this
        /// entity's local values.
        /// </summary>
        private Group group;
        private bool hidden = false;
        private Rectangle rectangle;
        private string name;

        /// <summary>
        /// A dirty flag and its switch: the Rectangle getter recalculates only when both are true.
        /// </summary>
        bool keepRectangleUpdated = true;
        bool valuesHaveChanged = false;
        #endregion

        #region Properties
        public static GraphicsDeviceManager Graphics
        {
            set
            {
                // The setter reads the back buffer size right away, so the device must already
                // exist when it is assigned.
                graphics = value;
                Vector2 vec = new Vector2(
                    graphics.GraphicsDevice.PresentationParameters.BackBufferWidth,
                    graphics.GraphicsDevice.PresentationParameters.BackBufferHeight);

                SizeForScreen = (vec / Config.OriginalResolution);
            }
            get { return graphics; }

        }

        public static Vector2 CurrentScreenRes
        {
            get
            {
                // Throws if read before Graphics has been assigned, since graphics is still null.
                Vector2 vec = new Vector2(
                  graphics.GraphicsDevice.PresentationParameters.BackBufferWidth,
                  graphics.GraphicsDevice.PresentationParameters.BackBufferHeight);
                return vec;
            }
        }

        /// <summary>
        /// Local position of this entity.
        /// </summary>
        public Vector2 LocalPosition
        {
            get { return localPosition; }
            set
            {
                localPosition = value;
                // Marks the entity dirty so the next Rectangle read recalculates.
                ValuesHaveChanged = true;
            }
        }

        /// <summary>
        /// Will position this entity at ANY point you like in the world. 
        /// It will calculate the needed local position so that when in a group, this entity will remain where you moved it.
        /// </summary>
        public Vector2 ScreenPosition
        {
            get
            {
                // Adds local offsets up the group chain; the groups' rotation and size do not
                // change the position.
                if (Group == null) return LocalPosition;
                else return LocalPosition + Group.ScreenPosition;
            }
            set
            {
                Vector2 currentScreenPosition = ScreenPosition;

                // Shifts the local position by the difference between the wanted and current
                // screen positions. With the group at (100,50) and local (10,10), the screen
                // position is (110,60); setting it to (200,200) gives local (100,150).
                localPosition = value - (currentScreenPosition - localPosition);
                ValuesHaveChanged = true;
            }
        }

        public float LocalRotation
        {
            get { return MathHelper.ToDegrees(localRotation); }
            set
            {
                localRotation = MathHelper.ToRadians(value);
                ValuesHaveChanged = true;
            }
        }

        public float ScreenRotation
        {
            get
            {
                if (Group == null) return MathHelper.ToDegrees(localRotation);
                else return MathHelper.ToDegrees(localRotation + Group.ScreenRotationRadians);
            }
            set
            {
                float currentScreenRotation = ScreenRotation;
                // Adds the difference to the stored radians. With local 10° in a group at 30°
                // (screen 40°), setting 90 adds 50°, so local becomes 60°.
                localRotation += MathHelper.ToRadians(value - currentScreenRotation);
                ValuesHaveChanged = true;
            }
        }
        protected float LocalRotationRadians
        {
            get { return localRotation; }
        }

        protected float ScreenRotationRadians
        {
            get
            {
                if (Group == null)
                    return localRotation;
                else
                    return localRotation + Group.ScreenRotationRadians;
            }

        }

        public Vector2 LocalSize
        {
            get { return localSize; }
            set { localSize = value; ValuesHaveChanged = true; }
        }

        public Vector2 CompleteSize
        {
            get
            {
                // Multiplies sizes up the chain, per axis. Local (2,1) in a group whose complete
                // size is (0.5,3) gives (1,3).
                if (Group == null) return LocalSize;
                else return LocalSize * Group.CompleteSize;

            }
        }

        public Group Group
        {
            get { return group; }
            set
            {
                // Local values are recomputed before group is replaced, while ScreenPosition and
                // ScreenRotation still use the old parent. This keeps the entity where it is on
                // screen. For example, screen (110,60) joining a group at (30,20) gets local
                // (80,40).
                if (value != null)
                {
                    LocalPosition = ScreenPosition - value.ScreenPosition;
                    LocalRotation = ScreenRotation - value.ScreenRotation;
                    
                }
                else
                {
                    // When detaching, the current screen values become the local values.
                    LocalPosition = ScreenPosition;
                    LocalRotation = ScreenRotation;
                }

                group = value;
                ValuesHaveChanged = true;
            }
        }

        public bool Hidden
        {
            get
            {
                // An entity is hidden if it or any ancestor is hidden, so setting Hidden to false
                // does not show it while its group is hidden.
                if (Group == null) return hidden;
                else return hidden || Group.Hidden;
            }
            set { hidden = value; }
        }

        public Rectangle Rectangle
        {
            get
            {
                // Recalculates lazily. Because the base RecalculateRectangle only clears the flag,
                // the stored rectangle changes only through the setter or a subclass override.
                if (ValuesHaveChanged && keepRectangleUpdated) RecalculateRectangle();
                return rectangle;
            }
            // Does not clear the dirty flag, so a value set here can be replaced by a
            // recalculation on the next read.
            set { rectangle = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        #endregion

        #region Constructors (Normal)
        public Entity2D()
        {

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Sets local position X axis to be the center of the screen
        /// </summary>
        public void CenterHorizontally()
        {
            // Uses Config.OriginalResolution, not the current back buffer, and sets a local
            // coordinate, so inside a group the value is relative to that group.
            LocalPosition = new Vector2(Config.OriginalResolution.X / 2, LocalPosition.Y);
        }
        /// <summary>
        /// Sets local position Y axis to be the center of the screen
        /// </summary>
        public void CenterVertically()
        {
            LocalPosition = new Vector2(LocalPosition.X, Config.OriginalResolution.Y / 2);
        }

        public void CenterHorizontallyInEntity(Entity2D entity2D)
        {
            // Uses half of the target's Rectangle width in integer division, measured from this
            // entity's local origin rather than from the target's left edge. A width of 101 gives
            // 50.
            LocalPosition =
                new Vector2(entity2D.Rectangle.Width / 2, LocalPosition.Y);
        }

        public void CenterVerticallyInEntity(Entity2D entity2D)
        {
            LocalPosition =
                new Vector2(LocalPosition.X, entity2D.Rectangle.Height / 2);
        }

        public void LeftAlignInEntity(Entity2D entity2D)
        {
            // Without a group the rectangle edge is used as it is. With one, the group's screen X
            // is subtracted and the result is written as this entity's local position. The same
            // pattern applies to the three align methods below.
            if (entity2D.Group == null)
                LocalPosition =
                    new Vector2(entity2D.Rectangle.Left, LocalPosition.Y);
            else
                LocalPosition =
                    new Vector2(entity2D.Rectangle.Left - entity2D.Group.ScreenPosition.X, LocalPosition.Y);
        }

        public void RightAlignInEntity(Entity2D entity2D)
        {
            if (entity2D.Group == null)
                LocalPosition =
                    new Vector2(entity2D.Rectangle.Right, LocalPosition.Y);
            else
                LocalPosition =
                    new Vector2(entity2D.Rectangle.Right - entity2D.Group.ScreenPosition.X, LocalPosition.Y);
        }

        public void TopAlignInEntity(Entity2D entity2D)
        {
            if (entity2D.Group == null)
                LocalPosition =
                    new Vector2(LocalPosition.X, entity2D.Rectangle.Top);
            else
                LocalPosition =
                    new Vector2(LocalPosition.X, entity2D.Rectangle.Top - entity2D.Group.ScreenPosition.Y);
        }

        public void BottomAlignInEntity(Entity2D entity2D)
        {
            if (entity2D.Group == null)
                LocalPosition =
                    new Vector2(LocalPosition.X, entity2D.Rectangle.Bottom);
            else
                LocalPosition =
                    new Vector2(LocalPosition.X, entity2D.Rectangle.Bottom - entity2D.Group.ScreenPosition.Y);
        }

        public void CenterInEntity(Entity2D entity2D)
        {
            // Each call keeps the other axis as it is, so calling both sets X and Y independently.
            CenterHorizontallyInEntity(entity2D);
            CenterVerticallyInEntity(entity2D);
        }

        public void Move(Vector2 moveVector)
        {
            // Works on the field directly and raises the same dirty flag as the LocalPosition
            // setter.
            localPosition += moveVector;
            ValuesHaveChanged = true;
        }

        public void Move(float x, float y)
        {
            Move(new Vector2(x, y));

        }

        public void Turn(float turnDegrees)
        {
            // Takes degrees, whereas Orbit adds its turnValue to the stored radians as it is.
            localRotation += MathHelper.ToRadians(turnDegrees);
            ValuesHaveChanged = true;
        }

        public void Orbit(float turnValue, Vector2 origin)
        {
            localRotation += turnValue;

            // Rotates the local position about origin by turnValue radians and turns the entity by
            // the same amount. Position (10,0) around (0,0) with π/2 moves to (0,10).
            Vector2 relativeToOrbit = localPosition - origin;
            Matrix matrix = Matrix.CreateRotationZ(turnValue);
            localPosition = origin + Vector2.Transform(relativeToOrbit, matrix);
            ValuesHaveChanged = true;

        }

        public void Scale(Vector2 scaleVector)
        {
            // Multiplies per component, so (2,3) scaled by (0.5,2) becomes (1,6). A zero factor
            // cannot be undone by later scaling.
            localSize *= scaleVector;
            ValuesHaveChanged = true;

        }

        public void Scale(float x, float y)
        {
            Scale(new Vector2(x, y));
        }

        public void Scale(float amount)
        {
            Scale(amount, amount);
        }

        #endregion

        #region accesors
        public bool KeepRectangleUpdated
        {
            get
            {
                return keepRectangleUpdated;
            }
            set
            {
                keepRectangleUpdated = value;
            }
        }

        /// <summary>
        /// Setting this to true by hand forces a recalculation on the next Rectangle read.
        /// </summary>
        public bool ValuesHaveChanged
        {
            get
            {
                return valuesHaveChanged;
            }
            set
            {
                valuesHaveChanged = value;
            }
        }


        #endregion

        #region virtual methods
        public virtual void RecalculateRectangle()
        {
            // An override that neither calls this method nor clears the flag leaves the entity
            // dirty, so every Rectangle read recalculates again.
            ValuesHaveChanged = false;
        }
        #endregion
    }
}
