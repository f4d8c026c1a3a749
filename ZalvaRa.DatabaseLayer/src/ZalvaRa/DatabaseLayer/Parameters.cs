namespace ZalvaRa.DatabaseLayer {
    /// <summary>
    ///   Strongly typed access to the SQL scripts of the DatabaseSupporter, kept as resources of
    ///   this assembly under ZalvaRa.DatabaseLayer.Parameters; the tree holds no such resource.
    /// </summary>
    internal class Parameters {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("ZalvaRa.DatabaseLayer.Parameters", typeof(Parameters).Assembly);
                return resourceMan;
            }
        }

        internal static string DatabaseProcedures {
            get { return ResourceManager.GetString("DatabaseProcedures"); }
        }

        internal static string Tell {
            get { return ResourceManager.GetString("Tell"); }
        }
    }
}
