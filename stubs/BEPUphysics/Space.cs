// Stand-in for BEPUphysics (not served by any registry): a plain container, not a physics engine.
// It keeps the entities and static meshes added to it and gives every entity its own simulation
// island, with only the members the engine calls.
using System.Collections.Generic;
using BEPUphysics.Collidables;
using BEPUphysics.DeactivationManagement;
using BEPUphysics.Entities;

namespace BEPUphysics
{
    public class Space
    {
        public List<Entity> Entities = new List<Entity>();
        public List<StaticMesh> StaticMeshes = new List<StaticMesh>();
        public DeactivationManager DeactivationManager = new DeactivationManager();

        public void Add(Entity entity)
        {
            Entities.Add(entity);
            entity.ActivityInformation.SimulationIsland = new SimulationIsland();
            DeactivationManager.SimulationIslands.Add(entity.ActivityInformation.SimulationIsland);
        }

        public void Add(StaticMesh staticMesh)
        {
            StaticMeshes.Add(staticMesh);
        }
    }
}
