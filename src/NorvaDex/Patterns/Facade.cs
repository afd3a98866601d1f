using System.Collections.Generic;
using NorvaDex.Interfaces;

namespace NorvaDex.Patterns
{
    /// <summary>
    /// The one notification hub. It lives for the whole run; mediators come and go with scenes.
    /// </summary>
    public class Facade : INotifier
    {
        private static Facade instance;
        private List<Mediator> mediators = new List<Mediator>();

        public static Facade Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Facade();
                }
                return instance;
            }
        }

        /// <summary>
        /// Adds the mediator in place of one of the same name, then calls its OnRegister.
        /// </summary>
        public void RegisterMediator(Mediator mediator)
        {
            RemoveMediator(mediator.MediatorName);
            mediators.Add(mediator);
            mediator.OnRegister();
        }

        public Mediator RemoveMediator(string mediatorName)
        {
            Mediator mediator = GetMediator(mediatorName);
            if (mediator != null)
            {
                mediators.Remove(mediator);
            }
            return mediator;
        }

        public bool HasMediator(string mediatorName)
        {
            return GetMediator(mediatorName) != null;
        }

        private Mediator GetMediator(string mediatorName)
        {
            for (int i = 0; i < mediators.Count; i++)
            {
                if (mediators[i].MediatorName == mediatorName)
                {
                    return mediators[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Delivers at once to each registered mediator that lists the name. A mediator removed by
        /// an earlier handler during the same send gets nothing.
        /// </summary>
        public void SendNotification(int name, object body = null)
        {
            Notification notification = new Notification(name, body);
            Mediator[] current = mediators.ToArray();
            for (int i = 0; i < current.Length; i++)
            {
                if (mediators.Contains(current[i]) && current[i].ListNotificationInterests().Contains(name))
                {
                    current[i].HandleNotification(notification);
                }
            }
        }
    }
}
