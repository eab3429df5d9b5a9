/*
 * Builds a one-beam ConSteel model, saves it to a temporary file and loads it back through the
 * Grasshopper loader and deconstruct components, then checks what the settings and result
 * components output. SaveModel can attach a BeamResult whose first-order values use factor 1 and
 * second-order values factor 2, so every expected number traces back to one stored value.
 * LoadModel solves the document once and refreshes the deconstruct outputs; PlaceOnBeam then wires
 * result components to those outputs by name. Each test solves again and reads outputs by index.
 * The settings and upgrade tests build their own documents instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConSteel.Connection;
using ConSteel.Constants;
using ConSteel.MathObjects;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Load.LoadGroupData;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Result;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using Rhino.Geometry;
using TeldaVel.Components;
using TeldaVel.Components.Calculation;
using TeldaVel.Components.Deconstruct;
using TeldaVel.Components.Result;
using TeldaVel.Components.General;
using TeldaVel.Components.OldComponents._3._1;
using TeldaVel.Parameters.EnumParameters;
using ConSteel.ModelObjects.Calculation.Design;
using Xunit;
using CSLine = ConSteel.ModelObjects.Geometry.Line;

namespace TeldaVel.Tests
{
    public class CalculationTests
    {
        // A model as ConSteel saves it: a beam and a combination, with (after analysis and design) the beam's results for it.
        static string SaveModel(bool analysed)
        {
            // The steel, the 200 x 100 x 6 RHS section and the 4000 mm beam along X only have to
            // be valid, because the tests check results rather than section or material values.
            var steel = new Steel("S235", 210000, 0.3, 1.2e-5, 1.4e-5, 7850, 235, 215, 360, 360, 40, 40);
            var section = SectionBuilder.BuildSectionByMacro(new RolledRHS { Height = 200, Width = 100, Thickness = 6 }, steel, "RHS", eShapingMethod.Undefined, out _);
            var beam = new Beam(new CSLine(new Point3D(0, 0, 0), new Point3D(4000, 0, 0)), section, null, null, "B1", 0, 10, 0, 0, eFE_Type_7dofElem.Beam_column_warping);
            var lc = new LoadCase(new Permanent("G"), false, false, false, "LC1");
            // Both orders are switched on so that the combination can carry first-order and
            // second-order displacements and forces.
            var co = new LoadCombination("CO1", LoadCombinationType.ULTIMATE) { FirstOrder = true, SecondOrder = true };
            new LoadCombItem(co, lc, 1.35);
            // Each list has two entries, one per station in Parameters below. Disp(2) gives X =
            // {2, 4} and Z = {-10, -12}, and Disp(10) gives X = {10, 20}.
            DisplacementResult Disp(double f) => new DisplacementResult
            {
                X = new List<double> { 1 * f, 2 * f }, Y = new List<double> { 3 * f, 4 * f }, Z = new List<double> { -5 * f, -6 * f },
                Rx = new List<double> { 0, 0 }, Ry = new List<double> { 0, 0 }, Rz = new List<double> { 0, 0 },
                W = new List<double> { 0.1 * f, 0.2 * f }, Rxx = new List<double> { 0.3 * f, 0.4 * f },
            };
            // Force(2) doubles every value, so Vz becomes {40, -40} and T becomes {1, 1}.
            ForceResult Force(double f) => new ForceResult
            {
                N = new List<double> { -10 * f, -10 * f }, Vy = new List<double> { 1 * f, -1 * f }, Vz = new List<double> { 20 * f, -20 * f },
                My = new List<double> { 0, 0 }, Mz = new List<double> { 0, 0 }, T = new List<double> { 0.5 * f, 0.5 * f }, B = new List<double> { 0, 0 },
            };
            var objects = new List<ModelObject> { beam, co };
            // Without analysis the beam has no BeamResult at all, and
            // ResultComponentsReportABeamWithoutResults relies on that.
            if (analysed) objects.Add(new BeamResult
            {
                Beam = beam,
                Parameters = new List<double> { 0, 1 },
                ElementEndParameters = new List<double> { 0, 1 },
                LoadCombinationResults = new List<LoadCombinationResult>
                {
                    new LoadCombinationResult
                    {
                        LoadCombination = co,
                        FirstOrderDisplacement = Disp(1), SecondOrderDisplacement = Disp(2),
                        FirstOrderForce = Force(1), SecondOrderForce = Force(2),
                        BucklingEigenValues = new List<double> { 4.5, 7.25 }, BucklingSensitivityFactors = new List<double> { 0.8, 0.1 },
                        BucklingDisplacements = new List<DisplacementResult> { Disp(10), Disp(20) },
                    },
                },
                DesignSteelBeam = new SteelDesignResult
                {
                    Combination = new List<LoadCombination> { co, co },
                    R_Sign = new List<double> { 0.61, 0.42 }, SignVer = new List<string> { "Stab", "Pure" },
                    R_Stab = new List<double> { 0.61, 0.3 }, R_Plast = new List<double> { 0.5, 0.4 }, SignPlForm = new List<string> { "P1", "P2" },
                    R_Cons = new List<double> { 0.55, 0.41 }, R_El = new List<double> { 0.52, 0.39 }, R_Pure = new List<double> { 0.2, 0.42 },
                    R_Pure_N = new List<double> { 0.1, 0.1 }, R_Pure_My = new List<double> { 0.2, 0.42 }, R_Pure_Mz = new List<double> { 0, 0 },
                    R_Pure_Vy = new List<double> { 0.01, 0.01 }, R_Pure_Vz = new List<double> { 0.05, 0.05 }, R_Pure_T = new List<double> { 0.02, 0.02 },
                },
            });
            // A fresh GUID in the name lets parallel tests write separate files in the temporary
            // folder.
            var path = Path.Combine(Path.GetTempPath(), "teldavel-results-" + Guid.NewGuid() + ".elrofen");
            ConnectionHandler.Save(new ConSteelModel(objects), path);
            return path;
        }

        // Grasshopper's way to the results: the loader reads the saved model, Deconstruct hands out its beams and combinations.
        static (GH_Document doc, DeconstructConsteelModel model) LoadModel(bool analysed)
        {
            var doc = new GH_Document();
            var loader = doc.Place<ElrofenLoaderComponent>();
            loader.Set(0, SaveModel(analysed));
            var model = doc.Place<DeconstructConsteelModel>();
            model.Wire(0, loader);
            doc.Solve();
            // This runs after the solve and before PlaceOnBeam looks up the deconstruct outputs by
            // name.
            model.UpdateParams();
            return (doc, model);
        }

        /// <summary>
        /// Wires input 0 to the deconstructed beams and, if the component has a second input, that
        /// input to the combinations. An optional order string goes into input 2.
        /// </summary>
        static T PlaceOnBeam<T>(GH_Document doc, DeconstructConsteelModel model, string order = null) where T : IGH_Component, new()
        {
            var c = doc.Place<T>();
            c.Params.Input[0].AddSource(model.Params.Output.Single(o => o.Name == "Beams"));
            if (c.Params.Input.Count > 1) c.Params.Input[1].AddSource(model.Params.Output.Single(o => o.Name == "Load Combinations"));
            if (order != null) c.Set(2, order);
            return c;
        }

        /// <summary>
        /// Casts every item of one output to double, so it only suits outputs that hold numbers.
        /// </summary>
        static List<double> Numbers(IGH_Component c, int output) => c.Out(output).Cast<double>().ToList();

        [Fact]
        public void ResultSettingsComponentMakesTheChosenSettings()
        {
            var doc = new GH_Document();
            var c = doc.Place<ResultSettingsComponent>();
            // Inputs 1 and 3 are turned off and the rest are left at their defaults. The expected
            // {true, false, true, false} shows that the untouched inputs come out true.
            c.Set(1, false);
            c.Set(3, false);
            doc.Solve();

            var settings = c.Single<ConSteel.ModelObjects.Calculation.Analysis.ResultSettings>();
            Assert.Equal(new[] { true, false, true, false }, new[] { settings.BeamForces, settings.PlateForces, settings.PlateStresses, settings.Reactions });
            Assert.Equal(c.InstanceGuid, settings.OwnerGuid);
        }

        [Fact]
        public void DesignSettingsComponentMakesSettingsWithTheDesignOrder()
        {
            var doc = new GH_Document();
            var c = doc.Place<DesignSettingsComponent>();
            c.Set(0, "Design");
            c.Set(1, "SecondOrder");
            // An order that DesignOrder does not contain must leave the output empty and give an
            // error that names the rejected text.
            var bad = doc.Place<DesignSettingsComponent>();
            bad.Set(1, "ThirdOrder");
            doc.Solve();

            var settings = c.Single<DesignSettings>();
            Assert.Equal(("Design", DesignOrder.SecondOrder), (settings.Name, settings.DesignOrder));
            Assert.Empty(bad.Out(0));
            Assert.Contains(bad.Errors(), e => e.Contains("ThirdOrder"));
        }

        [Fact]
        public void UpgraderSwapsTheOldDesignSettingsComponentKeepingItsOrder()
        {
#pragma warning disable CS0612
            // Loading the plug-in assembly registers its upgraders, so the Single lookup can find
            // the one that upgrades from the old component's GUID.
            Grasshopper.Instances.ComponentServer.LoadAssembly(typeof(GrasshopperComponentsInfo).Assembly);
            var upgrader = Grasshopper.Instances.ComponentServer.Upgraders.Single(u => u.UpgradeFrom == DesignSettingsComponent_3_1.ComponentGuidStatic);
            var doc = new GH_Document();
            var old = doc.Place<DesignSettingsComponent_3_1>();
            var wired = doc.Place<DesignSettingsComponent_3_1>();
#pragma warning restore CS0612
            // The old component gets the order as typed text, and the test asserts that this text
            // leads to errors before the upgrade.
            old.Set(1, "SecondOrder");
            // The second old component gets the same order from a wired string parameter instead,
            // so both ways of supplying the order are upgraded.
            var order = new Grasshopper.Kernel.Parameters.Param_String();
            order.SetPersistentData("SecondOrder");
            doc.AddObject(order, false);
            wired.Params.Input[1].AddSource(order);
            doc.Solve();
            Assert.NotEmpty(old.Errors());

            // The upgrade must replace the old component in the document with one that has an enum
            // input, and it must keep "SecondOrder" as DesignOrder.SecondOrder.
            var upgraded = (DesignSettingsComponent)upgrader.Upgrade(old, doc);
            doc.Solve();

            Assert.IsType<EnumParam<DesignOrder>>(upgraded.Params.Input[1]);
            Assert.DoesNotContain(old, doc.Objects);
            Assert.Equal(DesignOrder.SecondOrder, upgraded.Single<DesignSettings>().DesignOrder);

            var rewired = (DesignSettingsComponent)upgrader.Upgrade(wired, doc);
            doc.Solve();
            Assert.Equal(DesignOrder.SecondOrder, rewired.Single<DesignSettings>().DesignOrder);
        }

        [Fact]
        public void DisplacementResultGivesTheStoredFirstOrSecondOrderValues()
        {
            var (doc, model) = LoadModel(true);
            DisplacementResultComponent first = PlaceOnBeam<DisplacementResultComponent>(doc, model), second = PlaceOnBeam<DisplacementResultComponent>(doc, model, "SecondOrder");
            doc.Solve();

            // Output 0 holds the station parameters {0, 1}. Output 1 holds first-order X as
            // stored, {1, 2}.
            Assert.Equal(new[] { 0.0, 1.0 }, Numbers(first, 0));
            Assert.Equal(new[] { 1.0, 2.0 }, Numbers(first, 1));
            // The second-order Z is -5 and -6 times 2, which is {-10, -12}. Output 8 is Rxx times
            // 2, which is {0.6, 0.8}. Output 9 is the whole DisplacementResult, whose Y is {3, 4}
            // times 2.
            Assert.Equal(new[] { -10.0, -12.0 }, Numbers(second, 3));
            Assert.Equal(new[] { 0.6, 0.8 }, Numbers(second, 8));
            Assert.Equal(new[] { 6.0, 8.0 }, second.Single<DisplacementResult>(9).Y);
        }

        [Fact]
        public void InternalForceResultGivesTheStoredFirstOrSecondOrderForces()
        {
            var (doc, model) = LoadModel(true);
            InternalForceResultComponent first = PlaceOnBeam<InternalForceResultComponent>(doc, model), second = PlaceOnBeam<InternalForceResultComponent>(doc, model, "SecondOrder");
            doc.Solve();

            Assert.Equal(new[] { 0.0, 1.0 }, Numbers(first, 0));
            // First-order N is stored as {-10, -10}. Second-order Vz in output 3 is {20, -20}
            // times 2, and T in output 6 is 0.5 times 2 at both stations.
            Assert.Equal(new[] { -10.0, -10.0 }, Numbers(first, 1));
            Assert.Equal(new[] { 40.0, -40.0 }, Numbers(second, 3));
            Assert.Equal(new[] { 1.0, 1.0 }, Numbers(second, 6));
        }

        [Fact]
        public void BucklingResultGivesEigenfactorsSensitivitiesAndShapes()
        {
            var (doc, model) = LoadModel(true);
            var c = PlaceOnBeam<BucklingResultComponent>(doc, model);
            doc.Solve();

            Assert.Equal(new[] { 4.5, 7.25 }, Numbers(c, 0));
            Assert.Equal(new[] { 0.8, 0.1 }, Numbers(c, 1));
            // The shapes were stored as Disp(10) and Disp(20), so X at the second station is 2 x
            // 10 = 20 and 2 x 20 = 40.
            Assert.Equal(new[] { 20.0, 40.0 }, c.Out(2).Cast<DisplacementResult>().Select(d => d.X[1]));
        }

        [Fact]
        public void DesignResultGivesTheUtilisationsOfTheBeam()
        {
            var (doc, model) = LoadModel(true);
            var c = PlaceOnBeam<DesignResultComponent>(doc, model);
            doc.Solve();

            // Outputs follow the design lists: 0 stations, 1 combinations, 2 R_Sign, 3 SignVer, 6
            // SignPlForm and 15 R_Pure_T.
            Assert.Equal(new[] { 0.0, 1.0 }, Numbers(c, 0));
            Assert.Equal(new[] { "CO1", "CO1" }, c.Out(1).Cast<LoadCombination>().Select(lc => lc.Name));
            Assert.Equal(new[] { 0.61, 0.42 }, Numbers(c, 2));
            Assert.Equal(new[] { "Stab", "Pure" }, c.Out(3).Cast<string>());
            Assert.Equal(new[] { "P1", "P2" }, c.Out(6).Cast<string>());
            Assert.Equal(new[] { 0.02, 0.02 }, Numbers(c, 15));
        }

        [Fact]
        public void ResultComponentsReportABeamWithoutResults()
        {
            // The model is saved without a BeamResult, so each of the four result components must
            // report the missing results and leave output 0 empty.
            var (doc, model) = LoadModel(false);
            var components = new IGH_Component[]
            {
                PlaceOnBeam<DisplacementResultComponent>(doc, model), PlaceOnBeam<InternalForceResultComponent>(doc, model),
                PlaceOnBeam<BucklingResultComponent>(doc, model), PlaceOnBeam<DesignResultComponent>(doc, model),
            };
            doc.Solve();

            Assert.All(components, c => Assert.Contains(c.Errors(), e => e.StartsWith("Error: the beam has no results")));
            Assert.All(components, c => Assert.Empty(c.Out(0)));
        }

        [Fact]
        public void DisplacedMeshMovesTheBeamVerticesByTheScaledDisplacements()
        {
            var (doc, model) = LoadModel(true);
            var displacement = PlaceOnBeam<DisplacementResultComponent>(doc, model);
            var mesh = doc.Place<DisplacedMeshComponent>();
            // Output 9 of the displacement component is the DisplacementResult itself. It feeds
            // two meshes: one with scale 10 and one with scale 0.5, which is below the minimum.
            mesh.Wire(0, displacement, 9);
            mesh.Set(1, 10.0);
            var unscaled = doc.Place<DisplacedMeshComponent>();
            unscaled.Wire(0, displacement, 9);
            unscaled.Set(1, 0.5);
            var beamMesh = PlaceOnBeam<GetBeamMeshComponent>(doc, model);
            doc.Solve();
            // the stored displacements (1, 3, -5) mm at the start and (2, 4, -6) mm at the end of the 4000 mm beam
            void AssertMoved(IGH_Component displaced, double scale)
            {
                var before = beamMesh.Single<Mesh>().Vertices.ToPoint3dArray();
                var after = displaced.Single<Mesh>().Vertices.ToPoint3dArray();
                Assert.Equal(before.Length, after.Length);
                // Vertices are compared pairwise, so both meshes must list vertices in the same
                // order. A vertex with X below 1 lies at the start section, and any other lies at
                // the 4000 mm end. For example, at scale 10 a start vertex moves by (10, 30, -50).
                foreach (var (b, a) in before.Zip(after, (b, a) => (b, a)))
                {
                    var d = b.X < 1 ? new Vector3d(1, 3, -5) : new Vector3d(2, 4, -6);
                    Assert.True((b + d * scale - a).Length < 1e-3, $"{b} moved to {a}");
                }
            }
            AssertMoved(mesh, 10);
            Assert.Empty(mesh.Errors());
            // Scale 0.5 is expected to move the vertices as scale 1 would, with a single error
            // about the minimum scale.
            AssertMoved(unscaled, 1);
            Assert.Contains("Scale must be at least 1", unscaled.Errors().Single());
        }
    }
}
