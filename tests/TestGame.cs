/*
 * Starts the game once, as its Main does, on one thread that owns the graphics device, and runs
 * every test's work on that thread.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using FIRST_Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class TestGame
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        public static FIRSTGame Game;
        public static GraphicsDeviceManager Graphics;
        public static GraphicsDevice Device { get { return Graphics.GraphicsDevice; } }

        static Thread thread;

        public static void Run(Action action)
        {
            lock (work)
            {
                if (thread == null)
                {
                    Environment.SetEnvironmentVariable("ALSOFT_DRIVERS", "null");
                    thread = new Thread(() => { foreach (Action queued in work.GetConsumingEnumerable()) queued(); }) { IsBackground = true };
                    thread.Start();
                    work.Add(() =>
                    {
                        Game = new FIRSTGame();
                        Game.RunOneFrame();
                        Graphics = (GraphicsDeviceManager)Game.Services.GetService(typeof(IGraphicsDeviceManager));
                    });
                }
            }
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
                done.Wait();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Draws the engine's scene on black and reads it back.
        /// </summary>
        public static Color[] DrawScene()
        {
            Engine.Engine.DrawFinalScene(Graphics, Color.Black, new GameTime());
            return BackBuffer();
        }

        /// <summary>
        /// Reads the back buffer's pixels after a draw.
        /// </summary>
        public static Color[] BackBuffer()
        {
            Color[] pixels = new Color[Device.PresentationParameters.BackBufferWidth * Device.PresentationParameters.BackBufferHeight];
            Device.GetBackBufferData(pixels);
            return pixels;
        }
    }
}
