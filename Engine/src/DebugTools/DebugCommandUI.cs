/*
 * The debug command host: keeps the registered commands, runs a command line (or hands it to the
 * executioner pushed last), sends echoed text to every echo listener and, when visible, draws the
 * lines it was echoed with DebugManager's font and white texture. It starts hidden.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Engine.DebugTools
{
    public class DebugCommandUI : DrawableGameComponent, IDebugCommandHost
    {
        const int MaxLineCount = 20;
        const float Margin = 10;

        DebugManager debugManager;

        Dictionary<string, DebugCommandExecute> commands = new Dictionary<string, DebugCommandExecute>();
        List<IDebugEchoListner> listners = new List<IDebugEchoListner>();
        Stack<IDebugCommandExecutioner> executioners = new Stack<IDebugCommandExecutioner>();

        // The echoed lines the host draws, oldest first.
        Queue<KeyValuePair<DebugCommandMessage, string>> lines = new Queue<KeyValuePair<DebugCommandMessage, string>>();

        public DebugCommandUI(Game game)
            : base(game)
        {
            // The host keeps what is echoed through it, as its own first listener.
            listners.Add(this);

            Visible = false;
        }

        protected override void LoadContent()
        {
            debugManager = (DebugManager)Game.Services.GetService(typeof(DebugManager));

            base.LoadContent();
        }

        public void RegisterCommand(string command, string description, DebugCommandExecute callback)
        {
            commands.Add(command, callback);
        }

        public void UnregisterCommand(string command)
        {
            commands.Remove(command);
        }

        /// <summary>
        /// Hands the line to the executioner pushed last, if any; otherwise runs the command named by
        /// its first word with the other words as arguments.
        /// </summary>
        public void ExecuteCommand(string command)
        {
            if (executioners.Count != 0)
            {
                executioners.Peek().ExecuteCommand(command);
                return;
            }

            string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;

            DebugCommandExecute callback;
            if (commands.TryGetValue(words[0], out callback))
                callback(this, words[0], new List<string>(words).GetRange(1, words.Length - 1));
            else
                EchoError("Unknown command: " + words[0]);
        }

        public void Echo(DebugCommandMessage messageType, string text)
        {
            lines.Enqueue(new KeyValuePair<DebugCommandMessage, string>(messageType, text));
            while (lines.Count > MaxLineCount)
                lines.Dequeue();
        }

        public void Echo(string text)
        {
            EchoToListners(DebugCommandMessage.Standard, text);
        }

        public void EchoWarning(string text)
        {
            EchoToListners(DebugCommandMessage.Warning, text);
        }

        public void EchoError(string text)
        {
            EchoToListners(DebugCommandMessage.Error, text);
        }

        void EchoToListners(DebugCommandMessage messageType, string text)
        {
            foreach (IDebugEchoListner listner in listners)
                listner.Echo(messageType, text);
        }

        public void RegisterEchoListner(IDebugEchoListner listner)
        {
            listners.Add(listner);
        }

        public void UnregisterEchoListner(IDebugEchoListner listner)
        {
            listners.Remove(listner);
        }

        public void PushExecutioner(IDebugCommandExecutioner executioner)
        {
            executioners.Push(executioner);
        }

        public void PopExecutioner()
        {
            executioners.Pop();
        }

        public override void Draw(GameTime gameTime)
        {
            float lineSpacing = debugManager.DebugFont.LineSpacing;
            Rectangle box = new Rectangle((int)Margin, (int)Margin, GraphicsDevice.Viewport.Width - 2 * (int)Margin,
                (int)(lineSpacing * lines.Count + 2 * Margin));

            debugManager.SpriteBatch.Begin();
            debugManager.SpriteBatch.Draw(debugManager.WhiteTexture, box, new Color(0, 0, 0, 200));

            Vector2 position = new Vector2(box.X + Margin, box.Y + Margin);
            foreach (KeyValuePair<DebugCommandMessage, string> line in lines)
            {
                Color color = line.Key == DebugCommandMessage.Error ? Color.Red :
                    line.Key == DebugCommandMessage.Warning ? Color.Yellow : Color.White;
                debugManager.SpriteBatch.DrawString(debugManager.DebugFont, line.Value, position, color);
                position.Y += lineSpacing;
            }

            debugManager.SpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
