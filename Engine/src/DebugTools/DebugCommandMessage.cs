/*
 * Kinds of message a debug command can emit; numbering starts at 1, so the default value 0 matches
 * no named kind.
 */
namespace Engine.DebugTools
{
    public enum DebugCommandMessage
    {
        /// <summary>
        /// A regular message produced by the command.
        /// </summary>
        Standard = 1,
        /// <summary>
        /// An error message produced by the command.
        /// </summary>
        Error = 2,
        /// <summary>
        /// A warning message produced by the command.
        /// </summary>
        Warning = 3,
    }
}
