using System.Collections.Generic;
using System.Linq;
using ConSteel.ModelObjects.General;

namespace TeldaVel.Util.ConSteelLibSolver
{
    public static class ConSteelModelReferenceHandler
    {
        /// <summary>
        /// Adds to the model every object that its objects refer to, directly or through others, and that it lacks.
        /// </summary>
        public static void CollectAndAddModelObjectReferences(ConSteelModel model)
        {
            var collected = new HashSet<ModelObject>(model.AsList);
            var toBeChecked = new Queue<ModelObject>(collected);

            while (toBeChecked.Count > 0)
            {
                foreach (var referenced in toBeChecked.Dequeue().Refs.Select(r => r.Get))
                {
                    // Null references are skipped. Add returns false for objects already seen.
                    if (referenced != null && collected.Add(referenced))
                    {
                        model.Add(referenced);
                        // Newly added objects are queued so their own references are followed as
                        // well.
                        toBeChecked.Enqueue(referenced);
                    }
                }
            }
        }
    }
}
