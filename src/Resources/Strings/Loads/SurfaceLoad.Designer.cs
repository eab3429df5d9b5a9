using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace TeldaVel.Resources.Strings.Loads
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal class SurfaceLoad
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal SurfaceLoad()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TeldaVel.Resources.Strings.Loads.SurfaceLoad", typeof(SurfaceLoad).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string DirectionType_Description { get { return ResourceManager.GetString("DirectionType_Description", resourceCulture); } }
        internal static string DirectionType_Name { get { return ResourceManager.GetString("DirectionType_Name", resourceCulture); } }
        internal static string DirectionType_NickName { get { return ResourceManager.GetString("DirectionType_NickName", resourceCulture); } }
        internal static string LinearSurfaceLoadComponent_Desc { get { return ResourceManager.GetString("LinearSurfaceLoadComponent_Desc", resourceCulture); } }
        internal static string LinearSurfaceLoadComponent_Name { get { return ResourceManager.GetString("LinearSurfaceLoadComponent_Name", resourceCulture); } }
        internal static string Load1_Description { get { return ResourceManager.GetString("Load1_Description", resourceCulture); } }
        internal static string Load1_Name { get { return ResourceManager.GetString("Load1_Name", resourceCulture); } }
        internal static string Load1_NickName { get { return ResourceManager.GetString("Load1_NickName", resourceCulture); } }
        internal static string Load2_Description { get { return ResourceManager.GetString("Load2_Description", resourceCulture); } }
        internal static string Load2_Name { get { return ResourceManager.GetString("Load2_Name", resourceCulture); } }
        internal static string Load2_NickName { get { return ResourceManager.GetString("Load2_NickName", resourceCulture); } }
        internal static string Load3_Description { get { return ResourceManager.GetString("Load3_Description", resourceCulture); } }
        internal static string Load3_Name { get { return ResourceManager.GetString("Load3_Name", resourceCulture); } }
        internal static string Load3_NickName { get { return ResourceManager.GetString("Load3_NickName", resourceCulture); } }
        internal static string LoadBearingObject_Description { get { return ResourceManager.GetString("LoadBearingObject_Description", resourceCulture); } }
        internal static string LoadBearingObject_Name { get { return ResourceManager.GetString("LoadBearingObject_Name", resourceCulture); } }
        internal static string LoadBearingObject_NickName { get { return ResourceManager.GetString("LoadBearingObject_NickName", resourceCulture); } }
        internal static string LoadCase_Description { get { return ResourceManager.GetString("LoadCase_Description", resourceCulture); } }
        internal static string LoadCase_Name { get { return ResourceManager.GetString("LoadCase_Name", resourceCulture); } }
        internal static string LoadCase_NickName { get { return ResourceManager.GetString("LoadCase_NickName", resourceCulture); } }
        internal static string LoadDirection_Description { get { return ResourceManager.GetString("LoadDirection_Description", resourceCulture); } }
        internal static string LoadDirection_Name { get { return ResourceManager.GetString("LoadDirection_Name", resourceCulture); } }
        internal static string LoadDirection_NickName { get { return ResourceManager.GetString("LoadDirection_NickName", resourceCulture); } }
        internal static string LocalCoordinateSystem_Description { get { return ResourceManager.GetString("LocalCoordinateSystem_Description", resourceCulture); } }
        internal static string LocalCoordinateSystem_Name { get { return ResourceManager.GetString("LocalCoordinateSystem_Name", resourceCulture); } }
        internal static string LocalCoordinateSystem_NickName { get { return ResourceManager.GetString("LocalCoordinateSystem_NickName", resourceCulture); } }
        internal static string Multiplier_Description { get { return ResourceManager.GetString("Multiplier_Description", resourceCulture); } }
        internal static string Multiplier_Name { get { return ResourceManager.GetString("Multiplier_Name", resourceCulture); } }
        internal static string Multiplier_NickName { get { return ResourceManager.GetString("Multiplier_NickName", resourceCulture); } }
        internal static string Name_Description { get { return ResourceManager.GetString("Name_Description", resourceCulture); } }
        internal static string Name_Name { get { return ResourceManager.GetString("Name_Name", resourceCulture); } }
        internal static string Name_NickName { get { return ResourceManager.GetString("Name_NickName", resourceCulture); } }
        internal static string Point1_Description { get { return ResourceManager.GetString("Point1_Description", resourceCulture); } }
        internal static string Point1_Name { get { return ResourceManager.GetString("Point1_Name", resourceCulture); } }
        internal static string Point1_NickName { get { return ResourceManager.GetString("Point1_NickName", resourceCulture); } }
        internal static string Point2_Description { get { return ResourceManager.GetString("Point2_Description", resourceCulture); } }
        internal static string Point2_Name { get { return ResourceManager.GetString("Point2_Name", resourceCulture); } }
        internal static string Point2_NickName { get { return ResourceManager.GetString("Point2_NickName", resourceCulture); } }
        internal static string Point3_Description { get { return ResourceManager.GetString("Point3_Description", resourceCulture); } }
        internal static string Point3_Name { get { return ResourceManager.GetString("Point3_Name", resourceCulture); } }
        internal static string Point3_NickName { get { return ResourceManager.GetString("Point3_NickName", resourceCulture); } }
        internal static string PolygonParam_Description { get { return ResourceManager.GetString("PolygonParam_Description", resourceCulture); } }
        internal static string PolygonParam_Name { get { return ResourceManager.GetString("PolygonParam_Name", resourceCulture); } }
        internal static string PolygonParam_NickName { get { return ResourceManager.GetString("PolygonParam_NickName", resourceCulture); } }
        internal static string SurfaceLoadComponent_Desc { get { return ResourceManager.GetString("SurfaceLoadComponent_Desc", resourceCulture); } }
        internal static string SurfaceLoadComponent_Name { get { return ResourceManager.GetString("SurfaceLoadComponent_Name", resourceCulture); } }
        internal static string SurfaceLoadDesc { get { return ResourceManager.GetString("SurfaceLoadDesc", resourceCulture); } }
        internal static string SurfaceLoadName { get { return ResourceManager.GetString("SurfaceLoadName", resourceCulture); } }
        internal static string SurfaceLoadNick { get { return ResourceManager.GetString("SurfaceLoadNick", resourceCulture); } }
        internal static string X_Description { get { return ResourceManager.GetString("X_Description", resourceCulture); } }
        internal static string X_Name { get { return ResourceManager.GetString("X_Name", resourceCulture); } }
        internal static string X_NickName { get { return ResourceManager.GetString("X_NickName", resourceCulture); } }
        internal static string Y_Description { get { return ResourceManager.GetString("Y_Description", resourceCulture); } }
        internal static string Y_Name { get { return ResourceManager.GetString("Y_Name", resourceCulture); } }
        internal static string Y_NickName { get { return ResourceManager.GetString("Y_NickName", resourceCulture); } }
        internal static string Z_Description { get { return ResourceManager.GetString("Z_Description", resourceCulture); } }
        internal static string Z_Name { get { return ResourceManager.GetString("Z_Name", resourceCulture); } }
        internal static string Z_NickName { get { return ResourceManager.GetString("Z_NickName", resourceCulture); } }
    }
}
