using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace TeldaVel.Resources.Strings.Loads
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal class PrescribedDisplacement
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal PrescribedDisplacement()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TeldaVel.Resources.Strings.Loads.PrescribedDisplacement", typeof(PrescribedDisplacement).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string CoordinateSys_Description { get { return ResourceManager.GetString("CoordinateSys_Description", resourceCulture); } }
        internal static string CoordinateSys_Name { get { return ResourceManager.GetString("CoordinateSys_Name", resourceCulture); } }
        internal static string CoordinateSys_NickName { get { return ResourceManager.GetString("CoordinateSys_NickName", resourceCulture); } }
        internal static string LoadCase_Description { get { return ResourceManager.GetString("LoadCase_Description", resourceCulture); } }
        internal static string LoadCase_Name { get { return ResourceManager.GetString("LoadCase_Name", resourceCulture); } }
        internal static string LoadCase_NickName { get { return ResourceManager.GetString("LoadCase_NickName", resourceCulture); } }
        internal static string Name_Description { get { return ResourceManager.GetString("Name_Description", resourceCulture); } }
        internal static string Name_Name { get { return ResourceManager.GetString("Name_Name", resourceCulture); } }
        internal static string Name_NickName { get { return ResourceManager.GetString("Name_NickName", resourceCulture); } }
        internal static string PrescribedDisplacementComponent_Desc { get { return ResourceManager.GetString("PrescribedDisplacementComponent_Desc", resourceCulture); } }
        internal static string PrescribedDisplacementComponent_Name { get { return ResourceManager.GetString("PrescribedDisplacementComponent_Name", resourceCulture); } }
        internal static string PrescribedDisplacementDesc { get { return ResourceManager.GetString("PrescribedDisplacementDesc", resourceCulture); } }
        internal static string PrescribedDisplacementName { get { return ResourceManager.GetString("PrescribedDisplacementName", resourceCulture); } }
        internal static string PrescribedDisplacementNick { get { return ResourceManager.GetString("PrescribedDisplacementNick", resourceCulture); } }
        internal static string StructuralMember_Description { get { return ResourceManager.GetString("StructuralMember_Description", resourceCulture); } }
        internal static string StructuralMember_Name { get { return ResourceManager.GetString("StructuralMember_Name", resourceCulture); } }
        internal static string StructuralMember_NickName { get { return ResourceManager.GetString("StructuralMember_NickName", resourceCulture); } }
        internal static string X_Description { get { return ResourceManager.GetString("X_Description", resourceCulture); } }
        internal static string X_Name { get { return ResourceManager.GetString("X_Name", resourceCulture); } }
        internal static string X_NickName { get { return ResourceManager.GetString("X_NickName", resourceCulture); } }
        internal static string XX_Description { get { return ResourceManager.GetString("XX_Description", resourceCulture); } }
        internal static string XX_Name { get { return ResourceManager.GetString("XX_Name", resourceCulture); } }
        internal static string XX_NickName { get { return ResourceManager.GetString("XX_NickName", resourceCulture); } }
        internal static string Y_Description { get { return ResourceManager.GetString("Y_Description", resourceCulture); } }
        internal static string Y_Name { get { return ResourceManager.GetString("Y_Name", resourceCulture); } }
        internal static string Y_NickName { get { return ResourceManager.GetString("Y_NickName", resourceCulture); } }
        internal static string YY_Description { get { return ResourceManager.GetString("YY_Description", resourceCulture); } }
        internal static string YY_Name { get { return ResourceManager.GetString("YY_Name", resourceCulture); } }
        internal static string YY_NickName { get { return ResourceManager.GetString("YY_NickName", resourceCulture); } }
        internal static string Z_Description { get { return ResourceManager.GetString("Z_Description", resourceCulture); } }
        internal static string Z_Name { get { return ResourceManager.GetString("Z_Name", resourceCulture); } }
        internal static string Z_NickName { get { return ResourceManager.GetString("Z_NickName", resourceCulture); } }
        internal static string ZZ_Description { get { return ResourceManager.GetString("ZZ_Description", resourceCulture); } }
        internal static string ZZ_Name { get { return ResourceManager.GetString("ZZ_Name", resourceCulture); } }
        internal static string ZZ_NickName { get { return ResourceManager.GetString("ZZ_NickName", resourceCulture); } }
    }
}
