namespace TeldaVel.Resources.Strings.Struct {
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipada, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // por meio de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente,
    // ou recompile o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Edge {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Edge() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeldaVel.Resources.Strings.Struct.Edge", typeof(Edge).Assembly);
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
        
        internal static string EccentricityType_Description {
            get {
                return ResourceManager.GetString("EccentricityType_Description", resourceCulture);
            }
        }
        
        internal static string EccentricityType_Name {
            get {
                return ResourceManager.GetString("EccentricityType_Name", resourceCulture);
            }
        }
        
        internal static string EccentricityType_NickName {
            get {
                return ResourceManager.GetString("EccentricityType_NickName", resourceCulture);
            }
        }
        
        internal static string EccentricityY_Description {
            get {
                return ResourceManager.GetString("EccentricityY_Description", resourceCulture);
            }
        }
        
        internal static string EccentricityY_Name {
            get {
                return ResourceManager.GetString("EccentricityY_Name", resourceCulture);
            }
        }
        
        internal static string EccentricityY_NickName {
            get {
                return ResourceManager.GetString("EccentricityY_NickName", resourceCulture);
            }
        }
        
        internal static string EccentricityZ_Description {
            get {
                return ResourceManager.GetString("EccentricityZ_Description", resourceCulture);
            }
        }
        
        internal static string EccentricityZ_Name {
            get {
                return ResourceManager.GetString("EccentricityZ_Name", resourceCulture);
            }
        }
        
        internal static string EccentricityZ_NickName {
            get {
                return ResourceManager.GetString("EccentricityZ_NickName", resourceCulture);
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
        
        internal static string Edge_Nick {
            get {
                return ResourceManager.GetString("Edge_Nick", resourceCulture);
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
        
        internal static string StructObj_Description {
            get {
                return ResourceManager.GetString("StructObj_Description", resourceCulture);
            }
        }
        
        internal static string StructObj_Name {
            get {
                return ResourceManager.GetString("StructObj_Name", resourceCulture);
            }
        }
        
        internal static string StructObj_NickName {
            get {
                return ResourceManager.GetString("StructObj_NickName", resourceCulture);
            }
        }
        
        internal static string SupportEdge_Description {
            get {
                return ResourceManager.GetString("SupportEdge_Description", resourceCulture);
            }
        }
        
        internal static string SupportEdge_Name {
            get {
                return ResourceManager.GetString("SupportEdge_Name", resourceCulture);
            }
        }
        
        internal static string SupportEdge_NickName {
            get {
                return ResourceManager.GetString("SupportEdge_NickName", resourceCulture);
            }
        }
        
        internal static string SupportEdgeComponent_Desc {
            get {
                return ResourceManager.GetString("SupportEdgeComponent_Desc", resourceCulture);
            }
        }
        
        internal static string SupportEdgeComponent_Name {
            get {
                return ResourceManager.GetString("SupportEdgeComponent_Name", resourceCulture);
            }
        }
        
        internal static string SupportEdgeDesc {
            get {
                return ResourceManager.GetString("SupportEdgeDesc", resourceCulture);
            }
        }
        
        internal static string SupportEdgeName {
            get {
                return ResourceManager.GetString("SupportEdgeName", resourceCulture);
            }
        }
        
        internal static string SupportEdgeNick {
            get {
                return ResourceManager.GetString("SupportEdgeNick", resourceCulture);
            }
        }
        
        internal static string SupportModel_Description {
            get {
                return ResourceManager.GetString("SupportModel_Description", resourceCulture);
            }
        }
        
        internal static string SupportModel_Name {
            get {
                return ResourceManager.GetString("SupportModel_Name", resourceCulture);
            }
        }
        
        internal static string SupportModel_NickName {
            get {
                return ResourceManager.GetString("SupportModel_NickName", resourceCulture);
            }
        }
        
        internal static string UseLocalCoordSys_Description {
            get {
                return ResourceManager.GetString("UseLocalCoordSys_Description", resourceCulture);
            }
        }
        
        internal static string UseLocalCoordSys_Name {
            get {
                return ResourceManager.GetString("UseLocalCoordSys_Name", resourceCulture);
            }
        }
        
        internal static string UseLocalCoordSys_NickName {
            get {
                return ResourceManager.GetString("UseLocalCoordSys_NickName", resourceCulture);
            }
        }
    }
}
