/*
 * Maps BUri strings to artifacts and refreshes or tears down the shared SearchArtifact
 * collections. Each lookup or addition locks the dictionary, so worker threads and the GUI thread
 * can use it at the same time. The bulk operations either copy or walk the values and then call
 * into artifacts outside that lock. UpdateCachedArtifacts marks every cached artifact invalid,
 * reloads the shared collections that were already loaded, and then asks each artifact to update
 * itself.
 */
using System.Collections.Generic;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;

namespace ZalvaRa.DomainLogic.CoreObjects
{
    internal class Cache
    {
        //Artifact cache
        private Dictionary<string, Artifact> artifacts = new Dictionary<string, Artifact>();

        public void Shutdown()
        {

            ReleaseCollection(SearchArtifact.GetAllEditions.Result);
            ReleaseCollection(SearchArtifact.GetAllFolders.Result);
            ReleaseCollection(SearchArtifact.GetAllGroups.Result);
            ReleaseCollection(SearchArtifact.GetAllIssues.Result);
            ReleaseCollection(SearchArtifact.GetAllPublishers.Result);
            ReleaseCollection(SearchArtifact.GetAllRubrics.Result);
            ReleaseCollection(SearchArtifact.GetAllSubscribers.Result);
            ReleaseCollection(SearchArtifact.GetAllSuperTopics.Result);
            ReleaseCollection(SearchArtifact.GetAllTopics.Result);
            ReleaseCollection(SearchArtifact.GetAllTypes.Result);
            ReleaseCollection(SearchArtifact.GetAllUsers.Result);

            // Every cached artifact gets FinalRelease after the shared collections have been
            // invalidated.
            foreach (Artifact a in artifacts.Values)
                a.FinalRelease();

        }

        private void ReleaseCollection(ArtifactCollection c)
        {
            // Collections that were never loaded are left alone.
            if (c.IsLoaded)
                c.Invalidate();
        }

        public bool IsInCache(string BUri)
        {
            lock (artifacts)
            {
                return artifacts.ContainsKey(BUri);
            }
        }

        public Artifact GetCached(string BUri)
        {
            lock (artifacts)
            {
                // Throws KeyNotFoundException for an unknown BUri; TryGetCached suits lookups
                // where absence is possible.
                return artifacts[BUri];
            }
        }

        public bool TryGetCached(string BUri, out Artifact art)
        {
            lock (artifacts)
            {
                return artifacts.TryGetValue(BUri, out art);
            }
        }

        public void AddToCache(Artifact art)
        {
            lock (artifacts)
            {
                // Keyed by the artifact's BUri; adding a second artifact with the same BUri throws
                // ArgumentException.
                artifacts.Add(art.BUri, art);
            }
        }

        public void UpdateCachedArtifacts()
        {
            // The snapshot is taken under the lock. An item added during the update is not
            // refreshed.
            List<Artifact> cachedArtifacts;
            lock (artifacts)
            {
                cachedArtifacts = new List<Artifact>(artifacts.Values);
            }

            //Invalidate exising artifacts
            foreach (Artifact art in cachedArtifacts)
            {
                // Every artifact is marked stale before any collection reload starts.
                art.Valid = false;
            }

            //Reload common collections
            ReloadIfLoaded(SearchArtifact.GetAllEditions.Result);
            ReloadIfLoaded(SearchArtifact.GetAllFolders.Result);
            ReloadIfLoaded(SearchArtifact.GetAllGroups.Result);
            ReloadIfLoaded(SearchArtifact.GetAllIssues.Result);
            ReloadIfLoaded(SearchArtifact.GetAllPublishers.Result);
            ReloadIfLoaded(SearchArtifact.GetAllRubrics.Result);
            ReloadIfLoaded(SearchArtifact.GetAllSubscribers.Result);
            ReloadIfLoaded(SearchArtifact.GetAllSuperTopics.Result);
            ReloadIfLoaded(SearchArtifact.GetAllTopics.Result);
            ReloadIfLoaded(SearchArtifact.GetAllTypes.Result);
            ReloadIfLoaded(SearchArtifact.GetAllUsers.Result);

            //Update all indivudual instances
            foreach (Artifact art in cachedArtifacts)
            {
                // Individual updates come last, after the shared collections have been reloaded.
                art.Update();
            }
        }

        private void ReloadIfLoaded(ArtifactCollection c)
        {
            // Only collections already loaded are refreshed, and they reload synchronously, so
            // they are loaded again when this returns; unloaded ones stay unloaded.
            if (c.IsLoaded)
            {
                c.Invalidate();
                c.StartLoadingSync();
            }
        }
    }
}
