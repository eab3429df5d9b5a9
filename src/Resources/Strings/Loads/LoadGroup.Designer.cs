namespace TeldaVel.Resources.Strings.Loads {
    /// <summary>
    ///   A fordítóprogram által létrehozott ostálytípusú erősen típusos erőforrás-osztály.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class LoadGroup {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LoadGroup() {
        }
        
        /// <summary>
        ///   Visszaadja az ehhez az osztályhoz tartozó gyorsítótárazott ResourceManager példányt.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeldaVel.Resources.Strings.Loads.LoadGroup", typeof(LoadGroup).Assembly);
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

        internal static string CombinableCases_Description {
            get {
                return ResourceManager.GetString("CombinableCases_Description", resourceCulture);
            }
        }

        internal static string CombinableCases_Name {
            get {
                return ResourceManager.GetString("CombinableCases_Name", resourceCulture);
            }
        }

        internal static string CombinableCases_NickName {
            get {
                return ResourceManager.GetString("CombinableCases_NickName", resourceCulture);
            }
        }

        internal static string CombinationFactor_Description {
            get {
                return ResourceManager.GetString("CombinationFactor_Description", resourceCulture);
            }
        }

        internal static string CombinationFactor_Name {
            get {
                return ResourceManager.GetString("CombinationFactor_Name", resourceCulture);
            }
        }

        internal static string CombinationFactor_NickName {
            get {
                return ResourceManager.GetString("CombinationFactor_NickName", resourceCulture);
            }
        }

        internal static string CSLGCraneComponent_Desc {
            get {
                return ResourceManager.GetString("CSLGCraneComponent_Desc", resourceCulture);
            }
        }

        internal static string CSLGCraneComponent_Name {
            get {
                return ResourceManager.GetString("CSLGCraneComponent_Name", resourceCulture);
            }
        }

        internal static string CSLGCraneComponent_Nick {
            get {
                return ResourceManager.GetString("CSLGCraneComponent_Nick", resourceCulture);
            }
        }

        internal static string CSLGMeteorologicalComponent_Desc {
            get {
                return ResourceManager.GetString("CSLGMeteorologicalComponent_Desc", resourceCulture);
            }
        }

        internal static string CSLGMeteorologicalComponent_Name {
            get {
                return ResourceManager.GetString("CSLGMeteorologicalComponent_Name", resourceCulture);
            }
        }

        internal static string CSLGMeteorologicalComponent_Nick {
            get {
                return ResourceManager.GetString("CSLGMeteorologicalComponent_Nick", resourceCulture);
            }
        }

        internal static string CSLGSnowComponent_Desc {
            get {
                return ResourceManager.GetString("CSLGSnowComponent_Desc", resourceCulture);
            }
        }

        internal static string CSLGSnowComponent_Name {
            get {
                return ResourceManager.GetString("CSLGSnowComponent_Name", resourceCulture);
            }
        }

        internal static string CSLGSnowComponent_Nick {
            get {
                return ResourceManager.GetString("CSLGSnowComponent_Nick", resourceCulture);
            }
        }

        internal static string CSLGVariableComponent_Desc {
            get {
                return ResourceManager.GetString("CSLGVariableComponent_Desc", resourceCulture);
            }
        }

        internal static string CSLGVariableComponent_Name {
            get {
                return ResourceManager.GetString("CSLGVariableComponent_Name", resourceCulture);
            }
        }

        internal static string CSLGVariableComponent_Nick {
            get {
                return ResourceManager.GetString("CSLGVariableComponent_Nick", resourceCulture);
            }
        }

        internal static string CSLGWindComponent_Desc {
            get {
                return ResourceManager.GetString("CSLGWindComponent_Desc", resourceCulture);
            }
        }

        internal static string CSLGWindComponent_Name {
            get {
                return ResourceManager.GetString("CSLGWindComponent_Name", resourceCulture);
            }
        }

        internal static string CSLGWindComponent_Nick {
            get {
                return ResourceManager.GetString("CSLGWindComponent_Nick", resourceCulture);
            }
        }
        
        internal static string Fire_Expansion_Description {
            get {
                return ResourceManager.GetString("Fire_Expansion_Description", resourceCulture);
            }
        }

        internal static string Fire_Expansion_Name {
            get {
                return ResourceManager.GetString("Fire_Expansion_Name", resourceCulture);
            }
        }

        internal static string Fire_Expansion_NickName {
            get {
                return ResourceManager.GetString("Fire_Expansion_NickName", resourceCulture);
            }
        }

        internal static string FireCombinationFacQ1_Description {
            get {
                return ResourceManager.GetString("FireCombinationFacQ1_Description", resourceCulture);
            }
        }

        internal static string FireCombinationFacQ1_Name {
            get {
                return ResourceManager.GetString("FireCombinationFacQ1_Name", resourceCulture);
            }
        }

        internal static string FireCombinationFacQ1_NickName {
            get {
                return ResourceManager.GetString("FireCombinationFacQ1_NickName", resourceCulture);
            }
        }

        internal static string FrequentLoadFactor_Description {
            get {
                return ResourceManager.GetString("FrequentLoadFactor_Description", resourceCulture);
            }
        }

        internal static string FrequentLoadFactor_Name {
            get {
                return ResourceManager.GetString("FrequentLoadFactor_Name", resourceCulture);
            }
        }

        internal static string FrequentLoadFactor_NickName {
            get {
                return ResourceManager.GetString("FrequentLoadFactor_NickName", resourceCulture);
            }
        }

        internal static string LG_Description {
            get {
                return ResourceManager.GetString("LG_Description", resourceCulture);
            }
        }

        internal static string LG_Name {
            get {
                return ResourceManager.GetString("LG_Name", resourceCulture);
            }
        }

        internal static string LG_NickName {
            get {
                return ResourceManager.GetString("LG_NickName", resourceCulture);
            }
        }

        internal static string LGAccidentalComponent_Desc {
            get {
                return ResourceManager.GetString("LGAccidentalComponent_Desc", resourceCulture);
            }
        }

        internal static string LGAccidentalComponent_Name {
            get {
                return ResourceManager.GetString("LGAccidentalComponent_Name", resourceCulture);
            }
        }

        internal static string LGAccidentalComponent_Nick {
            get {
                return ResourceManager.GetString("LGAccidentalComponent_Nick", resourceCulture);
            }
        }

        internal static string LGAccidentalSnowComponent_Desc {
            get {
                return ResourceManager.GetString("LGAccidentalSnowComponent_Desc", resourceCulture);
            }
        }

        internal static string LGAccidentalSnowComponent_Name {
            get {
                return ResourceManager.GetString("LGAccidentalSnowComponent_Name", resourceCulture);
            }
        }

        internal static string LGAccidentalSnowComponent_Nick {
            get {
                return ResourceManager.GetString("LGAccidentalSnowComponent_Nick", resourceCulture);
            }
        }

        internal static string LGFireComponent_Desc {
            get {
                return ResourceManager.GetString("LGFireComponent_Desc", resourceCulture);
            }
        }

        internal static string LGFireComponent_Name {
            get {
                return ResourceManager.GetString("LGFireComponent_Name", resourceCulture);
            }
        }

        internal static string LGFireComponent_Nick {
            get {
                return ResourceManager.GetString("LGFireComponent_Nick", resourceCulture);
            }
        }

        internal static string LGPermanentComponent_Desc {
            get {
                return ResourceManager.GetString("LGPermanentComponent_Desc", resourceCulture);
            }
        }

        internal static string LGPermanentComponent_Name {
            get {
                return ResourceManager.GetString("LGPermanentComponent_Name", resourceCulture);
            }
        }

        internal static string LGPermanentComponent_Nick {
            get {
                return ResourceManager.GetString("LGPermanentComponent_Nick", resourceCulture);
            }
        }

        internal static string LoadGroupDesc {
            get {
                return ResourceManager.GetString("LoadGroupDesc", resourceCulture);
            }
        }

        internal static string LoadGroupName {
            get {
                return ResourceManager.GetString("LoadGroupName", resourceCulture);
            }
        }

        internal static string LoadGroupNick {
            get {
                return ResourceManager.GetString("LoadGroupNick", resourceCulture);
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

        internal static string QuasiPermanentFactor_Description {
            get {
                return ResourceManager.GetString("QuasiPermanentFactor_Description", resourceCulture);
            }
        }

        internal static string QuasiPermanentFactor_Name {
            get {
                return ResourceManager.GetString("QuasiPermanentFactor_Name", resourceCulture);
            }
        }

        internal static string QuasiPermanentFactor_NickName {
            get {
                return ResourceManager.GetString("QuasiPermanentFactor_NickName", resourceCulture);
            }
        }

        internal static string SafetyFactor_Description {
            get {
                return ResourceManager.GetString("SafetyFactor_Description", resourceCulture);
            }
        }

        internal static string SafetyFactor_Name {
            get {
                return ResourceManager.GetString("SafetyFactor_Name", resourceCulture);
            }
        }

        internal static string SafetyFactor_NickName {
            get {
                return ResourceManager.GetString("SafetyFactor_NickName", resourceCulture);
            }
        }
    }
}
