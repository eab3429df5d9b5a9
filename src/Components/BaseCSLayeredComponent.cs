/*
 * Base for Grasshopper components that build model objects carrying a layer. Input 0 is reserved
 * for an optional layer, and later input indices go to the derived class. When solving, it reads
 * the layer, lets the derived class build the object from the remaining inputs, then assigns the
 * given layer or a shared default one.
 */
using Grasshopper.Kernel;
using ConSteel.ModelObjects.General;
using Grasshopper.Kernel.Types;

namespace TeldaVel.Components {
    public abstract class BaseCSLayeredComponent<T> : General.CSObjectCreatorComponent<T> where T : ModelObjectWithLayer {
        public BaseCSLayeredComponent(string name, string nickName, string description, string category, string subCategory) : base(name, nickName, description, category, subCategory) { }

        protected override sealed void RegisterInputParams(GH_InputParamManager pManager) {
            int i = 0;

            pManager.AddParameter(new Parameters.CSLayerParam(), Resources.Strings.General.Layer.Layer_Name, Resources.Strings.General.Layer.Layer_Nick, Resources.Strings.General.Layer.Layer_ParameterDescription, GH_ParamAccess.item);
            pManager[i++].Optional = true; // layer is optional

            RegisterInputParamsDerived(pManager, i);
        }
        
        protected override sealed GH_Goo<T> SolveInstanceDerived(IGH_DataAccess DA) {
            int i = 0;
            ConSteel.ModelObjects.General.Layer layerParam = null;
            // When the layer input is left empty, layerParam stays null, which later selects the
            // default layer.
            DA.GetData(i++, ref layerParam);

            GH_Goo<T> result = SolveInstanceLayeredDerived(DA, i);
            // A null result from the derived class is passed on without assigning any layer.
            if (result == null) return null;

            result.Value.SetLayer(layerParam == null ? General.SingletonElrofenLayer.Instance.DefaultElrofenLayer :  layerParam, true);

            return result;
        }

        /// <summary>
        /// nextIndex is 1, the first slot after the layer input; SolveInstanceLayeredDerived gets
        /// the same index.
        /// </summary>
        protected abstract void RegisterInputParamsDerived(GH_InputParamManager pManager, int nextIndex);

        protected abstract GH_Goo<T> SolveInstanceLayeredDerived(IGH_DataAccess DA, int nextInput);
    }
}
