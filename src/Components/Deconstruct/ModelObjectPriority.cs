/*
 * Ranks ConSteel model object types by a fixed table so that DeconstructConsteelModel can order a
 * model's type groups from lower to higher rank. The table gives each listed type a distinct value
 * from 0 to 55. Lookup is by exact type, so a subclass or implementer that is not listed itself
 * does not inherit the rank of its listed base class or interface, and instead receives the
 * fallback rank.
 */
using System;
using System.Collections.Generic;
using ConSteelObjects = ConSteel.ModelObjects;

namespace TeldaVel.Components.Deconstruct
{
    /// <summary>
    /// Static class so GetPriority can be called as an extension method on Type.
    /// </summary>
    public static class ModelObjectPriority
    {
        /// <summary>
        /// Returns the table value for an exact match, otherwise the table size. Example: Beam
        /// gives 0 and Node gives 1, so beams sort before nodes; a type missing from the table
        /// gives 56.
        /// </summary>
        public static int GetPriority(this Type type)
        {
            // The fallback equals the entry count, 56, one above the highest value 55, so every
            // unlisted type sorts after all listed ones; unlisted types tie with each other, and
            // the stable OrderBy keeps their model order. Adding an entry raises the fallback by
            // one.
            if (!Priorities.ContainsKey(type)) { return Priorities.Count; }

            // The dictionary key is the Type itself, so only the exact type matches here.
            return Priorities[type];
        }

        /// <summary>
        /// Defines the order of Parameters based on Dependencies.
        /// </summary>
        private static readonly Dictionary<Type, int> Priorities = new()
    {
        { typeof(ConSteelObjects.Structural.Beam), 0 },


        // Geometry
        { typeof(ConSteelObjects.Geometry.Node), 1 },
        { typeof(ConSteelObjects.Geometry.Line), 2 },
        { typeof(ConSteelObjects.Geometry.Arc), 3  },

        { typeof(ConSteelObjects.Geometry.Polygon), 4  },


        { typeof(ConSteelObjects.Material.ISteel), 5  },
        { typeof(ConSteelObjects.Material.Steel), 6  },
        { typeof(ConSteelObjects.Material.Concrete), 7  },


        { typeof(ConSteelObjects.Sections.Section), 8  },


        // SectionDraft
        { typeof(ConSteelObjects.Sections.SecDraft_EdgeStiffener), 9  },
        { typeof(ConSteelObjects.Sections.SecDraft_IntermediateStiffener), 10  },

        // Structural
        { typeof(ConSteelObjects.Structural.Release), 11  },
        { typeof(ConSteelObjects.Structural.Link), 12  },
        { typeof(ConSteelObjects.Structural.Support), 13  },
        { typeof(ConSteelObjects.Structural.SupportPoint), 14  },
        { typeof(ConSteelObjects.Structural.SupportEdge), 15  },
        { typeof(ConSteelObjects.Structural.SupportPlate), 16  },
        { typeof(ConSteelObjects.Structural.HaunchedMember), 17  },
        { typeof(ConSteelObjects.Structural.TaperedMember), 18  },
        { typeof(ConSteelObjects.Structural.Plate), 19  },
        { typeof(ConSteelObjects.Structural.Diaphragm), 20  },
        { typeof(ConSteelObjects.Structural.RigidBody), 21  },

        // Load
        { typeof(ConSteelObjects.Load.NodeLoad), 22  },
        { typeof(ConSteelObjects.Load.LineLoad), 23  },
        { typeof(ConSteelObjects.Load.UniformSurfaceLoad), 24  },
        { typeof(ConSteelObjects.Load.LinearSurfaceLoad), 25  },
        { typeof(ConSteelObjects.Load.LoadTransferSurface), 26  },
        { typeof(ConSteelObjects.Load.PrescribedDisplacement), 27  },
        { typeof(ConSteelObjects.Load.Pretension), 28  },
        { typeof(ConSteelObjects.Load.Elongation), 29  },
        { typeof(ConSteelObjects.Load.BeamThermal), 30  },
        { typeof(ConSteelObjects.Load.PlateThermal), 31  },

        // LoadGroupData
        { typeof(ConSteelObjects.Load.LoadGroupData.Permanent), 32  },
        { typeof(ConSteelObjects.Load.LoadGroupData.Variable), 33  },
        { typeof(ConSteelObjects.Load.LoadGroupData.Meteorological), 34  },
        { typeof(ConSteelObjects.Load.LoadGroupData.Wind), 35  },
        { typeof(ConSteelObjects.Load.LoadGroupData.Snow), 36  },
        { typeof(ConSteelObjects.Load.LoadGroupData.AccidentalSnow), 37  },
        { typeof(ConSteelObjects.Load.LoadGroupData.Accidental), 38  },
        { typeof(ConSteelObjects.Load.LoadGroupData.Crane), 39  },
        { typeof(ConSteelObjects.Load.LoadGroupData.Fire), 40  },

        { typeof(ConSteelObjects.Load.LoadCase), 41  },
        { typeof(ConSteelObjects.Load.LoadCombination), 42  },

        // General
        { typeof(ConSteelObjects.General.Layer), 43  },

        // Portion
        { typeof(ConSteelObjects.General.Portions.ModelPortion), 44  },
        { typeof(ConSteelObjects.General.Portions.PortionFolder), 45  },

        { typeof(ConSteelObjects.Structural.StructuralGroup), 46  },

        // Result
        { typeof(ConSteelObjects.Result.DisplacementResult), 47  },



        // Interfaces and base classes
        { typeof(ConSteelObjects.General.GlobalSettingsObject), 48  },
        { typeof(ConSteelObjects.Structural.ISurfaceLoadBearing), 49  },
        { typeof(ConSteelObjects.Geometry.IEdge), 50  },
        { typeof(ConSteelObjects.Structural.IStructuralObject), 51  },
        { typeof(ConSteelObjects.General.ModelObject), 52  },


        { typeof(ConSteelObjects.General.Style), 53  },
        { typeof(ConSteelObjects.Geometry.CoordinateSystem), 54  },
        { typeof(ConSteelObjects.Calculation.Analysis.ResultSettings), 55  },};
    }
}
