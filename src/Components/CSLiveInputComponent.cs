/*
 * Reads objects of chosen types from a running ConSteel instance into a model and outputs it.
 * SolveInstance takes a list of choices from ConSteelObjectTypes and a read flag. It turns the
 * choices into ConSteelClassLib ObjectType values through ObjectTypeMap, or uses a fixed full list
 * when ALL is chosen, and passes them to ConnectionHandler.GetObjsByType. Errors from the returned
 * error log, ObjError warnings, a timeout and an InvalidDataException are turned into runtime
 * messages. Output is written only when the call does not throw.
 */
using Grasshopper.Kernel;
using ConSteel.Connection;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.General;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TeldaVel.Components.General;
using ConSteel.ModelObjects.General;
using System.IO;
using ConSteel.ModelObjects;
using ConSteel.Serialization.CSDBDeserialization;
using ConSteelClassLib.Serialization.Errors;

namespace TeldaVel.Components
{
    public class CSLiveInputComponent : CSInputComponent
    {
        /// <summary>
        /// Values offered in the type input. SolveInstance looks each value up in ObjectTypeMap
        /// before use, so a member added here also needs a map entry, or selecting it without ALL
        /// is reported as unrecognized.
        /// </summary>
        public enum ConSteelObjectTypes
        {
            ALL = 0, // replaces OBJL_ALL
            Line = 1,
            Arc = 2,
            Polygon = 3,
            Beam = 4,
            Plate = 5,
            Section = 6,
            Release = 7,
            Steel = 8,
            CoatedSteel = 9,
            SupportModel = 10,
            SupportPoint = 11,
            SupportEdge = 12,
            SupportPlate = 13,
            Link = 14,
            RigidBody = 15,
            Diaphragm = 16,
            StructuralGroup = 17,
            LoadGroup = 18,
            LoadCase = 19,
            LoadCombination = 20,
            NodeLoad = 21,
            LineLoad = 22,
            LoadTransferSurface =23,
            Layer = 24,
            MassDirection = 25,
            MassGroup = 26,
            MassCase = 27,
            MassCombination = 28,
            SurfaceLoad = 29,
        }

        /// <summary>
        /// Converts user-facing choices into library ObjectType values. It has no entry for Layer,
        /// so choosing Layer without ALL stops the solve with the unrecognized-type error.
        /// </summary>
        public static Dictionary<ConSteelObjectTypes, ConSteelClassLib.Serialization.Desc.ObjectType> ObjectTypeMap =
            new Dictionary<ConSteelObjectTypes, ConSteelClassLib.Serialization.Desc.ObjectType>()
            {
                { ConSteelObjectTypes.ALL, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_ALL},
                { ConSteelObjectTypes.Beam, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_BEAM},
                { ConSteelObjectTypes.Section, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SECTION},
                { ConSteelObjectTypes.Release, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_RELEASE},
                { ConSteelObjectTypes.Steel, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_STEEL},
                { ConSteelObjectTypes.CoatedSteel, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_COATED_STEEL},
                { ConSteelObjectTypes.SupportModel, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SUPPORT_MODEL},
                { ConSteelObjectTypes.SupportPoint, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SUPPORT_POINT},
                { ConSteelObjectTypes.SupportEdge, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SUPPORT_EDGE},
                { ConSteelObjectTypes.SupportPlate, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SUPPORT_PLATE},
                { ConSteelObjectTypes.Link, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LINK},
                { ConSteelObjectTypes.Plate, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_PLATE},
                { ConSteelObjectTypes.RigidBody, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_RIGID_BODY},
                { ConSteelObjectTypes.Diaphragm, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_DIAPHRAGM},
                { ConSteelObjectTypes.StructuralGroup, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_STRUCTURAL_GROUP},
                { ConSteelObjectTypes.LoadGroup, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LOAD_GROUP},
                { ConSteelObjectTypes.LoadCase, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LOAD_CASE},
                { ConSteelObjectTypes.LoadCombination, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LOAD_COMBINATION},
                { ConSteelObjectTypes.NodeLoad, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_NODE_LOAD},
                { ConSteelObjectTypes.LineLoad, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LINE_LOAD},
                { ConSteelObjectTypes.LoadTransferSurface, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LTS},
                { ConSteelObjectTypes.Line, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LINE},
                { ConSteelObjectTypes.Arc, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_ARC},
                { ConSteelObjectTypes.Polygon, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_POLYGON},
                { ConSteelObjectTypes.MassDirection, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_MASS_DIRECTION},
                { ConSteelObjectTypes.MassGroup, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_MASS_GROUP},
                { ConSteelObjectTypes.MassCase, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_MASS_CASE},
                { ConSteelObjectTypes.MassCombination, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_MASS_COMBINATION},
                { ConSteelObjectTypes.SurfaceLoad, ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SURFACE_LOAD},
            };

        public CSLiveInputComponent() :
                base(Resources.Strings.General.InputComponent.CSInputComponent_Name,
                     Resources.Strings.General.InputComponent.CSInputComponent_NickName,
                     Resources.Strings.General.InputComponent.CSInputComponent_Description, "Pangolin", "08 | I/O") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = 0;

            // The enum input takes a list and defaults to ALL, so an unwired input requests every
            // type in the full list.
            AddEnumParam<ConSteelObjectTypes>(pManager, index,
                Resources.Strings.General.InputComponent.ObjectTypes_Name,
                Resources.Strings.General.InputComponent.ObjectTypes_NickName,
                Resources.Strings.General.InputComponent.ObjectTypes_Description,
                GH_ParamAccess.list, ConSteelObjectTypes.ALL);

            // The read flag is registered at index 1 with no default value; SolveInstance returns
            // early unless it yields true.
            pManager.AddBooleanParameter(Resources.Strings.General.InputComponent.ReadParameter_Name,
                Resources.Strings.General.InputComponent.ReadParameter_NickName,
                Resources.Strings.General.InputComponent.ReadParameter_Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int index = 0;

            List<ConSteelClassLib.Serialization.Desc.ObjectType> objectTypes;
            // Stops without a message when the list cannot be read or is empty, leaving the output
            // unset.
            if (!GetEnumParamList<ConSteelObjectTypes>(index, out List<ConSteelObjectTypes> textTypes, DA, "Object Types")
                || textTypes.Count == 0) return;

            bool read = true;
            // The pre-increment moves index from 0 to 1 for the read flag; a false flag, or no
            // flag, ends the solve before ConSteel is contacted.
            if (!DA.GetData(++index, ref read) || !read) return;

            ConSteelModel model;
            // ALL takes precedence: if it appears anywhere in the list, the other choices are
            // ignored and the fixed list below is requested instead.
            if (textTypes.Contains(ConSteelObjectTypes.ALL))
                objectTypes = new List<ConSteelClassLib.Serialization.Desc.ObjectType>()
                { (ConSteelClassLib.Serialization.Desc.ObjectType)3,
                  (ConSteelClassLib.Serialization.Desc.ObjectType)7,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LINE,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_ARC,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_POLYGON,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_STEEL,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SECTION,
                  (ConSteelClassLib.Serialization.Desc.ObjectType)26,
                  (ConSteelClassLib.Serialization.Desc.ObjectType)25,
                  (ConSteelClassLib.Serialization.Desc.ObjectType)27,
                  (ConSteelClassLib.Serialization.Desc.ObjectType)28,
                  (ConSteelClassLib.Serialization.Desc.ObjectType)29,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_RELEASE,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_BEAM,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_PLATE,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SUPPORT_MODEL,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SUPPORT_POINT,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SUPPORT_EDGE,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SUPPORT_PLATE,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LINK,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_RIGID_BODY,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_DIAPHRAGM,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_STRUCTURAL_GROUP,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LOAD_GROUP,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LOAD_CASE,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LOAD_COMBINATION,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_NODE_LOAD,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LINE_LOAD,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_LTS,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_SURFACE_LOAD,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_MASS_DIRECTION,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_MASS_GROUP,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_MASS_CASE,
                  ConSteelClassLib.Serialization.Desc.ObjectType.OBJL_MASS_COMBINATION,
                  (ConSteelClassLib.Serialization.Desc.ObjectType)53,
                  (ConSteelClassLib.Serialization.Desc.ObjectType)4,
                  (ConSteelClassLib.Serialization.Desc.ObjectType)5,
                  (ConSteelClassLib.Serialization.Desc.ObjectType)37};
            else
            {
                // Built in input order with duplicates dropped, e.g. the choices Beam, Plate, Beam
                // give OBJL_BEAM, OBJL_PLATE.
                objectTypes = new List<ConSteelClassLib.Serialization.Desc.ObjectType>();
                foreach (var type in textTypes)
                {
                    // IsDefined rejects integers cast to the enum that have no named member;
                    // TryGetValue rejects named members that have no map entry.
                    if (Enum.IsDefined(typeof(ConSteelObjectTypes), type)
                        && ObjectTypeMap.TryGetValue(type, out var conType))
                    {
                        if (!objectTypes.Contains(conType)) objectTypes.Add(conType);
                    }
                    else
                    {
                        // The first unrecognized choice aborts the whole solve and discards the
                        // types already collected, so no partial request is sent.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This object type value is not recognized: " + type.ToString());
                        return;
                    }
                }
            }

            try
            {
                // The model is returned together with an error log; logged errors are reported but
                // do not stop the model from being output.
                model = ConnectionHandler.GetObjsByType(out IErrorLog errorLog, objectTypes);
                foreach (IError error in errorLog.Errors)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error.ToString());
                }
                foreach (IError warning in errorLog.Warnings)
                {
                    // Only warnings of type ObjError are surfaced, and they are raised at Error
                    // level; all other warnings are dropped.
                    if (warning is ObjError objErrWarning)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, warning.ToString());
                    }
                }
            }
            catch (TimeoutException)
            {
                // A timeout is reported as a failed connection to ConSteel, and the solve ends
                // with no output.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error, could not connect to ConSteel, make sure there is a concurrently running instance, with the appropriate version!");
                return;
            }
            catch (InvalidDataException e)
            {
                // Starting with a newline puts the first pair on its own line below the exception
                // message.
                string errorMessage = Environment.NewLine;
                // Casts the object stored under the "oldNewObjects" key of the exception's Data to
                // a dictionary; each pair is printed as old ➔ new, e.g. the message followed by a
                // line "A ➔ B".
                Dictionary<IModelObject, IModelObject> oldNewObjects = (Dictionary<IModelObject, IModelObject>)e.Data["oldNewObjects"];
                foreach (KeyValuePair<IModelObject, IModelObject> oldNewObjectPair in oldNewObjects)
                {
                    errorMessage += oldNewObjectPair.Key.ToString() + " ➔ " + oldNewObjectPair.Value.ToString() + Environment.NewLine;
                }
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + errorMessage);
                return;
            }
            // Reached only when GetObjsByType returned normally; the model is wrapped and written
            // to output 0.
            DA.SetData(0, new ConSteelModelType(model));
        }

        protected override System.Drawing.Bitmap Icon
        { get { return Properties.Resources.ReadFromConsteelComponent; } }

        /// <summary>
        /// Static so the GUID, parsed from a resource string, can be read without an instance;
        /// ComponentGuid returns the same value.
        /// </summary>
        public static Guid ComponentGuidStatic { get { return new Guid(Resources.Strings.General.InputComponent.ComponentGuidStatic); } }
        public override Guid ComponentGuid { get { return ComponentGuidStatic; } }
    }
}
