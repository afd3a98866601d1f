namespace NorvaDex.Interfaces
{
    /// <summary>
    /// Anything that can send a notification to the registered mediators.
    /// </summary>
    public interface INotifier
    {
        void SendNotification(int name, object body = null);
    }
}
