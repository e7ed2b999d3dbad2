/*
 * Pairs a thread id with a CanBreak flag; the constructor sets both, and the public setters let
 * either change later.
 */
namespace DbPersistence.ImpPersistence
{
    public class UserDbStatus
    {
        private int _ThreadId;
        public int ThreadId
        {
            get { return _ThreadId; }
            set { _ThreadId = value; }
        }
        private bool _CanBreak;
        public bool CanBreak
        {
            get { return _CanBreak; }
            set { _CanBreak = value; }
        }

        public UserDbStatus(int threadId, bool canBreak)
        {
            this.ThreadId = threadId;
            this.CanBreak = canBreak;
        }
    }
}
