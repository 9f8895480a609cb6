namespace TestsetManagement.Core
{
    /// <summary>
    /// Handles a message raised by a static event, which has no sender.
    /// </summary>
    public delegate void GenericStaticMessageEventHandler(GenericMessageEventArgs e);
}
