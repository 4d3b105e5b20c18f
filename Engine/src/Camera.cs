/*
 * Camera entity that turns its own orientation and a child target entity into view and projection
 * matrices and a culling frustum. Initialize creates the target one unit along negative Z and
 * parents it to the camera so it moves with it. It also sizes the viewport to the preferred back
 * buffer and adds the camera to the shared list. Each Update advances any timed field-of-view
 * change and rebuilds the view matrix. It rebuilds the projection only when the field of view or
 * the clip range has changed, then refreshes the frustum.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    public class Camera : Entity
    {
        /// <summary>
        /// Only cameras that go through Initialize are added, and nothing here removes them.
        /// </summary>
        public static List<Camera> Cameras = new List<Camera>();
        List<Effect> postEffects = new List<Effect>();
        public Matrix world = Matrix.CreateFromYawPitchRoll(0, 0, 0);
        public Matrix view;
        public Matrix project;
        bool hidden = false;
        float clipNear = 1, clipFar = 100000;
        float fov = 72;
        /// <summary>
        /// Zero means the projection must be built; fov starts at 72, so the first Update always
        /// builds one, and setClipRange sets it back to zero.
        /// </summary>
        float previousFOV = 0;
        float fovGoal = 72;
        Viewport viewport;
        BoundingFrustum boundingFrustum = new BoundingFrustum(Matrix.Identity);

        public List<Effect> PostEffects { get { return postEffects; } set { postEffects = value; } }
        public BoundingFrustum BoundingFrustum { get { return boundingFrustum; } }
        private float fovStarting;
        private TimeSpan fovTime, fovStartTime;
        /// <summary>
        /// Skips Initialize, so the target stays null and the camera stays out of Cameras unless
        /// Initialize is called later.
        /// </summary>
        public Camera()
        {
        }

        /*
         * Creates a new Camera
         */
        public Camera(GraphicsDeviceManager deviceManager)
        {
            Initialize(deviceManager);
        }

        /*
         * Initialize camera
         */
        protected void Initialize(GraphicsDeviceManager deviceManager)
        {
            target = new Entity();
            target.Position(0, 0, -1);
            target.setParent(this);
            viewport = new Viewport();
            viewport.X = 0;
            viewport.Y = 0;
            viewport.Width = deviceManager.PreferredBackBufferWidth;
            viewport.Height = deviceManager.PreferredBackBufferHeight;
            viewport.MinDepth = 0;
            viewport.MaxDepth = 1;
            Cameras.Add(this);
        }

        /*
         * Sets Viewport of camera
         */
        public void SetViewport(Viewport viewport_)
        {
            viewport = viewport_;
            // The depth range is forced to 0..1 whatever the caller passed.
            viewport.MinDepth = 0;
            viewport.MaxDepth = 1;
        }

        /*
        * Sets Viewport of camera
        */
        public void SetViewport(int X, int Y, int Width, int Height)
        {
            // This local hides the field and is passed to the other overload, which stores it.
            Viewport viewport = new Viewport();
            viewport.X = X;
            viewport.Y = Y;
            viewport.Width = Width;
            viewport.Height = Height;
            viewport.MinDepth = 0;
            viewport.MaxDepth = 1;
            SetViewport(viewport);
        }

        /*
         * Gets Viewport of camera
         */
        public Viewport GetViewport()
        {
            return viewport;
        }

        /*
         * Gets Viewport of camera as a System rectangle
         */
        public Rectangle GetViewportAsRectangle()
        {
            return new Rectangle(viewport.X, viewport.Y, viewport.Width, viewport.Height);
        }

        /*
         * Hides view of camera
         */
        public void Hide()
        {
            hidden = true;
        }

        /*
         * Makes camera visible
         */
        public void Unhide()
        {
            hidden = false;
        }

        /*
         * Is the camera visible
         */
        public bool IsHidden()
        {
            return hidden;
        }

        /*
         * Sets rendered texture
         */
        public void SetRenderTexture(Texture2D renderedTexture_)
        {
            renderedTexture = renderedTexture_;
        }

        /*
         * Gets render texture
         */
        public Texture2D GetRenderTexture()
        {
            return renderedTexture;
        }

        /*
         * Gets and sets the field of view
         */
        public float FOV
        {
            set
            {
                // Setting the value and the goal together makes the change immediate and cancels
                // any running transition.
                fov = value;
                fovGoal = value;
            }
            get
            {
                return fov;
            }
        }
        /// <summary>
        /// Records the starting FOV and start time; UpdateFieldOfView then moves the FOV in a
        /// straight line, in degrees, toward the goal over fovTime.
        /// </summary>
        public void changeFieldOfView(float fovGoal, TimeSpan fovTime, GameTime gameTime)
        {
            this.fovGoal = fovGoal;
            this.fovTime = fovTime;
            this.fovStartTime = gameTime.TotalGameTime;
            this.fovStarting = this.fov;
        }

        private void UpdateFieldOfView(GameTime gameTime)
        {
            if (fov != fovGoal)
            {
                if (gameTime.TotalGameTime - fovStartTime > fovTime)
                    fov = fovGoal;
                else
                {
                    // Example: changing from 72 to 90 over 1000 ms, at 250 ms in, gives amount
                    // 0.25 and fov = 18 × 0.25 + 72 = 76.5. Once the elapsed time passes fovTime,
                    // the goal is assigned exactly.
                    float amount = (float)((gameTime.TotalGameTime - fovStartTime).TotalMilliseconds / fovTime.TotalMilliseconds);
                    fov = (fovGoal - fovStarting) * amount + fovStarting;
                }
            }
        }


        /*
         * Sets the near and far clip of camera
         */
        public void setClipRange(float near, float far)
        {
            // The next Update rebuilds the projection with the new clip planes.
            clipNear = near;
            clipFar = far;
            previousFOV = 0;
        }

        /*
         * Gets the point the camera looks at
         */
        public Entity GetTarget()
        {
            return target;
        }
        /*
         * Updates the camera
         */
        public void Update(GraphicsDevice device)
        {
            // A new GameTime reports zero total time, so any FOV transition is evaluated at time
            // zero and does not advance.
            Update(device, new GameTime());
        }
        public void Update(GraphicsDevice device, GameTime gameTime)
        {
            UpdateFieldOfView(gameTime);
            // The cross product of the rotated Right and Forward vectors is the rotated up vector,
            // so roll tilts the view.
            Matrix matrix = Matrix.CreateFromYawPitchRoll(getYaw(true), getPitch(true), getRoll(true));
            view = Matrix.CreateLookAt(getPosition(), target.getPosition(true), Vector3.Cross(matrix.Right, matrix.Forward));
            if (fov != previousFOV)
            {
                // The aspect ratio comes from the device's current viewport, not this camera's,
                // and like the clip range it is read only when the projection is rebuilt.
                project = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(fov), device.Viewport.AspectRatio, clipNear, clipFar);
                previousFOV = fov;
            }
            boundingFrustum.Matrix = view * project;
        }

        private RenderTarget2D[] renderTarget = new RenderTarget2D[2];
        private Texture2D renderedTexture;

        private SpriteBatch batch;
        Entity target;
    }
}
