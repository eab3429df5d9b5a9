namespace TeldaVel.Resources.Strings.Struct {
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipada, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // por meio de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente,
    // ou recompile o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SupportPoint {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SupportPoint() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeldaVel.Resources.Strings.Struct.SupportPoint", typeof(SupportPoint).Assembly);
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
        
        internal static string CSPoint_Description {
            get {
                return ResourceManager.GetString("CSPoint_Description", resourceCulture);
            }
        }
        
        internal static string CSPoint_Name {
            get {
                return ResourceManager.GetString("CSPoint_Name", resourceCulture);
            }
        }
        
        internal static string CSPoint_NickName {
            get {
                return ResourceManager.GetString("CSPoint_NickName", resourceCulture);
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
        
        internal static string SupportPointComponent_Desc {
            get {
                return ResourceManager.GetString("SupportPointComponent_Desc", resourceCulture);
            }
        }
        
        internal static string SupportPointComponent_Name {
            get {
                return ResourceManager.GetString("SupportPointComponent_Name", resourceCulture);
            }
        }
        
        internal static string SupportPointDesc {
            get {
                return ResourceManager.GetString("SupportPointDesc", resourceCulture);
            }
        }
        
        internal static string SupportPointName {
            get {
                return ResourceManager.GetString("SupportPointName", resourceCulture);
            }
        }
        
        internal static string SupportPointNick {
            get {
                return ResourceManager.GetString("SupportPointNick", resourceCulture);
            }
        }
    }
}
