using System.Collections.Generic;

namespace Dranefen.FlickrServices
{
    public sealed partial class FlickrConnector
    {
        /// <summary>
        /// Service data loaded once and kept for later calls, by entity key (EntityKeys), shared by
        /// all connectors. Releasing a key makes the next call load the data again.
        /// </summary>
        public static class EntityCache
        {
            private static readonly Dictionary<string, object> entities = new Dictionary<string, object>();

            internal static object Get(string key)
            {
                lock (entities)
                {
                    object entity;
                    return entities.TryGetValue(key, out entity) ? entity : null;
                }
            }

            internal static void Store(string key, object entity)
            {
                lock (entities)
                {
                    entities[key] = entity;
                }
            }

            /// <summary>
            /// Drops what is held for the kind and ID, e.g. a user's photo lists after an upload.
            /// </summary>
            public static void Release(EntityTypes type, string id)
            {
                lock (entities)
                {
                    entities.Remove(EntityKeys.GetCacheKey(type, id));
                }
            }
        }
    }
}
