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
    internal class LineLoad {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LineLoad() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("TeldaVel.Resources.Strings.Loads.LineLoad", typeof(LineLoad).Assembly);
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
        
        internal static string DirectionType_Description {
            get {
                return ResourceManager.GetString("DirectionType_Description", resourceCulture);
            }
        }
        
        internal static string DirectionType_Name {
            get {
                return ResourceManager.GetString("DirectionType_Name", resourceCulture);
            }
        }
        
        internal static string DirectionType_NickName {
            get {
                return ResourceManager.GetString("DirectionType_NickName", resourceCulture);
            }
        }
        
        internal static string EccType_Description {
            get {
                return ResourceManager.GetString("EccType_Description", resourceCulture);
            }
        }
        
        internal static string EccType_Name {
            get {
                return ResourceManager.GetString("EccType_Name", resourceCulture);
            }
        }
        
        internal static string EccType_NickName {
            get {
                return ResourceManager.GetString("EccType_NickName", resourceCulture);
            }
        }
        
        internal static string EccY_Description {
            get {
                return ResourceManager.GetString("EccY_Description", resourceCulture);
            }
        }
        
        internal static string EccY_Name {
            get {
                return ResourceManager.GetString("EccY_Name", resourceCulture);
            }
        }
        
        internal static string EccY_NickName {
            get {
                return ResourceManager.GetString("EccY_NickName", resourceCulture);
            }
        }
        
        internal static string EccZ_Description {
            get {
                return ResourceManager.GetString("EccZ_Description", resourceCulture);
            }
        }
        
        internal static string EccZ_Name {
            get {
                return ResourceManager.GetString("EccZ_Name", resourceCulture);
            }
        }
        
        internal static string EccZ_NickName {
            get {
                return ResourceManager.GetString("EccZ_NickName", resourceCulture);
            }
        }
        
        internal static string Edge_Description {
            get {
                return ResourceManager.GetString("Edge_Description", resourceCulture);
            }
        }
        
        internal static string Edge_Name {
            get {
                return ResourceManager.GetString("Edge_Name", resourceCulture);
            }
        }
        
        internal static string Edge_NickName {
            get {
                return ResourceManager.GetString("Edge_NickName", resourceCulture);
            }
        }
        
        internal static string End1_Description {
            get {
                return ResourceManager.GetString("End1_Description", resourceCulture);
            }
        }
        
        internal static string End1_Name {
            get {
                return ResourceManager.GetString("End1_Name", resourceCulture);
            }
        }
        
        internal static string End1_NickName {
            get {
                return ResourceManager.GetString("End1_NickName", resourceCulture);
            }
        }
        
        internal static string End2_Description {
            get {
                return ResourceManager.GetString("End2_Description", resourceCulture);
            }
        }
        
        internal static string End2_Name {
            get {
                return ResourceManager.GetString("End2_Name", resourceCulture);
            }
        }
        
        internal static string End2_NickName {
            get {
                return ResourceManager.GetString("End2_NickName", resourceCulture);
            }
        }
        
        internal static string LineLoadComponent_Desc {
            get {
                return ResourceManager.GetString("LineLoadComponent_Desc", resourceCulture);
            }
        }
        
        internal static string LineLoadComponent_Name {
            get {
                return ResourceManager.GetString("LineLoadComponent_Name", resourceCulture);
            }
        }
        
        internal static string LineLoadDesc {
            get {
                return ResourceManager.GetString("LineLoadDesc", resourceCulture);
            }
        }
        
        internal static string LineLoadName {
            get {
                return ResourceManager.GetString("LineLoadName", resourceCulture);
            }
        }
        
        internal static string LineLoadNick {
            get {
                return ResourceManager.GetString("LineLoadNick", resourceCulture);
            }
        }
        
        internal static string LineSnowLoadComponent_Desc {
            get {
                return ResourceManager.GetString("LineSnowLoadComponent_Desc", resourceCulture);
            }
        }
        
        internal static string LineSnowLoadComponent_Name {
            get {
                return ResourceManager.GetString("LineSnowLoadComponent_Name", resourceCulture);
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
        
        internal static string LocalCoordinateSys_Description {
            get {
                return ResourceManager.GetString("LocalCoordinateSys_Description", resourceCulture);
            }
        }
        
        internal static string LocalCoordinateSys_Name {
            get {
                return ResourceManager.GetString("LocalCoordinateSys_Name", resourceCulture);
            }
        }
        
        internal static string LocalCoordinateSys_NickName {
            get {
                return ResourceManager.GetString("LocalCoordinateSys_NickName", resourceCulture);
            }
        }
        
        internal static string Multiplier_Description {
            get {
                return ResourceManager.GetString("Multiplier_Description", resourceCulture);
            }
        }
        
        internal static string Multiplier_Name {
            get {
                return ResourceManager.GetString("Multiplier_Name", resourceCulture);
            }
        }
        
        internal static string Multiplier_NickName {
            get {
                return ResourceManager.GetString("Multiplier_NickName", resourceCulture);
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
        
        internal static string Pos1_Description {
            get {
                return ResourceManager.GetString("Pos1_Description", resourceCulture);
            }
        }
        
        internal static string Pos1_Name {
            get {
                return ResourceManager.GetString("Pos1_Name", resourceCulture);
            }
        }
        
        internal static string Pos1_NickName {
            get {
                return ResourceManager.GetString("Pos1_NickName", resourceCulture);
            }
        }
        
        internal static string Pos2_Description {
            get {
                return ResourceManager.GetString("Pos2_Description", resourceCulture);
            }
        }
        
        internal static string Pos2_Name {
            get {
                return ResourceManager.GetString("Pos2_Name", resourceCulture);
            }
        }
        
        internal static string Pos2_NickName {
            get {
                return ResourceManager.GetString("Pos2_NickName", resourceCulture);
            }
        }
        
        internal static string StructuralObject_Description {
            get {
                return ResourceManager.GetString("StructuralObject_Description", resourceCulture);
            }
        }
        
        internal static string StructuralObject_Name {
            get {
                return ResourceManager.GetString("StructuralObject_Name", resourceCulture);
            }
        }
        
        internal static string StructuralObject_NickName {
            get {
                return ResourceManager.GetString("StructuralObject_NickName", resourceCulture);
            }
        }
        
        internal static string X1_Description {
            get {
                return ResourceManager.GetString("X1_Description", resourceCulture);
            }
        }
        
        internal static string X1_Name {
            get {
                return ResourceManager.GetString("X1_Name", resourceCulture);
            }
        }
        
        internal static string X1_NickName {
            get {
                return ResourceManager.GetString("X1_NickName", resourceCulture);
            }
        }
        
        internal static string X2_Description {
            get {
                return ResourceManager.GetString("X2_Description", resourceCulture);
            }
        }
        
        internal static string X2_Name {
            get {
                return ResourceManager.GetString("X2_Name", resourceCulture);
            }
        }
        
        internal static string X2_NickName {
            get {
                return ResourceManager.GetString("X2_NickName", resourceCulture);
            }
        }
        
        internal static string Y1_Description {
            get {
                return ResourceManager.GetString("Y1_Description", resourceCulture);
            }
        }
        
        internal static string Y1_Name {
            get {
                return ResourceManager.GetString("Y1_Name", resourceCulture);
            }
        }
        
        internal static string Y1_NickName {
            get {
                return ResourceManager.GetString("Y1_NickName", resourceCulture);
            }
        }
        
        internal static string Y2_Description {
            get {
                return ResourceManager.GetString("Y2_Description", resourceCulture);
            }
        }
        
        internal static string Y2_Name {
            get {
                return ResourceManager.GetString("Y2_Name", resourceCulture);
            }
        }
        
        internal static string Y2_NickName {
            get {
                return ResourceManager.GetString("Y2_NickName", resourceCulture);
            }
        }
        
        internal static string Z1_Description {
            get {
                return ResourceManager.GetString("Z1_Description", resourceCulture);
            }
        }
        
        internal static string Z1_Name {
            get {
                return ResourceManager.GetString("Z1_Name", resourceCulture);
            }
        }
        
        internal static string Z1_NickName {
            get {
                return ResourceManager.GetString("Z1_NickName", resourceCulture);
            }
        }
        
        internal static string Z2_Description {
            get {
                return ResourceManager.GetString("Z2_Description", resourceCulture);
            }
        }
        
        internal static string Z2_Name {
            get {
                return ResourceManager.GetString("Z2_Name", resourceCulture);
            }
        }
        
        internal static string Z2_NickName {
            get {
                return ResourceManager.GetString("Z2_NickName", resourceCulture);
            }
        }
    }
}
