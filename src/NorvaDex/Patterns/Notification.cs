/*
 * Holds a notification: an int name and an object body, both set once by the constructor and
 * afterwards only read through Name and Body.
 */
using NorvaDex.Interfaces;

namespace NorvaDex.Patterns
{
    public class Notification : INotification
    {
        private int name;
        private object body;

        public Notification(int name, object body)
        {
            this.name = name;
            this.body = body;
        }

        public int Name
        {
            get { return name; }
        }

        public object Body
        {
            get { return body; }
        }
    }
}
