using System;
using System.Threading;
using PriviMex.Droid.AgendaDatabase;

namespace PriviMex.AgendaDatabase
{
    /// <summary>
    /// The one agenda manager of the app: its Authenticate/Disconnect calls are counted, so every
    /// caller must share the same instance.
    /// </summary>
    public class CrossAgenda
    {
        static Lazy<IAgenda> Implementation = new Lazy<IAgenda>(() => new FirebaseAgendaManager(), LazyThreadSafetyMode.ExecutionAndPublication);

        public static IAgenda Current
        {
            get { return Implementation.Value; }
        }
    }
}
