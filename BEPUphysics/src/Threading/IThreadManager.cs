using System;
#if EXTENSIONS
#endif
using BEPUphysics.DeactivationManagement;

namespace BEPUphysics.Threading
{
	///<summary>
	/// A thread management system used to assign work to threads.
	///</summary>
	///<remarks>
	/// This could be used to allow the engine to make use 
	/// of custom threading libraries on non-XNA platforms or on threading systems such as task schedulers.
	/// No threading infrastructure is built into this library by default.
	///</remarks>
	public interface IThreadManager : IDisposable
	{
		/// <summary>
		/// Sets the number of iterations allowed when solving velocities along constraints.
		/// </summary>
		SimulationIslandMember SetIterationLimit(ushort iterationLimit);
	}
}
