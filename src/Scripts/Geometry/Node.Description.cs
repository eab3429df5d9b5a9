/*
 * Declares the node component's parameters: three item outputs labelled X, Y and Z, and one input,
 * all labelled from the Geometry Node resource strings.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using ConSteel.API.Enums;

using Resources = TeldaVel.Resources.Strings.Geometry.Node;

namespace TeldaVel.Scripts.Geometry
{ 
    partial class NodeComponent 
    {
        protected override IEnumerable<GH_Param> OutputParameters
        {
            get 
            { 
                yield return new GH_Param(Resources.X_Name, Resources.X_Nick, Resources.X_Description, GH_ParamAccess.item); 
                yield return new GH_Param(Resources.Y_Name, Resources.Y_Nick, Resources.Y_Description, GH_ParamAccess.item);
                yield return new GH_Param(Resources.Z_Name, Resources.Z_Nick, Resources.Z_Description, GH_ParamAccess.item);
            }
        }

        protected override IEnumerable<GH_Param> InputParameters
        {
            get 
            {
                // The lone input gets a fresh Node with NodeType set to NormalNode, created anew
                // each time the sequence is enumerated.
                yield return new GH_Param(Resources.LayerParam_Name, Resources.LayerParam_NickName, Resources.LayerParam_Desc, GH_ParamAccess.item, new Models.Geometry.Node { NodeType = NodeType.NormalNode }); 
            }
        }
    }
}
