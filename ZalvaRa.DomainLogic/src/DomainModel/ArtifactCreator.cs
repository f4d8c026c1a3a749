namespace ZalvaRa.DomainLogic.DomainModel
{
    using System;
    using System.Data;
    using System.Reflection;

    using ZalvaRa.DomainLogic.CoreObjects;

    /// <summary>
    /// artifact factory
    /// </summary>
    public class ArtifactCreator
    {
        /// <summary>
        /// Artifact factory method
        /// </summary>
        /// <param name="type">типа создаваемого артефакта</param>
        /// <param name="id">its ID</param>
        public static Artifact Create (Type type, int id)
        {
            return Create (type, id, null);
        }

        public static Artifact Create (Type type, int id, IDataReader reader)
        {
            // here we figure out whether such an artifact hexists - return it if yes,
            // or return a new artifact otherwise
            MethodInfo mi = type.GetMethod ("CreateBUri");
            if (mi == null)
            {
                throw (new ArgumentException ("Wrong argument. Type must support createBUri static method."));
            }
            string buri = mi.Invoke (null, new object[] {id}).ToString ();
            Artifact ret = null;
            if (BalanceCore.Instance.ArtifactCache.TryGetCached (buri, out ret))
            {
                // A cached artifact marked invalid is refreshed from the reader when one is given,
                // or else reads its row again through its finder.
                if ((! ret.Valid) &&
                    (reader != null)
                )
                {
                    ret.ReloadProperties (reader);
                }
                else if (! ret.Valid)
                {
                    using (new Connection ())
                    using (IDataReader r = ret.FindDeleg (id))
                        if (r.Read ())
                            ret.ReloadProperties (r);
                }
                ret.Valid = true;
                return ret;
            }
            // Picks the (id) or (id, reader) constructor; every artifact type must declare the one
            // used.
            ret = reader == null ? (Artifact) Activator.CreateInstance (type, new object[] {id}) : (Artifact) Activator.CreateInstance (type, new object[] {id, reader});
            BalanceCore.Instance.ArtifactCache.AddToCache (ret);
            return ret;
        }
    }
}
