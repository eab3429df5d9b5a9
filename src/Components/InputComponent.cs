/*
 * Abstract base for input components whose single output is a ConSteel model parameter. It also
 * offers a helper that collects every model object linked to a starting set through owner
 * references and cloned-origin back-references.
 */
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.General;
using Grasshopper.Kernel;
using System.Collections.Generic;
using System.Linq;

namespace TeldaVel.Components
{
    public abstract class CSInputComponent : Components.General.CSComponent
    {
        public CSInputComponent(string name, string nickName, string description, string category, string subCategory) : base(name, nickName, description, category, subCategory)
        {
        }

        protected sealed override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Parameters.General.ConSteelModelParam());
        }

        /// <summary>
        /// Recursive traversal: alreadyChecked is shared across the recursive calls, so cycles end
        /// and each object is visited once. The result holds the inputs plus everything reachable
        /// from them; empty input gives an empty set.
        /// </summary>
        public HashSet<IModelObject> GetRefOrOwnedBackRefObjects(IEnumerable<IModelObject> toBeChecked, ISet<IModelObject> alreadyChecked = null)
        {
            alreadyChecked ??= new HashSet<IModelObject>();
            var ret = new HashSet<IModelObject>();

            foreach(var cur in toBeChecked)
            {
                if(alreadyChecked.Contains(cur))
                {
                    continue;
                }

                alreadyChecked.Add(cur);
                ret.Add(cur);

                // Union merges the objects this one refers to as owner with the objects holding a
                // cloned-origin back-reference to it, dropping duplicates.
                var tobechecked = cur.AsModelObject.Refs.Where(r => r.ReferenceType == eReferenceType.RefToOwner).Select(r => r.Get).Union(cur.AsModelObject.GetBackRefHoldersWhere<IModelObject>(eReferenceType.RefToClonedOrigin));

                foreach (var item in GetRefOrOwnedBackRefObjects(tobechecked, alreadyChecked))
                {
                    ret.Add(item);
                }
            }

            return ret;
        }

    }
}
