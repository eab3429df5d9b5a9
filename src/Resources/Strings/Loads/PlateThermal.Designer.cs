using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace TeldaVel.Resources.Strings.Loads
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal class PlateThermal
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal PlateThermal()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TeldaVel.Resources.Strings.Loads.PlateThermal", typeof(PlateThermal).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string LoadCase_Description { get { return ResourceManager.GetString("LoadCase_Description", resourceCulture); } }
        internal static string LoadCase_Name { get { return ResourceManager.GetString("LoadCase_Name", resourceCulture); } }
        internal static string LoadCase_NickName { get { return ResourceManager.GetString("LoadCase_NickName", resourceCulture); } }
        internal static string Name_Description { get { return ResourceManager.GetString("Name_Description", resourceCulture); } }
        internal static string Name_Name { get { return ResourceManager.GetString("Name_Name", resourceCulture); } }
        internal static string Name_NickName { get { return ResourceManager.GetString("Name_NickName", resourceCulture); } }
        internal static string Plate_Description { get { return ResourceManager.GetString("Plate_Description", resourceCulture); } }
        internal static string Plate_Name { get { return ResourceManager.GetString("Plate_Name", resourceCulture); } }
        internal static string Plate_NickName { get { return ResourceManager.GetString("Plate_NickName", resourceCulture); } }
        internal static string PlateThermalComponent_Description { get { return ResourceManager.GetString("PlateThermalComponent_Description", resourceCulture); } }
        internal static string PlateThermalComponent_Name { get { return ResourceManager.GetString("PlateThermalComponent_Name", resourceCulture); } }
        internal static string PlateThermalDesc { get { return ResourceManager.GetString("PlateThermalDesc", resourceCulture); } }
        internal static string PlateThermalName { get { return ResourceManager.GetString("PlateThermalName", resourceCulture); } }
        internal static string PlateThermalNick { get { return ResourceManager.GetString("PlateThermalNick", resourceCulture); } }
        internal static string T1_Description { get { return ResourceManager.GetString("T1_Description", resourceCulture); } }
        internal static string T1_Name { get { return ResourceManager.GetString("T1_Name", resourceCulture); } }
        internal static string T1_NickName { get { return ResourceManager.GetString("T1_NickName", resourceCulture); } }
        internal static string T2_Description { get { return ResourceManager.GetString("T2_Description", resourceCulture); } }
        internal static string T2_Name { get { return ResourceManager.GetString("T2_Name", resourceCulture); } }
        internal static string T2_NickName { get { return ResourceManager.GetString("T2_NickName", resourceCulture); } }
        internal static string Tref_Description { get { return ResourceManager.GetString("Tref_Description", resourceCulture); } }
        internal static string Tref_Name { get { return ResourceManager.GetString("Tref_Name", resourceCulture); } }
        internal static string Tref_NickName { get { return ResourceManager.GetString("Tref_NickName", resourceCulture); } }
    }
}
