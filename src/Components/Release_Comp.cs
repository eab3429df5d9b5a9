/*
 * Builds or updates a release from a name and seven stiffness values, one for each translational,
 * rotational and warping direction, and wraps it for output. Inputs are read in the order they are
 * registered, and any missing input ends the solve with null. A negative stiffness is turned into
 * positive infinity before it is stored. Each solve either reuses the next object the component
 * already owns, after checking that the owner GUID matches, or builds a new release once the owned
 * objects run out.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

using TeldaVel.Parameters;

using ConSteel;
using ConSteelModel = ConSteel.ModelObjects;
using ConTr = ConSteel.Constants;
using ConSteelMath = ConSteel.MathObjects;
using TeldaVel.DataTypes;
using TeldaVel.Util;

namespace TeldaVel.Components {
    public class CSReleaseComponent : CSObjectCreatorComponent<ConSteelModel.Structural.Release> {
        public CSReleaseComponent()
          : base("Create Release", "CSRelease", "Creates a release type in ConSteel model", "Pangolin", "Structural") {
        }
        
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ReleaseComponent;

        public override Guid ComponentGuid => new Guid("25005cd1-425b-49ff-b6e3-9c97e0e14de4");

        /// <summary>
        /// All seven stiffness inputs default to -1, so an unwired release becomes fixed in every
        /// direction once negatives are mapped to infinity.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddTextParameter("Name", "N", "Name of the release type", GH_ParamAccess.item, "Custom release");
            pManager.AddNumberParameter("X", "X", "Stiffnes X, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1.0);
            pManager.AddNumberParameter("Y", "Y", "Stiffnes Y, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1.0);
            pManager.AddNumberParameter("Z", "Z", "Stiffnes Z, measured in kN/mm. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1.0);

            pManager.AddNumberParameter("XX", "XX", "Stiffnes XX (around X axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1.0);
            pManager.AddNumberParameter("YY", "YY", "Stiffnes YY (around Y axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1.0);
            pManager.AddNumberParameter("ZZ", "ZZ", "Stiffnes ZZ (around Z axis), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1.0);

            pManager.AddNumberParameter("W", "W", "Stiffnes W (warping), measured in kNm/rad. A negative value means this direction is Fix, a value of 0 means it is Free, and any positive value makes it semi-rigid.", GH_ParamAccess.item, -1.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddParameter(new CSReleaseParam(), "CSRelease", "R", "The created ConSteel release type.", GH_ParamAccess.item);
        }

        protected override GH_Goo<ConSteelModel.Structural.Release> SolveInstanceDerived(IGH_DataAccess DA) {
            // The index goes up once per read, so the reads below must keep the order of
            // RegisterInputParams or values land in the wrong fields.
            int nextInput = 0;

            string _name = null;
            // The chained assignments set every variable to 0, so each one is definitely assigned,
            // as C# requires before passing it by ref to GetData.
            double _fx = default(double), _fy, _fz = _fy = _fx;
            double _fxx = default(double), _fyy, _fzz = _fyy = _fxx;
            double _fw = default(double);

            if (!DA.GetData<string>(nextInput++, ref _name)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _fx)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _fy)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _fz)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _fxx)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _fyy)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _fzz)) {
                return null;
            }
            if (!DA.GetData<double>(nextInput++, ref _fw)) {
                return null;
            }

            // Turns the sign convention into stored values. A negative input such as the default
            // -1 becomes positive infinity (fixed), 0 stays 0 (free), and a positive value such as
            // 5 kN/mm stays as a finite semi-rigid stiffness.
            _fx = _fx < 0 ? double.PositiveInfinity : _fx;
            _fy = _fy < 0 ? double.PositiveInfinity : _fy;
            _fz = _fz < 0 ? double.PositiveInfinity : _fz;
            _fxx = _fxx < 0 ? double.PositiveInfinity : _fxx;
            _fyy = _fyy < 0 ? double.PositiveInfinity : _fyy;
            _fzz = _fzz < 0 ? double.PositiveInfinity : _fzz;
            _fw = _fw < 0 ? double.PositiveInfinity : _fw;


            ConSteelModel.Structural.Release cSObject;

            // modifyIndex and ownedCSObjects come from the base class. While the index is below
            // the owned count, the existing object is updated in place rather than replaced, so
            // the same object is kept across solves.
            if (this.modifyIndex < ownedCSObjects.Count) {
                // A mismatch means the owned list holds an object made for another component
                // instance, and this is treated as an unrecoverable error.
                if (ownedCSObjects[modifyIndex].OwnerGuid != this.InstanceGuid) {
                    throw new Exception("Component instance-object owner object GUID mismatch!");
                }
                // The post-increment moves to the next owned object, so the following solve
                // iteration reuses the next one in order.
                cSObject = (ConSteelModel.Structural.Release)ownedCSObjects[modifyIndex++];
                cSObject.Name = _name;
                cSObject.X = _fx;
                cSObject.Y = _fy;
                cSObject.Z = _fz;
                cSObject.XX = _fxx;
                cSObject.YY = _fyy;
                cSObject.ZZ = _fzz;
                cSObject.W = _fw;
            }
            else {
                cSObject = new ConSteelModel.Structural.Release(
                    _name,
                    _fx,
                    _fy,
                    _fz,
                    _fxx,
                    _fyy,
                    _fzz,
                    _fw);
            }

            return new CSReleaseType(cSObject);
        }
    }
}
