// Stand-in for ConSteel's constants and enums (ConSteel.Constants), written from TeldaVel's callers.
namespace ConSteel.Constants
{
    public static class Values
    {
        public static string NumericFormat { get; set; } = "0.##";
    }

    public enum eEccType
    {
        DEFAULT, Center, CENTER_OF_GRAVITY, CrossSectionMiddlePoint, SecMidPoint, SectionCenter, XCenterYCenter, NoEcc, EI_AL_CG, HS_ALAP_KOZEPE,
        TOP_START_CORNER, TOP_CENTER_CORNER, TOP_END_CORNER, MIDDLE_START_CORNER, MIDDLE_CENTER_CORNER, MIDDLE_END_CORNER,
        BOTTOM_START_CORNER, BOTTOM_CENTER_CORNER, BOTTOM_END_CORNER,
        eeCenter, eeCenterCenter, eeTopLeft, eeTopCenter, eeTopRight, eeCentralLeft, eeCentralRight, eeBottomLeft, eeBottomCenter, eeBottomRight
    }

    public enum eDirectionType { GLOBAL, LOCAL, INDIRECT, USER_DEFINED, CS, Local, Local1, coordSystem, global, local }

    public enum eLoadDirectionType
    {
        Global, Local, Projection, User, BeamSectionAxesSystem, GlobalCoordinateSystem, GlobalProjection, GlobalXYZ, LocalCoordinateSystem, UserCoordinateSystem
    }

    public enum eSupportType { Point, SUPPORT_EDGE, SURFACE, SUPPORT }
    public enum eEnd { EndA, EndB, Base, Relative, No, Yes }
    public enum LoadCombinationType { Undefined, ULS, ULTIMATE, SLSCharacteristic, SeismicULS, SeismicSLSCharacteristic, eStd }
    public enum EdgeStiffnerType { SingleFolded, DoubleFolded, BottomTopEdgeStiffener }
    public enum PlateSide { POS, LeftPlate }
    public enum TaperedEccAdjustment { None, ADJUST_BY_END_NODE }
    public enum TaperingFormat { UNIFORM_DEPTH, BottomPlate }
    public enum eAxis { AXIS_X, AXIS_Y, AXIS_Z }
    public enum eDistMethod { UniformDistribution, AreaBased, DistributionToEqualBeamDeformation }
    public enum eFE_Type_7dofElem { Beam_column_warping, Beam_column, Tension_bar, ELEM2 }
    public enum eFireCombinationFacQ1 { EN1990, g6_1_c }
    public enum eLinearityDirection { XAxis, YAxis, Planar }
    public enum eReleaseType { Fix, RELEASE_RIGID }
    public enum eShapingMethod { Undefined }
    public enum IntermediateStiffnerType { Rounded }
}
