/*
 * A sound the replicated entities keep a list of; nothing calls a member of it yet.
 */
namespace FIRST_Game
{
    public class SuperSound
    {
    }
}
