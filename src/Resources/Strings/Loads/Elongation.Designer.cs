using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace TeldaVel.Resources.Strings.Loads {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Elongation {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Elongation() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("TeldaVel.Resources.Strings.Loads.Elongation", typeof(Elongation).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Beam_Description {
            get {
                return ResourceManager.GetString("Beam_Description", resourceCulture);
            }
        }
        
        internal static string Beam_Name {
            get {
                return ResourceManager.GetString("Beam_Name", resourceCulture);
            }
        }
        
        internal static string Beam_NickName {
            get {
                return ResourceManager.GetString("Beam_NickName", resourceCulture);
            }
        }
        
        internal static string DeltaLength_Description {
            get {
                return ResourceManager.GetString("DeltaLength_Description", resourceCulture);
            }
        }
        
        internal static string DeltaLength_Name {
            get {
                return ResourceManager.GetString("DeltaLength_Name", resourceCulture);
            }
        }
        
        internal static string DeltaLength_NickName {
            get {
                return ResourceManager.GetString("DeltaLength_NickName", resourceCulture);
            }
        }
        
        internal static string ElongationComponent_Desc {
            get {
                return ResourceManager.GetString("ElongationComponent_Desc", resourceCulture);
            }
        }
        
        internal static string ElongationComponent_Name {
            get {
                return ResourceManager.GetString("ElongationComponent_Name", resourceCulture);
            }
        }
        
        internal static string ElongationDesc {
            get {
                return ResourceManager.GetString("ElongationDesc", resourceCulture);
            }
        }
        
        internal static string ElongationName {
            get {
                return ResourceManager.GetString("ElongationName", resourceCulture);
            }
        }
        
        internal static string ElongationNick {
            get {
                return ResourceManager.GetString("ElongationNick", resourceCulture);
            }
        }
        
        internal static string LoadCase_Description {
            get {
                return ResourceManager.GetString("LoadCase_Description", resourceCulture);
            }
        }
        
        internal static string LoadCase_Name {
            get {
                return ResourceManager.GetString("LoadCase_Name", resourceCulture);
            }
        }
        
        internal static string LoadCase_NickName {
            get {
                return ResourceManager.GetString("LoadCase_NickName", resourceCulture);
            }
        }
        
        internal static string Name_Description {
            get {
                return ResourceManager.GetString("Name_Description", resourceCulture);
            }
        }
        
        internal static string Name_Name {
            get {
                return ResourceManager.GetString("Name_Name", resourceCulture);
            }
        }
        
        internal static string Name_NickName {
            get {
                return ResourceManager.GetString("Name_NickName", resourceCulture);
            }
        }
    }
}
