/*
 * Maps model object types and plain value types to Grasshopper parameters and goo wrappers, so a
 * deconstruct step can pick an output parameter for a member's type and wrap its value. Keys are
 * exact Type objects, so a Dictionary lookup with a subclass type misses the base type's entry
 * unless the caller maps it first. ModelObjectParameters has no backing field and is rebuilt on
 * each read, while the two conversion dictionaries and the supported-type list are built once when
 * the class initializes and can be replaced through their public setters. Several keys share one
 * parameter or goo class, such as every load group kind, or both steel material types.
 */
using System;
using System.Collections.Generic;
using ConSteel.ModelObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.General.Portions;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Load.LoadGroupData;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Result;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Structural;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.General;
using TeldaVel.DataTypes.Result;
using TeldaVel.DataTypes.Structure;
using TeldaVel.Parameters;
using TeldaVel.Parameters.General;
using TeldaVel.Parameters.Result;
using TeldaVel.Parameters.Structure;
using TeldaVel.Resources.Strings.General;
using static TeldaVel.Resources.Strings.General.ConsteelModel;
using Grasshopper.Kernel.Types;
using GeometryNode = ConSteel.ModelObjects.Geometry.Node;
using MaterialConcrete = ConSteel.ModelObjects.Material.Concrete;
using MaterialISteel = ConSteel.ModelObjects.Material.ISteel;
using MaterialSteel = ConSteel.ModelObjects.Material.Steel;
using StructuralSupportEdge = ConSteel.ModelObjects.Structural.SupportEdge;
using StructuralSupportPlate = ConSteel.ModelObjects.Structural.SupportPlate;
using StructuralSupportPoint = ConSteel.ModelObjects.Structural.SupportPoint;
using StructuralSupport = ConSteel.ModelObjects.Structural.Support;
using Layer = ConSteel.ModelObjects.General.Layer;
using ModelPortion = ConSteel.ModelObjects.General.Portions.ModelPortion;
using PortionFolder = ConSteel.ModelObjects.General.Portions.PortionFolder;

namespace TeldaVel.Components.Deconstruct;

/// <summary>
/// Holds four lookup tables; a duplicate key in any dictionary initializer throws from
/// Dictionary.Add, at each read of ModelObjectParameters or at type initialization for the others.
/// Each goo converter casts its ModelObject argument to the key's type, so passing an object of
/// another type throws InvalidCastException. ValueTypeObject2IGHGoos unboxes exactly, then widens
/// int and float to double, so boxed int 3 becomes GH_Number 3.0, but a boxed long or decimal has
/// no entry. ModelObjectsSupportedInGH lists SurfaceLoad and LoadGroup as base types where the
/// dictionaries key each concrete subtype, and lists MaterialISteel without MaterialSteel.
/// </summary>
public static class TypeMaps
{
    /// <summary>
    /// Mapping between CS model objects and GH parameters.
    /// Keys are CS model object types, values are GH parameters to use for the outputs
    /// </summary>
    public static IReadOnlyDictionary<Type, IGH_Param> ModelObjectParameters => new Dictionary<Type, IGH_Param>
    {
        {
            typeof(IEdge),
            new CSEdgeParam {
                Name = IEdge_Name,
                NickName = IEdge_NickName,
                Description = IEdge_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Beam),
            new CSBeamParam {
                Name = Beam_Name,
                NickName = Beam_NickName,
                Description = Beam_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(IStructuralObject),
            new CSStructuralObjectParam {
                Name = IStructuralObject_Name,
                NickName = IStructuralObject_NickName,
                Description = IStructuralObject_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(ConSteel.ModelObjects.Structural.Link),
            new CSLinkParam {
                Name = Link_Name,
                NickName = Link_NickName,
                Description = Link_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Plate),
            new CSPlateParam {
                Name = Plate_Name,
                NickName = Plate_NickName,
                Description = Plate_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(ConSteel.ModelObjects.General.Layer),
            new CSLayerParam {
                Name = Layer_Name,
                NickName = Layer_NickName,
                Description = Layer_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(IModelObject),
            new CSModelObjectParam {
                Name = IModelObject_Name,
                NickName = IModelObject_NickName,
                Description = IModelObject_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(GlobalSettingsObject),
            new GlobalModelSettingsParam {
                Name = GlobalSettingsObject_Name,
                NickName = GlobalSettingsObject_NickName,
                Description = GlobalSettingsObject_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(ModelPortion),
            new ModelPortionParam {
                Name = ModelPortion_Name,
                NickName = ModelPortion_NickName,
                Description = ModelPortion_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(PortionFolder),
            new PortionFolderParam {
                Name = PortionFolder_Name,
                NickName = PortionFolder_NickName,
                Description = PortionFolder_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(BeamThermal),
            new BeamThermalParam {
                Name = BeamThermal_Name,
                NickName = BeamThermal_NickName,
                Description = BeamThermal_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Elongation),
            new ElongationParam {
                Name = Elongation_Name,
                NickName = Elongation_NickName,
                Description = Elongation_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(LineLoad),
            new CSLineLoadParam {
                Name = LineLoad_Name,
                NickName = LineLoad_NickName,
                Description = LineLoad_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(NodeLoad),
            new CSNodeLoadParam {
                Name = NodeLoad_Name,
                NickName = NodeLoad_NickName,
                Description = NodeLoad_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(PlateThermal),
            new PlateThermalParam {
                Name = PlateThermalLoad_Name,
                NickName = PlateThermalLoad_NickName,
                Description = PlateThermalLoad_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(PrescribedDisplacement),
            new PrescribedDisplacementParam {
                Name = PrescribedDisplacement_Name,
                NickName = PrescribedDisplacement_NickName,
                Description = PrescribedDisplacement_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Pretension),
            new PretensionParam {
                Name = Pretension_Name,
                NickName = Pretension_NickName,
                Description = Pretension_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(UniformSurfaceLoad),
            new CSSurfaceLoadParam {
                Name = UniformSurfaceLoad_Name,
                NickName = UniformSurfaceLoad_NickName,
                Description = UniformSurfaceLoad_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(LinearSurfaceLoad),
            new CSSurfaceLoadParam {
                Name = LinearSurfaceLoad_Name,
                NickName = LinearSurfaceLoad_NickName,
                Description = LinearSurfaceLoad_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(LoadCase),
            new CSLoadCaseParam {
                Name = LoadCase_Name,
                NickName = LoadCase_NickName,
                Description = LoadCase_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(LoadCombination),
            new CSLoadCombinationParam {
                Name = LoadCombination_Name,
                NickName = LoadCombination_NickName,
                Description = LoadCombination_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Permanent),
            new CSLoadGroupParam {
                Name = LoadGroupData_Permanent_Name,
                NickName = LoadGroupData_Permanent_NickName,
                Description = LoadGroupData_Permanent_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Accidental),
            new CSLoadGroupParam {
                Name = LoadGroupData_Accidental_Name,
                NickName = LoadGroupData_Accidental_NickName,
                Description = LoadGroupData_Accidental_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(AccidentalSnow),
            new CSLoadGroupParam {
                Name = LoadGroupData_AccidentalSnow_Name,
                NickName = LoadGroupData_AccidentalSnow_NickName,
                Description = LoadGroupData_AccidentalSnow_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Crane),
            new CSLoadGroupParam {
                Name = LoadGroupData_Crane_Name,
                NickName = LoadGroupData_Crane_NickName,
                Description = LoadGroupData_Crane_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Meteorological),
            new CSLoadGroupParam {
                Name = LoadGroupData_Meteorological_Name,
                NickName = LoadGroupData_Meteorological_NickName,
                Description = LoadGroupData_Meteorological_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Snow),
            new CSLoadGroupParam {
                Name = LoadGroupData_Snow_Name,
                NickName = LoadGroupData_Snow_NickName,
                Description = LoadGroupData_Snow_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Wind),
            new CSLoadGroupParam {
                Name = LoadGroupData_Wind_Name,
                NickName = LoadGroupData_Wind_NickName,
                Description = LoadGroupData_Wind_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Fire),
            new CSLoadGroupParam {
                Name = LoadGroupData_Fire_Name,
                NickName = LoadGroupData_Fire_NickName,
                Description = LoadGroupData_Fire_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Variable),
            new CSLoadGroupParam {
                Name = LoadGroupData_Variable_Name,
                NickName = LoadGroupData_Variable_NickName,
                Description = LoadGroupData_Variable_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(LoadTransferSurface),
            new CSLoadTransferSurfaceParam {
                Name = LoadTransferSurface_Name,
                NickName = LoadTransferSurface_NickName,
                Description = LoadTransferSurface_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(ISurfaceLoadBearing),
            new CSSurfaceLoadBearingParam {
                Name = ISurfaceLoadBearing_Name,
                NickName = ISurfaceLoadBearing_NickName,
                Description = ISurfaceLoadBearing_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(DisplacementResult),
            new DisplacementParam {
                Name = DisplacementResult_Name,
                NickName = DisplacementResult_NickName,
                Description = DisplacementResult_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(MaterialConcrete),
            new CSConcreteParam {
                Name = Concrete_Name,
                NickName = Concrete_NickName,
                Description = Concrete_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Diaphragm),
            new DiaphragmParam {
                Name = Diaphragm_Name,
                NickName = Diaphragm_NickName,
                Description = Diaphragm_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(SecDraft_EdgeStiffener),
            new EdgeStiffenerParam {
                Name = EdgeStiffener_Name,
                NickName = EdgeStiffener_NickName,
                Description = EdgeStiffener_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(HaunchedMember),
            new HaunchedMemberParam {
                Name = HaunchMember_Name,
                NickName = HaunchMember_NickName,
                Description = HaunchMember_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(SecDraft_IntermediateStiffener),
            new IntermediateStiffenerParam {
                Name = IntermediateStiffener_Name,
                NickName = IntermediateStiffener_NickName,
                Description = IntermediateStiffener_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Release),
            new CSReleaseParam {
                Name = Release_Name,
                NickName = Release_NickName,
                Description = Release_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(RigidBody),
            new RigidBodyParam {
                Name = RigidBody_Name,
                NickName = RigidBody_NickName,
                Description = RigidBody_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(Section),
            new CSSectionParam {
                Name = Section_Name,
                NickName = Section_NickName,
                Description = Section_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(MaterialISteel),
            new CSSteelParam {
                Name = Steel_Name,
                NickName = Steel_NickName,
                Description = Steel_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(MaterialSteel),
            new CSSteelParam {
                Name = Steel_Name,
                NickName = Steel_NickName,
                Description = Steel_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(StructuralGroup),
            new StructuralGroupParam {
                Name = StructuralGroup_Name,
                NickName = StructuralGroup_NickName,
                Description = StructuralGroup_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(StructuralSupportEdge),
            new CSSupportEdgeParam {
                Name = SupportEdge_Name,
                NickName = SupportEdge_NickName,
                Description = SupportEdge_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(StructuralSupportPlate),
            new CSSupportPlateParam {
                Name = SupportPlate_Name,
                NickName = SupportPlate_NickName,
                Description = SupportPlate_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(StructuralSupportPoint),
            new CSSupportPointParam {
                Name = SupportPoint_Name,
                NickName = SupportPoint_NickName,
                Description = SupportPoint_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(StructuralSupport),
            new CSSupportParam {
                Name = Support_Name,
                NickName = Support_NickName,
                Description = Support_Description,
                Access = GH_ParamAccess.item
            }
        },
        {
            typeof(TaperedMember),
            new TaperedMemberParam {
                Name = TaperedMember_Name,
                NickName = TaperedMember_NickName,
                Description = TaperedMember_Description,
                Access = GH_ParamAccess.item
            }
        }
    };

    /// <summary>
    /// Conversion functions from CS model objects to GH goo types, keyed by model object type
    /// </summary>
    public static Dictionary<Type, Func<ModelObject, IGH_Goo>> ModelObject2IGHGoos { get; set; } = new()
    {
        { typeof(Arc), e => new CSArcType((Arc)e) },
        { typeof(IEdge), e => new CSEdgeType((IEdge)e) },
        { typeof(Line), e => new CSLineType((Line)e) },
        { typeof(GeometryNode), e => new CSPointType((GeometryNode)e) },
        { typeof(Polygon), e => new CSPolygonType((Polygon)e) },
        { typeof(Beam), e => new BeamType((Beam)e) },
        { typeof(IStructuralObject), e => new CSStructuralObjectType((IStructuralObject)e) },
        { typeof(ConSteel.ModelObjects.Structural.Link), e => new LinkType((ConSteel.ModelObjects.Structural.Link)e) },
        { typeof(Plate), e => new PlateType((Plate)e) },
        { typeof(ConSteel.ModelObjects.General.Layer), e => new CSLayerType((ConSteel.ModelObjects.General.Layer)e) },
        { typeof(IModelObject), e => new CSModelObjectType((IModelObject)e) },
        { typeof(GlobalSettingsObject), e => new GlobalModelSettingsType((GlobalSettingsObject)e) },
        { typeof(ModelPortion), e => new ModelPortionType((ModelPortion)e) },
        { typeof(PortionFolder), e => new PortionFolderType((PortionFolder)e) },
        { typeof(BeamThermal), e => new BeamThermalType((BeamThermal)e) },
        { typeof(Elongation), e => new ElongationType((Elongation)e) },
        { typeof(LineLoad), e => new LineLoadType((LineLoad)e) },
        { typeof(NodeLoad), e => new NodeLoadType((NodeLoad)e) },
        { typeof(PlateThermal), e => new PlateThermalType((PlateThermal)e) },
        { typeof(PrescribedDisplacement), e => new PrescribedDisplacementType((PrescribedDisplacement)e) },
        { typeof(Pretension), e => new PretensionType((Pretension)e) },
        { typeof(UniformSurfaceLoad), e => new SurfaceLoadType((UniformSurfaceLoad)e) },
        { typeof(LinearSurfaceLoad), e => new SurfaceLoadType((LinearSurfaceLoad)e) },
        { typeof(LoadCase), e => new LoadCaseType((LoadCase)e) },
        { typeof(LoadCombination), e => new LoadCombinationType((LoadCombination)e) },
        { typeof(ConSteel.ModelObjects.Calculation.Analysis.ResultSettings), e => new TeldaVel.DataTypes.Calculation.Analysis.ResultSettingsType((ConSteel.ModelObjects.Calculation.Analysis.ResultSettings)e) },
        { typeof(Permanent), e => new LoadGroupType((Permanent)e) },
        { typeof(Accidental), e => new LoadGroupType((Accidental)e) },
        { typeof(AccidentalSnow), e => new LoadGroupType((AccidentalSnow)e) },
        { typeof(Crane), e => new LoadGroupType((Crane)e) },
        { typeof(Meteorological), e => new LoadGroupType((Meteorological)e) },
        { typeof(Snow), e => new LoadGroupType((Snow)e) },
        { typeof(Wind), e => new LoadGroupType((Wind)e) },
        { typeof(Fire), e => new LoadGroupType((Fire)e) },
        { typeof(Variable), e => new LoadGroupType((Variable)e) },
        { typeof(LoadTransferSurface), e => new LoadTransferSurfaceType((LoadTransferSurface)e) },
        { typeof(ISurfaceLoadBearing), e => new SurfaceLoadBearingType((ISurfaceLoadBearing)e) },
        { typeof(DisplacementResult), e => new DisplacementType((DisplacementResult)e) },
        { typeof(MaterialConcrete), e => new ConcreteType((MaterialConcrete)e) },
        { typeof(Diaphragm), e => new DiaphragmType((Diaphragm)e) },
        { typeof(SecDraft_EdgeStiffener), e => new EdgeStiffenerType((SecDraft_EdgeStiffener)e) },
        { typeof(HaunchedMember), e => new HaunchedMemberType((HaunchedMember)e) },
        { typeof(SecDraft_IntermediateStiffener), e => new IntermediateStiffenerType((SecDraft_IntermediateStiffener)e) },
        { typeof(Release), e => new ReleaseType((Release)e) },
        { typeof(RigidBody), e => new RigidBodyType((RigidBody)e) },
        { typeof(Section), e => new SectionType((Section)e) },
        { typeof(MaterialISteel), e => new SteelType((MaterialISteel)e) },
        { typeof(MaterialSteel), e => new SteelType((MaterialSteel)e) },
        { typeof(StructuralGroup), e => new StructuralGroupType((StructuralGroup)e) },
        { typeof(StructuralSupportEdge), e => new SupportEdgeType((StructuralSupportEdge)e) },
        { typeof(StructuralSupportPlate), e => new SupportPlateType((StructuralSupportPlate)e) },
        { typeof(StructuralSupportPoint), e => new SupportPointType((StructuralSupportPoint)e) },
        { typeof(StructuralSupport), e => new SupportType((StructuralSupport)e) },
        { typeof(TaperedMember), e => new TaperedMemberType((TaperedMember)e) }
    };
    

    /// <summary>
    /// Conversion functions for simple value types
    /// </summary>
    public static Dictionary<Type, Func<object, IGH_Goo>> ValueTypeObject2IGHGoos { get; set; } = new()
    {
        { typeof(double), e => new GH_Number((double)e) },
        { typeof(int), e => new GH_Number((double)(int)e) },
        { typeof(float), e => new GH_Number((double)(float)e) },
        { typeof(string), e => new GH_String((string)e) },
        { typeof(bool), e => new GH_Boolean((bool)e) }
    };

    /// <summary>
    /// List of model objects supported in GH
    /// </summary>
    public static IReadOnlyList<Type> ModelObjectsSupportedInGH { get; set; } = new List<Type>()
    {
        typeof(IEdge),
        typeof(Beam),
        typeof(IStructuralObject),
        typeof(ConSteel.ModelObjects.Structural.Link),
        typeof(Plate),
        typeof(Layer),
        typeof(IModelObject),
        typeof(GlobalSettingsObject),
        typeof(ModelPortion),
        typeof(PortionFolder),
        typeof(BeamThermal),
        typeof(Elongation),
        typeof(LineLoad),
        typeof(NodeLoad),
        typeof(PlateThermal),
        typeof(PrescribedDisplacement),
        typeof(Pretension),
        typeof(SurfaceLoad),
        typeof(LoadCase),
        typeof(LoadCombination),
        typeof(LoadGroup),
        typeof(LoadTransferSurface),
        typeof(ISurfaceLoadBearing),
        typeof(DisplacementResult),
        typeof(MaterialConcrete),
        typeof(Diaphragm),
        typeof(SecDraft_EdgeStiffener),
        typeof(HaunchedMember),
        typeof(SecDraft_IntermediateStiffener),
        typeof(Release),
        typeof(RigidBody),
        typeof(Section),
        typeof(MaterialISteel),
        typeof(StructuralGroup),
        typeof(StructuralSupportEdge),
        typeof(StructuralSupportPlate),
        typeof(StructuralSupportPoint),
        typeof(StructuralSupport),
        typeof(TaperedMember)
    };
}
