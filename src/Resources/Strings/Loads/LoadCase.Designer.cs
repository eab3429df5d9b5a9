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
    internal class LoadCase {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LoadCase() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("TeldaVel.Resources.Strings.Loads.LoadCase", typeof(LoadCase).Assembly);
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
        
        internal static string Calculate_Description {
            get {
                return ResourceManager.GetString("Calculate_Description", resourceCulture);
            }
        }
        
        internal static string Calculate_Name {
            get {
                return ResourceManager.GetString("Calculate_Name", resourceCulture);
            }
        }
        
        internal static string Calculate_NickName {
            get {
                return ResourceManager.GetString("Calculate_NickName", resourceCulture);
            }
        }
        
        internal static string CanBeFavourable_Description {
            get {
                return ResourceManager.GetString("CanBeFavourable_Description", resourceCulture);
            }
        }
        
        internal static string CanBeFavourable_Name {
            get {
                return ResourceManager.GetString("CanBeFavourable_Name", resourceCulture);
            }
        }
        
        internal static string CanBeFavourable_NickName {
            get {
                return ResourceManager.GetString("CanBeFavourable_NickName", resourceCulture);
            }
        }
        
        internal static string LoadCaseComponent_Desc {
            get {
                return ResourceManager.GetString("LoadCaseComponent_Desc", resourceCulture);
            }
        }
        
        internal static string LoadCaseComponent_Name {
            get {
                return ResourceManager.GetString("LoadCaseComponent_Name", resourceCulture);
            }
        }
        
        internal static string LoadCaseDesc {
            get {
                return ResourceManager.GetString("LoadCaseDesc", resourceCulture);
            }
        }
        
        internal static string LoadCaseName {
            get {
                return ResourceManager.GetString("LoadCaseName", resourceCulture);
            }
        }
        
        internal static string LoadCaseNick {
            get {
                return ResourceManager.GetString("LoadCaseNick", resourceCulture);
            }
        }
        
        internal static string LoadGroup_Description {
            get {
                return ResourceManager.GetString("LoadGroup_Description", resourceCulture);
            }
        }
        
        internal static string LoadGroup_Name {
            get {
                return ResourceManager.GetString("LoadGroup_Name", resourceCulture);
            }
        }
        
        internal static string LoadGroup_NickName {
            get {
                return ResourceManager.GetString("LoadGroup_NickName", resourceCulture);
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
        
        internal static string NotMainInAccidentalComb_Description {
            get {
                return ResourceManager.GetString("NotMainInAccidentalComb_Description", resourceCulture);
            }
        }
        
        internal static string NotMainInAccidentalComb_Name {
            get {
                return ResourceManager.GetString("NotMainInAccidentalComb_Name", resourceCulture);
            }
        }
        
        internal static string NotMainInAccidentalComb_NickName {
            get {
                return ResourceManager.GetString("NotMainInAccidentalComb_NickName", resourceCulture);
            }
        }
        
        internal static string NotMainInTransientComb_Description {
            get {
                return ResourceManager.GetString("NotMainInTransientComb_Description", resourceCulture);
            }
        }
        
        internal static string NotMainInTransientComb_Name {
            get {
                return ResourceManager.GetString("NotMainInTransientComb_Name", resourceCulture);
            }
        }
        
        internal static string NotMainInTransientComb_NickName {
            get {
                return ResourceManager.GetString("NotMainInTransientComb_NickName", resourceCulture);
            }
        }
        
        internal static string ResultSettings_Description {
            get {
                return ResourceManager.GetString("ResultSettings_Description", resourceCulture);
            }
        }
        
        internal static string ResultSettings_Name {
            get {
                return ResourceManager.GetString("ResultSettings_Name", resourceCulture);
            }
        }
        
        internal static string ResultSettings_NickName {
            get {
                return ResourceManager.GetString("ResultSettings_NickName", resourceCulture);
            }
        }
    }
}
