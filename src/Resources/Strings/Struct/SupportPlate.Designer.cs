namespace TeldaVel.Resources.Strings.Struct {
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipada, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // por meio de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente,
    // ou recompile o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SupportPlate {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SupportPlate() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeldaVel.Resources.Strings.Struct.SupportPlate", typeof(SupportPlate).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso fortemente tipada.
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
        
        internal static string CoordSys_Description {
            get {
                return ResourceManager.GetString("CoordSys_Description", resourceCulture);
            }
        }
        
        internal static string CoordSys_Name {
            get {
                return ResourceManager.GetString("CoordSys_Name", resourceCulture);
            }
        }
        
        internal static string CoordSys_NickName {
            get {
                return ResourceManager.GetString("CoordSys_NickName", resourceCulture);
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
        
        internal static string PlateParam_Description {
            get {
                return ResourceManager.GetString("PlateParam_Description", resourceCulture);
            }
        }
        
        internal static string PlateParam_Name {
            get {
                return ResourceManager.GetString("PlateParam_Name", resourceCulture);
            }
        }
        
        internal static string PlateParam_NickName {
            get {
                return ResourceManager.GetString("PlateParam_NickName", resourceCulture);
            }
        }
        
        internal static string Support_Description {
            get {
                return ResourceManager.GetString("Support_Description", resourceCulture);
            }
        }
        
        internal static string Support_Name {
            get {
                return ResourceManager.GetString("Support_Name", resourceCulture);
            }
        }
        
        internal static string Support_NickName {
            get {
                return ResourceManager.GetString("Support_NickName", resourceCulture);
            }
        }
        
        internal static string SupportPlateComponent_Desc {
            get {
                return ResourceManager.GetString("SupportPlateComponent_Desc", resourceCulture);
            }
        }
        
        internal static string SupportPlateComponent_Name {
            get {
                return ResourceManager.GetString("SupportPlateComponent_Name", resourceCulture);
            }
        }
        
        internal static string SupportPlateDesc {
            get {
                return ResourceManager.GetString("SupportPlateDesc", resourceCulture);
            }
        }
        
        internal static string SupportPlateName {
            get {
                return ResourceManager.GetString("SupportPlateName", resourceCulture);
            }
        }
        
        internal static string SupportPlateNick {
            get {
                return ResourceManager.GetString("SupportPlateNick", resourceCulture);
            }
        }
    }
}
