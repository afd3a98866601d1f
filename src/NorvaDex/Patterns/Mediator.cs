using System.Collections.Generic;
using NorvaDex.Interfaces;

namespace NorvaDex.Patterns
{
    /// <summary>
    /// Base of the scene mediators. Registered with Facade.Instance.RegisterMediator, it gets the
    /// notifications listed by ListNotificationInterests until it is removed.
    /// </summary>
    public class Mediator
    {
        /// <summary>
        /// The class name, so each kind of mediator is registered under its own name.
        /// </summary>
        public string MediatorName
        {
            get { return GetType().Name; }
        }

        public virtual void OnRegister()
        {
        }

        public virtual IList<int> ListNotificationInterests()
        {
            return new List<int>();
        }

        public virtual void HandleNotification(INotification notification)
        {
        }
    }
}
