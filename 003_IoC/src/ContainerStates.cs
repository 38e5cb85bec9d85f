namespace IoC
{
    /// <summary>
    /// Define dependencie / implementation creation state
    /// </summary>
    public enum ContainerStates
    {
        /// <summary>
        /// Only state; it is the default for InjectAttribute.
        /// </summary>
        Static,
    }
}
