namespace BEPUphysics.Constraints
{
    /// <summary>
    /// Two-axis impulse constraint that also exposes its error.
    /// </summary>
    public interface I2DImpulseConstraintWithError : I2DImpulseConstraint
    {
        /// <summary>
        /// Gets the current error of the constraint.
        /// </summary>
        byte Error { get; }
    }
}
