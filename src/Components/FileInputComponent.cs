/*
 * Loads objects from the file path given on its single input through the ConSteel connection
 * handler, turns every load error and each ObjError warning into an error message on the
 * component, and hands the loaded objects to the outputs through FillOutputs.
 */
using System;
using System.Runtime.InteropServices;
using Grasshopper.Kernel;

namespace TeldaVel.Components
{
    public class FileInputComponent : CSInputComponent
    {
        public FileInputComponent()
          : base(".elrofen loader", ".elrofen",
              "loads in a .elrofen file",
              "Pangolin", "I/O")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("File path", "F", "Absolute or relative path to .elrofen file.",
                Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string strFilePath = null;

            // With no path connected, the solve ends without filling any output.
            if (!DA.GetData(0, ref strFilePath)) return;

            var loadedObjects = ConSteel.Connection.ConnectionHandler.LoadImportFile(strFilePath, out ConSteel.Serialization.IErrorLog errLog);

            foreach (var err in errLog.Errors)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, err.ToString());
            // Only warnings of the ObjError type are shown, and they are raised to error level;
            // all other warnings are dropped.
            foreach (var warn in errLog.Warnings)
                if (warn is ConSteel.Serialization.CSDBDeSerializer.ObjError)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, warn.ToString());

            // Outputs are filled even when errors were reported, with whatever the loader
            // returned.
            FillOutputs(DA, loadedObjects);
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ReadFromFileComponent;

        public override Guid ComponentGuid => new Guid("949d86af-2d11-4d1a-b030-e8e2301a7db9");
    }
}
