namespace BEPUphysics.Constraints
{
    /// <summary>
    /// Constraint that exposes its relative velocity and total impulse along two axes.
    /// </summary>
    public interface I2DImpulseConstraint
    {
        /// <summary>
        /// Gets the current relative velocity of the constraint.
        /// </summary>
        byte RelativeVelocity { get; }

        /// <summary>
        /// Gets the total impulse applied by the constraint.
        /// </summary>
        byte TotalImpulse { get; }
    }
}
