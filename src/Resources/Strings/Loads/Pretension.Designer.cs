using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace TeldaVel.Resources.Strings.Loads
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal class Pretension
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Pretension()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TeldaVel.Resources.Strings.Loads.Pretension", typeof(Pretension).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Beam_Description { get { return ResourceManager.GetString("Beam_Description", resourceCulture); } }
        internal static string Beam_Name { get { return ResourceManager.GetString("Beam_Name", resourceCulture); } }
        internal static string Beam_NickName { get { return ResourceManager.GetString("Beam_NickName", resourceCulture); } }
        internal static string Force_Description { get { return ResourceManager.GetString("Force_Description", resourceCulture); } }
        internal static string Force_Name { get { return ResourceManager.GetString("Force_Name", resourceCulture); } }
        internal static string Force_NickName { get { return ResourceManager.GetString("Force_NickName", resourceCulture); } }
        internal static string LoadCase_Description { get { return ResourceManager.GetString("LoadCase_Description", resourceCulture); } }
        internal static string LoadCase_Name { get { return ResourceManager.GetString("LoadCase_Name", resourceCulture); } }
        internal static string LoadCase_NickName { get { return ResourceManager.GetString("LoadCase_NickName", resourceCulture); } }
        internal static string Name_Description { get { return ResourceManager.GetString("Name_Description", resourceCulture); } }
        internal static string Name_Name { get { return ResourceManager.GetString("Name_Name", resourceCulture); } }
        internal static string Name_NickName { get { return ResourceManager.GetString("Name_NickName", resourceCulture); } }
        internal static string PretensionComponent_Desc { get { return ResourceManager.GetString("PretensionComponent_Desc", resourceCulture); } }
        internal static string PretensionComponent_Name { get { return ResourceManager.GetString("PretensionComponent_Name", resourceCulture); } }
        internal static string PretensionDesc { get { return ResourceManager.GetString("PretensionDesc", resourceCulture); } }
        internal static string PretensionName { get { return ResourceManager.GetString("PretensionName", resourceCulture); } }
        internal static string PretensionNick { get { return ResourceManager.GetString("PretensionNick", resourceCulture); } }
    }
}
