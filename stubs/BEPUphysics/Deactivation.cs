// Stand-in for BEPUphysics (not served by any registry): simulation islands without a solver;
// every island stays active.
using System.Collections.Generic;

namespace BEPUphysics.DeactivationManagement
{
    public class SimulationIsland
    {
        public bool IsActive = true;
    }

    public class SimulationIslandMember
    {
    }

    public class ActivityInformation
    {
        public SimulationIsland SimulationIsland;
    }

    public class DeactivationManager
    {
        public List<SimulationIsland> SimulationIslands = new List<SimulationIsland>();
    }
}
