namespace TeldaVel.Resources.Strings.Loads {
    /// <summary>
    ///   A fordítóprogram által létrehozott ostálytípusú erősen típusos erőforrás-osztály.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class NodeLoad {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal NodeLoad() {
        }
        
        /// <summary>
        ///   Visszaadja az ehhez az osztályhoz tartozó gyorsítótárazott ResourceManager példányt.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeldaVel.Resources.Strings.Loads.NodeLoad", typeof(NodeLoad).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Minden erőforrás-keresési erőforrása felülbírálja az aktuális szál CurrentUICulture
        ///   tulajdonságát.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CSNodeLoadComponent_Desc {
            get {
                return ResourceManager.GetString("CSNodeLoadComponent_Desc", resourceCulture);
            }
        }
        
        internal static string CSNodeLoadComponent_Name {
            get {
                return ResourceManager.GetString("CSNodeLoadComponent_Name", resourceCulture);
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

        internal static string LocalCoordinateSystem_Description {
            get {
                return ResourceManager.GetString("LocalCoordinateSystem_Description", resourceCulture);
            }
        }

        internal static string LocalCoordinateSystem_Name {
            get {
                return ResourceManager.GetString("LocalCoordinateSystem_Name", resourceCulture);
            }
        }

        internal static string LocalCoordinateSystem_NickName {
            get {
                return ResourceManager.GetString("LocalCoordinateSystem_NickName", resourceCulture);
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

        internal static string Mx_Description {
            get {
                return ResourceManager.GetString("Mx_Description", resourceCulture);
            }
        }

        internal static string Mx_Name {
            get {
                return ResourceManager.GetString("Mx_Name", resourceCulture);
            }
        }

        internal static string Mx_NickName {
            get {
                return ResourceManager.GetString("Mx_NickName", resourceCulture);
            }
        }

        internal static string My_Description {
            get {
                return ResourceManager.GetString("My_Description", resourceCulture);
            }
        }

        internal static string My_Name {
            get {
                return ResourceManager.GetString("My_Name", resourceCulture);
            }
        }

        internal static string My_NickName {
            get {
                return ResourceManager.GetString("My_NickName", resourceCulture);
            }
        }

        internal static string Mz_Description {
            get {
                return ResourceManager.GetString("Mz_Description", resourceCulture);
            }
        }

        internal static string Mz_Name {
            get {
                return ResourceManager.GetString("Mz_Name", resourceCulture);
            }
        }

        internal static string Mz_NickName {
            get {
                return ResourceManager.GetString("Mz_NickName", resourceCulture);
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

        internal static string NodeLoadDesc {
            get {
                return ResourceManager.GetString("NodeLoadDesc", resourceCulture);
            }
        }

        internal static string NodeLoadFromVectorComponent_Desc {
            get {
                return ResourceManager.GetString("NodeLoadFromVectorComponent_Desc", resourceCulture);
            }
        }

        internal static string NodeLoadFromVectorComponent_Name {
            get {
                return ResourceManager.GetString("NodeLoadFromVectorComponent_Name", resourceCulture);
            }
        }

        internal static string NodeLoadName {
            get {
                return ResourceManager.GetString("NodeLoadName", resourceCulture);
            }
        }

        internal static string NodeLoadNick {
            get {
                return ResourceManager.GetString("NodeLoadNick", resourceCulture);
            }
        }

        internal static string Point_Description {
            get {
                return ResourceManager.GetString("Point_Description", resourceCulture);
            }
        }

        internal static string Point_Name {
            get {
                return ResourceManager.GetString("Point_Name", resourceCulture);
            }
        }

        internal static string Point_NickName {
            get {
                return ResourceManager.GetString("Point_NickName", resourceCulture);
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

        internal static string X_Description {
            get {
                return ResourceManager.GetString("X_Description", resourceCulture);
            }
        }

        internal static string X_Name {
            get {
                return ResourceManager.GetString("X_Name", resourceCulture);
            }
        }

        internal static string X_NickName {
            get {
                return ResourceManager.GetString("X_NickName", resourceCulture);
            }
        }

        internal static string Y_Description {
            get {
                return ResourceManager.GetString("Y_Description", resourceCulture);
            }
        }

        internal static string Y_Name {
            get {
                return ResourceManager.GetString("Y_Name", resourceCulture);
            }
        }

        internal static string Y_NickName {
            get {
                return ResourceManager.GetString("Y_NickName", resourceCulture);
            }
        }

        internal static string Z_Description {
            get {
                return ResourceManager.GetString("Z_Description", resourceCulture);
            }
        }

        internal static string Z_Name {
            get {
                return ResourceManager.GetString("Z_Name", resourceCulture);
            }
        }

        internal static string Z_NickName {
            get {
                return ResourceManager.GetString("Z_NickName", resourceCulture);
            }
        }
    }
}
