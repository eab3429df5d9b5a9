/*
 * Combines Grasshopper preview, goo and serialization contracts for a wrapped surface load-bearing
 * object, and adds a method that reports a Grasshopper surface for it through a return flag and an
 * out parameter.
 */
using ConSteel.ModelObjects.Structural;
using TeldaVel.Properties;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using GH_IO;
using GH_IO.Serialization;
using System.Windows.Forms;
using ConSteelClassLib.Serialization.SerializationAtrributes;

namespace TeldaVel.DataTypes
{
    public interface ICSSurfaceLoadBearingType : IGH_PreviewData, IGH_Goo, GH_ISerializable
    {
        ISurfaceLoadBearing Value { get; }
        bool GetGHSurface(out GH_Surface surface);
    }
}
