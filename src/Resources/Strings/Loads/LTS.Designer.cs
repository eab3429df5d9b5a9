namespace TeldaVel.Resources.Strings.Loads {
    /// <summary>
    ///   A fordítóprogram által létrehozott ostálytípusú erősen típusos erőforrás-osztály.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class LTS {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LTS() {
        }
        
        /// <summary>
        ///   Visszaadja az ehhez az osztályhoz tartozó gyorsítótárazott ResourceManager példányt.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeldaVel.Resources.Strings.Loads.LTS", typeof(LTS).Assembly);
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

        internal static string BeamDefType_Description {
            get {
                return ResourceManager.GetString("BeamDefType_Description", resourceCulture);
            }
        }

        internal static string BeamDefType_Name {
            get {
                return ResourceManager.GetString("BeamDefType_Name", resourceCulture);
            }
        }

        internal static string BeamDefType_NickName {
            get {
                return ResourceManager.GetString("BeamDefType_NickName", resourceCulture);
            }
        }

        internal static string Beams_Description {
            get {
                return ResourceManager.GetString("Beams_Description", resourceCulture);
            }
        }

        internal static string Beams_Name {
            get {
                return ResourceManager.GetString("Beams_Name", resourceCulture);
            }
        }

        internal static string Beams_NickName {
            get {
                return ResourceManager.GetString("Beams_NickName", resourceCulture);
            }
        }

        internal static string DistributionMethod_Description {
            get {
                return ResourceManager.GetString("DistributionMethod_Description", resourceCulture);
            }
        }

        internal static string DistributionMethod_Name {
            get {
                return ResourceManager.GetString("DistributionMethod_Name", resourceCulture);
            }
        }

        internal static string DistributionMethod_NickName {
            get {
                return ResourceManager.GetString("DistributionMethod_NickName", resourceCulture);
            }
        }

        internal static string LoadEccZ_Description {
            get {
                return ResourceManager.GetString("LoadEccZ_Description", resourceCulture);
            }
        }

        internal static string LoadEccZ_Name {
            get {
                return ResourceManager.GetString("LoadEccZ_Name", resourceCulture);
            }
        }

        internal static string LoadEccZ_NickName {
            get {
                return ResourceManager.GetString("LoadEccZ_NickName", resourceCulture);
            }
        }

        internal static string LoadTransferSurfaceComponent_Desc {
            get {
                return ResourceManager.GetString("LoadTransferSurfaceComponent_Desc", resourceCulture);
            }
        }

        internal static string LoadTransferSurfaceComponent_Name {
            get {
                return ResourceManager.GetString("LoadTransferSurfaceComponent_Name", resourceCulture);
            }
        }

        internal static string LoadTransferSurfaceDesc {
            get {
                return ResourceManager.GetString("LoadTransferSurfaceDesc", resourceCulture);
            }
        }

        internal static string LoadTransferSurfaceName {
            get {
                return ResourceManager.GetString("LoadTransferSurfaceName", resourceCulture);
            }
        }

        internal static string LoadTransferSurfaceNick {
            get {
                return ResourceManager.GetString("LoadTransferSurfaceNick", resourceCulture);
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

        internal static string PolygonParam_Description {
            get {
                return ResourceManager.GetString("PolygonParam_Description", resourceCulture);
            }
        }

        internal static string PolygonParam_Name {
            get {
                return ResourceManager.GetString("PolygonParam_Name", resourceCulture);
            }
        }

        internal static string PolygonParam_NickName {
            get {
                return ResourceManager.GetString("PolygonParam_NickName", resourceCulture);
            }
        }
    }
}
