namespace WeltaVik.BLL
{
    /// <summary>
    /// Base class for business logic classes.
    /// </summary>
    public abstract class BaseBLL
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseBLL"/> class.
        /// </summary>
        protected BaseBLL()
        {
        }
    }
}
