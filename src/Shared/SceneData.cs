using System.Collections.Generic;

namespace BeastBreaker.Shared
{
    /// <summary>
    /// The data handed from one scene to the next: a list of objects, looked up by type.
    /// </summary>
    public class SceneData
    {
        private readonly List<object> items;

        public SceneData(params object[] data)
        {
            items = new List<object>();
            if (data != null)
            {
                items.AddRange(data);
            }
        }

        /// <summary>
        /// The first item of type T, or T's default when there is none.
        /// </summary>
        public T GetData<T>()
        {
            foreach (var item in items)
            {
                if (item is T match)
                {
                    return match;
                }
            }

            return default;
        }

        /// <summary>
        /// A new SceneData holding these items followed by the extra ones.
        /// </summary>
        public SceneData With(params object[] extraData)
        {
            var combined = new SceneData(items.ToArray());
            if (extraData != null)
            {
                combined.items.AddRange(extraData);
            }

            return combined;
        }
    }
}
