/*
 * Keeps an obsolete connection component loadable in old definitions but hidden from the toolbar.
 * It declares inputs for objects to send, live connection, analysis and design switches, a
 * timeout, and a save flag with a file path. It also declares two list outputs for beam and
 * point-support results. SolveInstance only reports an error, so none of the inputs are read and
 * no results are produced.
 */
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using System.Drawing;
using System;
using TeldaVel.Resources.Strings.General;
using TeldaVel.Parameters;

namespace TeldaVel.Components.OldComponents._2._1
{
    [System.Obsolete]
    public class ConnectionComponent_2_1 : CSComponent
    {
        /// <summary>
        /// Parsed from a resource string on every access. This value has to stay fixed so saved
        /// files can match their stored component to this class.
        /// </summary>
        public static Guid ComponentGuidStatic => new Guid(Connection.Component_Guid_2_1);
        public override Guid ComponentGuid => ComponentGuidStatic;

        protected override Bitmap Icon => Properties.Resources.ConsteelConnectionComponent;

        public ConnectionComponent_2_1()
               : base(Connection.Component_Name, Connection.Component_NickName, Connection.Component_Description, "Pangolin", "08 | I/O")
        { }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Every input uses tree access. The switches default to false, the timeout to 300 and the
        /// file path to an empty string, so the component shows a complete set of values even with
        /// nothing wired in.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager parameterManager)
        {
            parameterManager.AddParameter(new CSModelObjectParam(), Connection.Sendables_Name, Connection.Sendables_NickName, Connection.Sendables_Description, GH_ParamAccess.tree);
            parameterManager.AddBooleanParameter(Connection.LiveConnection_Name, Connection.LiveConnection_NickName, Connection.LiveConnection_Description, GH_ParamAccess.tree, false);
            parameterManager.AddBooleanParameter(Connection.Analysis_Name, Connection.Analysis_NickName, Connection.Analysis_Description, GH_ParamAccess.tree, false);
            parameterManager.AddBooleanParameter(Connection.Design_Name, Connection.Design_NickName, Connection.Design_Description, GH_ParamAccess.tree, false);
            parameterManager.AddNumberParameter(Connection.Timeout_Name, Connection.Timeout_NickName, Connection.Timeout_Description, GH_ParamAccess.tree, 300);
            parameterManager.AddBooleanParameter(Connection.Save_Name, Connection.Save_NickName, Connection.Save_Description, GH_ParamAccess.tree, false);
            parameterManager.AddTextParameter(Connection.FilePath_Name, Connection.FilePath_NickName, Connection.FilePath_Description, GH_ParamAccess.tree, "");
        }

        /// <summary>
        /// The two outputs take lists, so a single solve could publish several beams or supports,
        /// but they are never filled.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager parameterManager)
        {
            parameterManager.AddParameter(new CSBeamParam(), Connection.BeamResult_Name, Connection.BeamResult_NickName, Connection.BeamResult_Description, GH_ParamAccess.list);
            parameterManager.AddParameter(new CSSupportPointParam(), Connection.PointSupportResult_Name, Connection.PointSupportResult_NickName, Connection.PointSupportResult_Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            // The message is reached through its full namespace path because this file does not
            // import the obsolete-strings class.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Resources.Strings.Old.OldComponents.ObsoleteComponentMessage);
        }
    }
}
