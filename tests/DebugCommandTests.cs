/*
 * The debug command host as the game sets it up: registered commands run with their arguments,
 * unknown and unregistered ones echo an error, a pushed executioner takes the lines until popped,
 * and the console draws what was echoed.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.DebugTools;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    public class DebugCommandTests
    {
        /// <summary>
        /// Serves as both echo listener and pushed executioner, recording each echo with its
        /// message type and each line it is handed.
        /// </summary>
        class Recorder : IDebugEchoListner, IDebugCommandExecutioner
        {
            public List<KeyValuePair<DebugCommandMessage, string>> Echoes = new List<KeyValuePair<DebugCommandMessage, string>>();
            public List<string> Lines = new List<string>();

            public void Echo(DebugCommandMessage messageType, string text)
            {
                Echoes.Add(new KeyValuePair<DebugCommandMessage, string>(messageType, text));
            }

            public void ExecuteCommand(string command)
            {
                Lines.Add(command);
            }
        }

        [Fact]
        public void RegisteredCommandRunsWithItsArgumentsAndEchoesBack()
        {
            TestGame.Run(() =>
            {
                // The host is the engine's shared console, so each test unregisters what it
                // registered in finally.
                IDebugCommandHost host = Engine.Engine.DebugCommandUI;
                Recorder listner = new Recorder();
                List<string> seen = new List<string>();
                host.RegisterCommand("add", "Adds numbers.", (h, command, arguments) =>
                {
                    seen.Add(command);
                    seen.AddRange(arguments);
                    // The handler echoes through h, the host it is handed.
                    h.Echo(arguments.Sum(int.Parse).ToString());
                });
                host.RegisterEchoListner(listner);
                try
                {
                    // The double space yields no empty argument, so the handler gets "add" with
                    // "2" and "3". Its echo of 2 + 3 = 5 reaches the listener as Standard and is
                    // the only echo, so the typed line itself is not echoed to listeners.
                    host.ExecuteCommand("add  2 3");

                    Assert.Equal(new[] { "add", "2", "3" }, seen);
                    Assert.Equal(new[] { new KeyValuePair<DebugCommandMessage, string>(DebugCommandMessage.Standard, "5") }, listner.Echoes);
                }
                finally
                {
                    host.UnregisterEchoListner(listner);
                    host.UnregisterCommand("add");
                }
            });
        }

        [Fact]
        public void UnknownAndUnregisteredCommandsEchoAnErrorInsteadOfRunning()
        {
            TestGame.Run(() =>
            {
                IDebugCommandHost host = Engine.Engine.DebugCommandUI;
                Recorder listner = new Recorder();
                int runs = 0;
                host.RegisterEchoListner(listner);
                host.RegisterCommand("ping", "Counts runs.", (h, command, arguments) => runs++);
                try
                {
                    // Neither line runs anything: the unknown name and the unregistered "ping"
                    // each give one Error echo naming the command, and runs stays 0.
                    host.ExecuteCommand("nosuchcommand 1");
                    host.UnregisterCommand("ping");
                    host.ExecuteCommand("ping");

                    Assert.Equal(0, runs);
                    Assert.Equal(2, listner.Echoes.Count);
                    Assert.All(listner.Echoes, e => Assert.Equal(DebugCommandMessage.Error, e.Key));
                    Assert.Contains("nosuchcommand", listner.Echoes[0].Value);
                    Assert.Contains("ping", listner.Echoes[1].Value);
                }
                finally
                {
                    host.UnregisterCommand("ping");
                    host.UnregisterEchoListner(listner);
                }
            });
        }

        [Fact]
        public void PushedExecutionerTakesTheLinesUntilPopped()
        {
            TestGame.Run(() =>
            {
                IDebugCommandHost host = Engine.Engine.DebugCommandUI;
                Recorder executioner = new Recorder();
                int runs = 0;
                host.RegisterCommand("ping", "Counts runs.", (h, command, arguments) => runs++);
                host.PushExecutioner(executioner);
                // Tracks whether the executioner is still pushed, so finally pops it only if the
                // test has not already done so, and never pops twice.
                bool pushed = true;
                try
                {
                    // While pushed, the executioner gets the raw line with its double space kept,
                    // and the registered ping does not run.
                    host.ExecuteCommand("ping  a");
                    Assert.Equal(new[] { "ping  a" }, executioner.Lines);
                    Assert.Equal(0, runs);

                    host.PopExecutioner();
                    pushed = false;
                    // After the pop, lines go back to the registered commands: ping runs once and
                    // the executioner gets nothing more.
                    host.ExecuteCommand("ping");
                    Assert.Single(executioner.Lines);
                    Assert.Equal(1, runs);
                }
                finally
                {
                    if (pushed)
                        host.PopExecutioner();
                    host.UnregisterCommand("ping");
                }
            });
        }

        [Fact]
        public void ConsoleDrawsTheEchoedLinesInTheirColour()
        {
            TestGame.Run(() =>
            {
                DebugCommandUI ui = Engine.Engine.DebugCommandUI;
                Recorder listner = new Recorder();
                ui.RegisterEchoListner(listner);
                try
                {
                    ui.EchoWarning("WARNING WARNING");
                    // EchoWarning reaches listeners as a Warning echo.
                    Assert.Equal(DebugCommandMessage.Warning, listner.Echoes.Single().Key);

                    // The screen is cleared to black first, so a bright yellow pixel (red and
                    // green over 200, blue under 80) comes from the console drawing the warning in
                    // its colour.
                    TestGame.Device.Clear(Color.Black);
                    ui.Draw(new GameTime());

                    Assert.Contains(TestGame.BackBuffer(), c => c.R > 200 && c.G > 200 && c.B < 80);
                }
                finally
                {
                    ui.UnregisterEchoListner(listner);
                }
            });
        }
    }
}
