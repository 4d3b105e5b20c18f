/*
 * Callback shape for a registered command: the host, the command name and its argument list.
 */
using System.Collections.Generic;

namespace Engine.DebugTools
{
    public delegate void DebugCommandExecute(IDebugCommandHost host, string command, IList<string> arguments);
}
