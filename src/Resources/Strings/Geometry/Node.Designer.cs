using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace TeldaVel.Resources.Strings.Geometry
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    internal class Node
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Node()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TeldaVel.Resources.Strings.Geometry.Node", typeof(Node).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string LayerParam_Desc { get { return ResourceManager.GetString("LayerParam_Desc", resourceCulture); } }
        internal static string LayerParam_Name { get { return ResourceManager.GetString("LayerParam_Name", resourceCulture); } }
        internal static string LayerParam_NickName { get { return ResourceManager.GetString("LayerParam_NickName", resourceCulture); } }
        internal static string X_Description { get { return ResourceManager.GetString("X_Description", resourceCulture); } }
        internal static string X_Name { get { return ResourceManager.GetString("X_Name", resourceCulture); } }
        internal static string X_Nick { get { return ResourceManager.GetString("X_Nick", resourceCulture); } }
        internal static string Y_Description { get { return ResourceManager.GetString("Y_Description", resourceCulture); } }
        internal static string Y_Name { get { return ResourceManager.GetString("Y_Name", resourceCulture); } }
        internal static string Y_Nick { get { return ResourceManager.GetString("Y_Nick", resourceCulture); } }
        internal static string Z_Description { get { return ResourceManager.GetString("Z_Description", resourceCulture); } }
        internal static string Z_Name { get { return ResourceManager.GetString("Z_Name", resourceCulture); } }
        internal static string Z_Nick { get { return ResourceManager.GetString("Z_Nick", resourceCulture); } }
    }
}
