namespace NorvaDex.Interfaces
{
    /// <summary>
    /// A message sent through the Facade: its id and what it carries (a billing id, for example).
    /// </summary>
    public interface INotification
    {
        int Name { get; }
        object Body { get; }
    }
}
