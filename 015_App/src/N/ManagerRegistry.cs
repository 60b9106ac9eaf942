namespace N
{
    using Quasato.Connection;

    /// <summary>
    /// The connection and operator managers the engine's services use, registered at start.
    /// </summary>
    public class ManagerRegistry
    {
        private static IConnectionManager connectionManager;

        private static IOperatorManager operatorManager;

        public static void SetConnectionManager(IConnectionManager iManager)
        {
            connectionManager = iManager;
        }

        public static void SetOperatorManager(IOperatorManager iManager)
        {
            operatorManager = iManager;
        }

        public static IConnectionManager ConnectionManager
        {
            get { return connectionManager; }
        }

        public static IOperatorManager OperatorManager
        {
            get { return operatorManager; }
        }
    }
}
