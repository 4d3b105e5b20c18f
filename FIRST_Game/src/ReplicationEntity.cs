/*
 * An abstract base class whose single static SuperSound list is shared by every instance and
 * subclass.
 */
using System.Collections.Generic;

namespace FIRST_Game
{
    public abstract class ReplicationEntity
    {
        static List<SuperSound> sounds;
    }
}
