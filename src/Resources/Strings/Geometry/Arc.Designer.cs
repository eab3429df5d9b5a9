using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace TeldaVel.Resources.Strings.Geometry
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal class Arc
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Arc()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TeldaVel.Resources.Strings.Geometry.Arc", typeof(Arc).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Arc_Description { get { return ResourceManager.GetString("Arc_Description", resourceCulture); } }
        internal static string Arc_Name { get { return ResourceManager.GetString("Arc_Name", resourceCulture); } }
        internal static string Arc_Nick { get { return ResourceManager.GetString("Arc_Nick", resourceCulture); } }
        internal static string ArcFromArcComponent_Name { get { return ResourceManager.GetString("ArcFromArcComponent_Name", resourceCulture); } }
        internal static string ArcFromPointsComponent_Description { get { return ResourceManager.GetString("ArcFromPointsComponent_Description", resourceCulture); } }
        internal static string ArcFromPointsComponent_Name { get { return ResourceManager.GetString("ArcFromPointsComponent_Name", resourceCulture); } }
        internal static string ArcFromRhinoComponent_Description { get { return ResourceManager.GetString("ArcFromRhinoComponent_Description", resourceCulture); } }
        internal static string BasePlane_Description { get { return ResourceManager.GetString("BasePlane_Description", resourceCulture); } }
        internal static string BasePlane_Name { get { return ResourceManager.GetString("BasePlane_Name", resourceCulture); } }
        internal static string BasePlane_NickName { get { return ResourceManager.GetString("BasePlane_NickName", resourceCulture); } }
        internal static string Clockwise_Description { get { return ResourceManager.GetString("Clockwise_Description", resourceCulture); } }
        internal static string Clockwise_Name { get { return ResourceManager.GetString("Clockwise_Name", resourceCulture); } }
        internal static string Clockwise_NickName { get { return ResourceManager.GetString("Clockwise_NickName", resourceCulture); } }
        internal static string EndPoint_Description { get { return ResourceManager.GetString("EndPoint_Description", resourceCulture); } }
        internal static string EndPoint_Name { get { return ResourceManager.GetString("EndPoint_Name", resourceCulture); } }
        internal static string EndPoint_NickName { get { return ResourceManager.GetString("EndPoint_NickName", resourceCulture); } }
        internal static string LocalCoordinateSys_Description { get { return ResourceManager.GetString("LocalCoordinateSys_Description", resourceCulture); } }
        internal static string LocalCoordinateSys_Name { get { return ResourceManager.GetString("LocalCoordinateSys_Name", resourceCulture); } }
        internal static string LocalCoordinateSys_NickName { get { return ResourceManager.GetString("LocalCoordinateSys_NickName", resourceCulture); } }
        internal static string OrigoPoint_Description { get { return ResourceManager.GetString("OrigoPoint_Description", resourceCulture); } }
        internal static string OrigoPoint_Name { get { return ResourceManager.GetString("OrigoPoint_Name", resourceCulture); } }
        internal static string OrigoPoint_NickName { get { return ResourceManager.GetString("OrigoPoint_NickName", resourceCulture); } }
        internal static string StartPoint_Description { get { return ResourceManager.GetString("StartPoint_Description", resourceCulture); } }
        internal static string StartPoint_Name { get { return ResourceManager.GetString("StartPoint_Name", resourceCulture); } }
        internal static string StartPoint_NickName { get { return ResourceManager.GetString("StartPoint_NickName", resourceCulture); } }
    }
}
