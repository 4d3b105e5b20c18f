using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Engine.Primitives3D;
using Engine.Particles;
using BEPUphysics;
using BEPUphysics.Entities;
using BEPUphysics.DeactivationManagement;

namespace Engine
{
    public class Engine
    {
        public static Vector2 SHADOW_DEPTH = new Vector2(0.1f, -0.1f);
        private static RenderTarget2D[] renderTarget = new RenderTarget2D[2];
        private static List<Texture2D> finalRenders = new List<Texture2D>();

        public static List<Collisions> AllCollisions = new List<Collisions>();

        // Determines if shadowing effects should be run.
        private static Boolean shadowingOn = false;

        // FOR SOME REASON, IF I DON'T DO THIS THE RENDERED SCREEN IS INCORRECT ON
        // HARDWARE RUNNING THE SHAFT-SM2 PS PROFILE.
        private static SamplerState defaultSamplerState = new SamplerState();

        // Stores the different renders from the different cameras in each area of the screen.
        private static Texture2D[] cameraRenders = new Texture2D[4];
        private static Viewport[] cameraViewports = new Viewport[4];

        // Our very useful gameTime variable
        private static GameTime gameTime;

        // The final render of the graphics device
        private static RenderTarget2D RenderTarget;

        //Spritebatch that will be used to draw
        private static SpriteBatch batch;

        // A 2D vector containing the size of the render window
        private static Vector2 renderSize;

        //The engine's content manager (don't accidentlly unload this)
        public static ContentLibrary Kontent;

        // Couple of coolstep rasterizer states to store for later use
        public static RasterizerState RasterizerStateCullCounter = new RasterizerState();

        // Depth stencil state
        public static DepthStencilState DepthStencilStateTest = new DepthStencilState();

        //Shadow stuff (experimental)
        private static Texture2D shadowMap;
        private static Effect shadowEffect;
        private static RenderTarget2D depthMap;
        private static Effect depthEffect;

        private static int numOfTrianglesLastRender;

        public static int NumOfTrianglesLastRender
        {
            get { return numOfTrianglesLastRender; }
            set { numOfTrianglesLastRender = value; }
        }

        public static Viewport fullScreenViewport;

        public static GameTime GameTime
        {
            get { return gameTime; }
            set { gameTime = value; }
        }

        public static Texture2D ShadowMap
        {
            get { return shadowMap; }
            set { shadowMap = value; }
        }

        public static Texture2D DepthMap
        {
            get { return depthMap; }
        }

        /// <summary>
        ///     Initializes the engine for use with Graphics Device and sprite batch
        /// </summary>
        /// <param name="graphicsDevice"></param>
        /// <param name="batch_"></param>
        public static void Initialize(GraphicsDevice graphicsDevice, SpriteBatch batch_)
        {
            batch = batch_;
            renderSize = new Vector2(graphicsDevice.PresentationParameters.BackBufferWidth, graphicsDevice.PresentationParameters.BackBufferHeight);
        }

        /// <summary>
        ///     Sets the render targets for the engine to use
        /// </summary>
        /// <param name="renderTexture1_"></param>
        /// <param name="renderTexture2_"></param>
        public static void SetRenderTargets(RenderTarget2D renderTexture1_, RenderTarget2D renderTexture2_)
        {
            renderTarget[0] = renderTexture1_;
            renderTarget[1] = renderTexture2_;
        }

        /// <summary>
        ///     Adds a 2D Texture to the render list. Useful for adding textures to the scene.
        /// </summary>
        /// <param name="texture"></param>
        public static void AddToFinalRender(Texture2D texture)
        {
            finalRenders.Add(texture);
        }

        /// <summary>
        ///     Draws a 2D Texture
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="texture"></param>
        public static void DrawRenderedTexture(SpriteBatch batch, Texture2D texture)
        {
            batch.Begin();
            batch.Draw(texture, Vector2.Zero, Color.White);
            batch.End();
        }

        public static void DrawFinalCameraRenders(SpriteBatch batch)
        {
            batch.Begin();
            foreach (Camera camera in Camera.Cameras)
            {
                batch.Draw(camera.GetRenderTexture(), new Vector2(camera.GetViewport().X, camera.GetViewport().Y), camera.GetViewport().Bounds, Color.White);
            }
            batch.End();
        }

        /// <summary>
        ///     Initializes the engine stuff
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="content"></param>
        public static void Initialize(GraphicsDevice graphics, ContentManager content)
        {
            PresentationParameters pp = graphics.PresentationParameters;
            RenderTarget = new RenderTarget2D(graphics, pp.BackBufferWidth, pp.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);
            //Init Batch
            batch = new SpriteBatch(graphics);

            //Init gizmos and debugging lines
            LineDrawer = new BasicEffect(graphics);
            LineDrawer.VertexColorEnabled = true;
            depthMap = new RenderTarget2D(graphics, pp.BackBufferWidth, pp.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);

            //Init depth (z-buffering) sampler
            defaultSamplerState.AddressU = TextureAddressMode.Wrap;
            defaultSamplerState.AddressV = TextureAddressMode.Wrap;

            // Set rasterizer state
            RasterizerStateCullCounter.CullMode = CullMode.CullCounterClockwiseFace;

            // Sets the depth/stencil
            DepthStencilStateTest.DepthBufferWriteEnable = false;

            fullScreenViewport = new Viewport(0, 0, pp.BackBufferWidth, pp.BackBufferHeight);

            Kontent = new ContentLibrary(content);
            depthEffect = Kontent.GetEffect("Special Shaders\\Depth Map");
        }

        public static void AddCollision(int Entity1, int Entity2)
        {
            Collisions colli = new Collisions();
            colli.Entity1 = Entity1;
            colli.Entity2 = Entity2;
            AllCollisions.Add(colli);
        }
        public static void RemoveCollision(int Entity1, int Entity2)
        {
            Collisions colli = new Collisions();
            foreach (Collisions collision in AllCollisions)
            {
                if (collision.Entity1 == Entity1 && collision.Entity2 == Entity2)
                {
                    colli = collision;
                    break;
                }
            }
            if (AllCollisions.Contains(colli))
                AllCollisions.Remove(colli);
        }

        /// <summary>
        ///     Updates the engine once (for animations, etc), and stores the gameTime variable globally.
        /// </summary>
        /// <param name="gameTime"></param>
        public static void Update(GameTime gameTime)
        {
            Engine.gameTime = gameTime;
            foreach (ParticleSystem system in ParticleSystem.ParticleSystems)
            {
                system.Update(gameTime);
            }
            Entity.Update(gameTime);
        }

        public static void DrawFinalScene(GraphicsDeviceManager graphics, Color color, GameTime gameTime)
        {
            numOfTrianglesLastRender = 0;
            // Sets the GraphicsDevice to help speed us up.
            GraphicsDevice device = graphics.GraphicsDevice;

            // Clear the screen
            device.Clear(color);

            foreach (Quad quad in Quad.Quads)
            {
                quad.UpdateBeforeDraw(device);
            }

            if (Light.HasChanged)
            {
                foreach (Mesh mesh in Mesh.Meshes)
                {
                    if (mesh.Effect != null)
                        Light.DrawBasic(mesh.Effect);
                    else
                        continue;
                }
            }

            // Loops through each camera in the game to draw each camera's viewport
            foreach (Camera camera in Camera.Cameras)
            {
                // Hides the camera if it is hidden
                if (!camera.IsHidden())
                {
                    graphics.GraphicsDevice.Viewport = camera.GetViewport();
                    // Updates the camera accordingly to watch animations for models
                    camera.Update(graphics.GraphicsDevice, gameTime);
                    // Loops through each mesh to render them
                    foreach (GeometricPrimitive geoPrim in GeometricPrimitive.GeometricPrimitives)
                    {
                        // This part is a bit... shakey.
                        geoPrim.Draw(camera);
                    }
                    reset3DGraphics(graphics);
                    numOfMeshesDrawn = 0;
                    GamePadState state = GamePad.GetState(PlayerIndex.One);
                    if (state.Buttons.RightShoulder == ButtonState.Pressed)
                        numOfMeshToRender += 0.5f;
                    if (state.Buttons.LeftShoulder == ButtonState.Pressed)
                        numOfMeshToRender -= 0.5f;

                    foreach (List<Mesh> meshes in Mesh.RenderGroups)
                    {
                        DepthStencilState groupStencilState = graphics.GraphicsDevice.DepthStencilState;
                        
                        foreach (Mesh mesh in meshes)
                        {
                            if (meshes.Count > 1 && mesh != meshes[0])
                            {
                                graphics.GraphicsDevice.DepthStencilState = DepthStencilState.None;
                            }

                            if (!mesh.IsTransparent)
                                mesh.Draw(camera);
                            numOfMeshesDrawn++;
                        }

                        //Resets the state afterwords in order to be neat
                        graphics.GraphicsDevice.DepthStencilState = groupStencilState;
                    }

                    //Draws all the mesh instances
                    foreach(MeshInstanceCollection meshCollection in MeshInstanceCollection.MeshInstanceCollections)
                    {
                        //Testing
                        if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Released)
                        {
                            meshCollection.Draw(camera);
                        }
                    }

                    // Renders the viewport's stuff
                    foreach (Skybox skyBox in Skybox.skyBoxes)
                    {
                        skyBox.Draw(camera);
                    }
                    foreach(Quad quad in Quad.Quads)
                    {
                        quad.Draw(graphics.GraphicsDevice, camera);
                    }
                    foreach (Skybox skyBox in Skybox.skyBoxes)
                    {
                        skyBox.Draw(camera);
                    }
                    // Render transparent meshes
                    foreach (Mesh mesh in Mesh.Meshes)
                    {
                        if (mesh.IsTransparent) mesh.Draw(camera);
                    }

                    foreach (ParticleSystem particleSystem in ParticleSystem.ParticleSystems)
                    {
                        particleSystem.Draw(camera, device, gameTime);
                    }
                }
            }

            // Sets viewport to normal
            graphics.GraphicsDevice.Viewport = new Viewport(0, 0, graphics.GraphicsDevice.PresentationParameters.BackBufferWidth, graphics.GraphicsDevice.PresentationParameters.BackBufferHeight);
            foreach (Texture2D texture in finalRenders)
            {
                RenderTexture(texture);
            }
        }

        public static void DrawFinalScene(GraphicsDeviceManager graphics, Color color, GameTime gameTime, Space space)
        {
            numOfTrianglesLastRender = 0;
            // Sets the GraphicsDevice to help speed us up.
            GraphicsDevice device = graphics.GraphicsDevice;

            // Clear the screen
            device.Clear(color);

            foreach (Quad quad in Quad.Quads)
            {
                quad.UpdateBeforeDraw(device);
            }

            if (Light.HasChanged)
            {
                int numOfMeshes = Mesh.Meshes.Count();

                for (int i = 0; i < numOfMeshes; i++)
                {

                    if (Mesh.Meshes[i] != null)
                    {
                        if (Mesh.Meshes[i].Effect != null)
                            Light.DrawBasic(Mesh.Meshes[i].Effect);
                    }
                    else
                    {
                        Mesh.Meshes.RemoveAt(i);
                        i--;
                        numOfMeshes--;
                    }
                }

                foreach (GeometricPrimitive geoPrim in GeometricPrimitive.GeometricPrimitives)
                {
                    Light.DrawBasic(geoPrim.Effect);
                }

                foreach (MeshInstanceCollection meshCollection in MeshInstanceCollection.MeshInstanceCollections)
                {
                    //Crowd instanced meshes must use a special function to update their lights
                    if (meshCollection is CrowdInstancedMesh)
                    {
                        (meshCollection as CrowdInstancedMesh).UpdateLights();
                    }
                    else
                    {
                        meshCollection.UpdateLights();
                    }
                }
            }

            //Loads up the stencil buffer and rasterizer state before drawing
            reset3DGraphics(graphics);

            // Loops through each camera in the game to draw each camera's viewport
            foreach (Camera camera in Camera.Cameras)
            {
                // Hides the camera if it is hidden
                if (!camera.IsHidden())
                {
                    //Resets the DSS and RS
                    reset3DGraphics(graphics);
                    //Gets and sets the graphics device once for every camera
                    graphics.GraphicsDevice.Viewport = camera.GetViewport();
                    // Updates the camera accordingly to watch animations for models
                    camera.Update(graphics.GraphicsDevice, gameTime);

                    numOfMeshesDrawn = 0;

                    foreach (List<Mesh> meshes in Mesh.RenderGroups)
                    {
                        //This check allows us to pass along a copy of the mesh,
                        //As long as the index of the group is not 0
                        if (meshes.Count > 1)
                        {
                            //Go over all meshes and draw all the opaque meshes in each group
                            currentStencilState = graphics.GraphicsDevice.DepthStencilState;
                            foreach (Mesh mesh in meshes)
                            {
                                if (meshes.Count > 1)
                                {
                                    // Set the DSS to none before drawing other meshes
                                    if (mesh != meshes[0])
                                    {
                                        graphics.GraphicsDevice.DepthStencilState = DepthStencilState.None;
                                    }
                                }

                                // Draw opaque
                                if (!mesh.IsTransparent)
                                    mesh.Draw(camera);

                                numOfMeshesDrawn++;
                            }

                            //From the original solution, set the DSS back to the default, mons
                            graphics.GraphicsDevice.DepthStencilState = currentStencilState;
                        }
                        //If the group only contains one mesh, then it must be a target mesh

                        else
                        {
                            if (!meshes[0].IsTransparent) meshes[0].Draw(camera);
                        }
                    }

                    foreach (MeshInstanceCollection meshCollection in MeshInstanceCollection.MeshInstanceCollections)
                    {
                        //Crowd instanced meshes must use a special function to draw
                        if (meshCollection is CrowdInstancedMesh)
                        {
                            (meshCollection as CrowdInstancedMesh).Draw(camera);
                        }
                        else
                        {
                            meshCollection.Draw(camera);
                        }
                    }

                    graphics.GraphicsDevice.DepthStencilState = DepthStencilStateTest;

                    // Render transparent meshes
                    foreach (Mesh mesh in Mesh.Meshes)
                    {
                        if (mesh.IsTransparent) mesh.Draw(camera);
                    }

                    DrawSimulationIsland(graphics, camera, space);
                }
            }

            // Sets viewport to normal
            graphics.GraphicsDevice.Viewport = fullScreenViewport;
            foreach (Texture2D texture in finalRenders)
            {
                RenderTexture(texture);
            }
        }

        private static Dictionary<SimulationIsland, BoundingBox> islandBoundingBoxes = new Dictionary<SimulationIsland, BoundingBox>();

        private static readonly List<VertexPositionColor> boundingBoxLines = new List<VertexPositionColor>();

        private static void DrawSimulationIsland(GraphicsDeviceManager graphics, Camera cam, Space space)
        {
            boundingBoxLines.Clear();

            LineDrawer.World = cam.world;
            LineDrawer.View = cam.view;
            LineDrawer.Projection = cam.project;

            if (space.Entities.Count > 0)
            {
                foreach (BEPUphysics.Entities.Entity entity in space.Entities)
                {
                    SimulationIsland island = entity.ActivityInformation.SimulationIsland;

                    if (island != null)
                    {
                        BoundingBox box;
                        if (islandBoundingBoxes.TryGetValue(island, out box))
                        {
                            box = BoundingBox.CreateMerged(entity.CollisionInformation.BoundingBox, box);
                            islandBoundingBoxes[island] = box;
                        }
                        else
                        {
                            islandBoundingBoxes.Add(island, entity.CollisionInformation.BoundingBox);
                        }
                    }
                }

                // Add bounding box lines
                foreach (KeyValuePair<SimulationIsland, BoundingBox> pair in islandBoundingBoxes)
                {
                    Color color = pair.Key.IsActive ? Color.DarkGoldenrod : Color.DarkGray;
                    Vector3[] corners = pair.Value.GetCorners();

                    boundingBoxLines.Add(new VertexPositionColor(corners[0], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[1], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[0], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[3], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[0], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[4], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[1], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[2], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[1], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[5], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[2], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[3], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[2], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[6], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[3], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[7], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[4], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[5], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[4], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[7], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[5], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[6], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[6], color));
                    boundingBoxLines.Add(new VertexPositionColor(corners[7], color));
                }

                // Draw all the lines, if any exist (accessing the 0th index of an empty array throws).
                if (islandBoundingBoxes.Count > 0)
                {
                    foreach (var pass in LineDrawer.CurrentTechnique.Passes)
                    {
                        pass.Apply();
                        graphics.GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, boundingBoxLines.ToArray(), 0, islandBoundingBoxes.Count * 12);
                    }
                }

                // Re-initialize the bounding box's collection
                islandBoundingBoxes.Clear();
                boundingBoxLines.Clear();
            }
        }

        public static void DrawShadowedScene(GraphicsDeviceManager graphics, GameTime gameTime)
        {
            DrawFinalScene(graphics, Color.Black, gameTime);
        }
        public static void DrawAdvancedShadowScene(GraphicsDeviceManager graphics, GameTime gameTime)
        {
            GetFromTarget(depthEffect, "Depth Map", Camera.Cameras[0], graphics.GraphicsDevice, depthMap, gameTime);
            DrawFinalScene(graphics, Color.Black, gameTime);

            batch.Begin();
            batch.End();
        }

        public static Texture2D GetFromTarget(Effect effect, string effectName, Camera camera, GraphicsDevice device, RenderTarget2D renderTarget, GameTime gameTime)
        {
            device.SetRenderTarget(renderTarget);
            device.Clear(ClearOptions.Target, Color.Black, 1.0f, 0);
            device.DepthStencilState = DepthStencilState.Default;
            // Light.Draw in the meshes' depth pass clears the flag the final scene still needs
            bool lightsChanged = Light.HasChanged;

            // Hides the camera if it is hidden
            if (!camera.IsHidden())
            {
                device.Viewport = camera.GetViewport();
                // Updates the camera accordingly to watch animations for models
                camera.Update(device, gameTime);
                foreach (GeometricPrimitive geoPrim in GeometricPrimitive.GeometricPrimitives)
                {
                }

                foreach (Mesh mesh in Mesh.Meshes)
                {
                    // Draws model
                    mesh.Draw(camera, effect, effectName);
                }
                foreach (Skybox skyBox in Skybox.skyBoxes)
                {
                }
            }

            device.SetRenderTarget(null);
            device.Clear(Color.Black);
            Light.HasChanged = lightsChanged;

            return renderTarget;
        }

        /// <summary>
        ///     Draws the inputted texture onto the screen.
        /// </summary>
        /// <param name="texture"></param>
        public static void RenderTexture(Texture2D texture)
        {
            batch.Begin();
            batch.Draw(texture, new Rectangle(0, 0, texture.Width, texture.Height), Color.White);
            batch.End();
        }

        public static Texture2D RenderToTarget(Camera cam, GraphicsDeviceManager graphics, RenderTarget2D renderTarget, Color color)
        {
            numOfTrianglesLastRender = 0;
            // Sets the GraphicsDevice to help speed us up.
            GraphicsDevice device = graphics.GraphicsDevice;

            //Sets the graphics device to the render target

            device.SetRenderTarget(renderTarget);

            // Clear the screen
            device.Clear(color);

            if (Light.HasChanged)
            {

                foreach (Mesh mesh in Mesh.Meshes)
                {
                    if (mesh.Effect != null)
                        Light.DrawBasic(mesh.Effect);
                }
            }

            reset3DGraphics(graphics);

            // Hides the camera if it is hidden
            if (!cam.IsHidden())
            {
                graphics.GraphicsDevice.Viewport = cam.GetViewport();
                // Updates the camera accordingly to watch animations for models
                cam.Update(graphics.GraphicsDevice, gameTime);

                numOfMeshesDrawn = 0;

                foreach (List<Mesh> meshes in Mesh.RenderGroups)
                {
                    //This check allows us to pass along a copy of the mesh,
                    //As long as the index of the group is not 0
                    if (meshes.Count > 1)
                    {
                        //Go over all meshes and draw all the opaque meshes in each group
                        DepthStencilState groupStencilState = graphics.GraphicsDevice.DepthStencilState;

                        foreach (Mesh mesh in meshes)
                        {
                            if (meshes.Count > 1)
                            {
                                // Set the DSS to none before drawing other meshes
                                if (mesh != meshes[0])
                                {
                                    graphics.GraphicsDevice.DepthStencilState = DepthStencilState.None;
                                }
                            }

                            // Draw opaque
                            if (!mesh.IsTransparent)
                                mesh.Draw(cam);

                            numOfMeshesDrawn++;
                        }

                        //From the original solution, set the DSS back to the default, mons
                        graphics.GraphicsDevice.DepthStencilState = groupStencilState;
                    }
                    //If the group only contains one mesh, then it must be a target mesh

                    else
                    {
                        if (!meshes[0].IsTransparent) meshes[0].Draw(cam);
                    }
                }

                foreach(MeshInstanceCollection meshCollection in MeshInstanceCollection.MeshInstanceCollections)
                {
                    meshCollection.Draw(cam);
                }

                graphics.GraphicsDevice.DepthStencilState = DepthStencilStateTest;

                // Render transparent meshes
                foreach (Mesh mesh in Mesh.Meshes)
                {
                    if (mesh.IsTransparent) mesh.Draw(cam);
                }
            }

            //No longer rendering in mem
            graphics.GraphicsDevice.SetRenderTarget(null);

            // Sets viewport to normal
            graphics.GraphicsDevice.Viewport = fullScreenViewport;

            return renderTarget;
        }

        /// <summary>
        ///     Resets the graphics stuff in order to render 3D shit
        /// </summary>
        /// <param name="graphics"></param>
        public static void reset3DGraphics(GraphicsDeviceManager graphics)
        {
            // Sets depth/stencil state
            graphics.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

            // Sets rasterizer state
            graphics.GraphicsDevice.RasterizerState = RasterizerStateCullCounter;

            // Sets depth (z-buffering) sampler
            graphics.GraphicsDevice.SamplerStates[0] = defaultSamplerState;
        }

        public static Vector3 QuaternionToPitchYawRoll(Quaternion q)
        {
            float pitch, yaw, roll;
            QuaternionToYawPitchRoll(q, out yaw, out pitch, out roll);
            return new Vector3(pitch, yaw, roll);
        }

        public static void QuaternionToYawPitchRoll(Quaternion q, out float yaw, out float pitch, out float roll)
        {

            float test = q.X * q.Y + q.Z * q.W;
            if (test > 0.49902344f) // singularity at north pole
            {
                yaw = 2 * (float)Math.Atan2(q.X, q.W);
                pitch = 0;
                roll = (float)Math.PI / 2;
                return;
            }
            if (test < -0.49902344f) // singularity at south pole
            {
                yaw = -2 * (float)Math.Atan2(q.X, q.W);
                pitch = 0;
                roll = -(float)(Math.PI / 2);
                return;
            }
            float sqx = q.X * q.X;
            float sqy = q.Y * q.Y;
            float sqz = q.Z * q.Z;
            yaw = (float)Math.Atan2(2 * q.Y * q.W - 2 * q.X * q.Z, 1 - 2 * sqy - 2 * sqz);
            pitch = (float)Math.Atan2(2 * q.X * q.W - 2 * q.Y * q.Z, 1 - 2 * sqx - 2 * sqz);
            roll = (float)Math.Asin(2 * test);
        }

        public static float numOfMeshToRender = 100f;
        public static int numOfMeshesDrawn = 0;

        //Render safe variable (stop saving screenshots if the render is too large, for example)
        static bool safeToTakeScreenshot = true;

        static RenderTarget2D screenshotRenderTarget;

        public static int NetworkingBytesSent = 0;
        public static int NetworkingBytesRecieved = 0;

        public static bool LocalRobotAuthority;
        public static bool RemoteRobotAuthority;
        #region Debugging Stuff

        public static DebugTools.TimeRuler TimeRuler;
        public static DebugTools.DebugManager DebugManager;
        public static DebugTools.DebugCommandUI DebugCommandUI;
        public static DebugTools.FpsCounter FpsCounter;
        public static DebugConsole NetworkingDebugger;
        public static DebugTools.PhysicsWatch VariableWatch;
        public static BasicEffect LineDrawer;

        static DepthStencilState currentStencilState;
        #endregion
    }
}
