/*
 * Builds load groups, load cases and load combinations with their components in solved documents
 * and checks the objects they output: each group kind's default and set factors, a load case's
 * link to its group and its settings, a combination's cases and factors, the update of a sent
 * combination, and the messages for bad combination input. Combination() wires one case in a
 * permanent group and one in a variable group into a single combination; the tests then set
 * factors, the type and the eigenvalue count. Values are compared as tuples, with float literals
 * where the group factors are float.
 */
using System.Drawing;
using System.Linq;
using ConSteel.Constants;
using ConSteel.ModelObjects.Load;
using ConSteel.ModelObjects.Load.LoadGroupData;
using Grasshopper.Kernel;
using TeldaVel.Components.Load;
using Xunit;

namespace TeldaVel.Tests
{
    public class LoadGroupCaseCombinationTests
    {
        /// <summary>
        /// Fails on any error first, then IsType accepts only this exact type, not a subclass, and
        /// returns the group typed.
        /// </summary>
        static T Group<T>(IGH_Component c) where T : LoadGroup
        {
            Assert.Empty(c.Errors());
            return Assert.IsType<T>(c.Single<LoadGroup>());
        }

        [Fact]
        public void VariableKindsOfLoadGroupCarryTheirFactors()
        {
            var doc = new GH_Document();
            var variable = doc.Place<CSLGVariableComponent>();
            variable.Set(0, "Live");
            variable.Set(1, 0.8);
            variable.Set(4, true);
            var snow = doc.Place<CSLGSnowComponent>();
            var wind = doc.Place<CSLGWindComponent>();
            wind.Set(3, 0.1);
            var meteo = doc.Place<CSLGMeteorologicalComponent>();
            meteo.Set(2, 0.4);
            var crane = doc.Place<CSLGCraneComponent>();
            crane.Set(0, "Crane");
            crane.Set(4, 1.5);
            doc.Solve();

            var v = Group<Variable>(variable);
            // Name, combination factor and input 4 were set; 0.5 and 0.3 are the frequent and
            // quasi-permanent factors left unset.
            Assert.Equal(("Live", 0.8f, 0.5f, 0.3f, true), (v.Name, v.CombinationFactor, v.FrequentLoadFactor, v.QuasiPermanentFactor, v.CombinableCases));
            var s = Group<Snow>(snow);
            // Snow with no input set: all three factors are defaults.
            Assert.Equal((0.5f, 0.2f, 0f), (s.CombinationFactor, s.FrequentLoadFactor, s.QuasiPermanentFactor));
            var w = Group<Wind>(wind);
            // Input 3 sets the quasi-permanent factor to 0.1; the other two stay at their
            // defaults.
            Assert.Equal((0.6f, 0.2f, 0.1f), (w.CombinationFactor, w.FrequentLoadFactor, w.QuasiPermanentFactor));
            var m = Group<Meteorological>(meteo);
            // Input 2 sets the frequent factor to 0.4; CombinableCases stays false.
            Assert.Equal((0.7f, 0.4f, 0.3f, false), (m.CombinationFactor, m.FrequentLoadFactor, m.QuasiPermanentFactor, m.CombinableCases));
            var k = Group<Crane>(crane);
            // Input 4 becomes the safety factor 1.5; the three factors are defaults.
            Assert.Equal(("Crane", 1.5f, 1f, 0.9f, 0f), (k.Name, k.SafetyFactor, k.CombinationFactor, k.FrequentLoadFactor, k.QuasiPermanentFactor));
        }

        [Fact]
        public void PermanentAccidentalAndFireLoadGroups()
        {
            var doc = new GH_Document();
            var permanent = doc.Place<CSLGPermanentComponent>();
            permanent.Set(0, "Dead");
            var accidental = doc.Place<CSLGAccidentalComponent>();
            accidental.Set(0, "Impact");
            var accSnow = doc.Place<CSLGAccidentalSnowComponent>();
            accSnow.Set(0, "Drift");
            var fire = doc.Place<CSLGFireComponent>();
            var fireEn = doc.Place<CSLGFireComponent>();
            // The text on input 1 is read as the enum member of that name; the first fire group,
            // with no input set, shows g6_1_c and no expansion.
            fireEn.Set(1, "EN1990");
            fireEn.Set(2, true);
            doc.Solve();

            Assert.Equal("Dead", Group<Permanent>(permanent).Name);
            Assert.Equal("Impact", Group<Accidental>(accidental).Name);
            Assert.Equal("Drift", Group<AccidentalSnow>(accSnow).Name);
            var f = Group<Fire>(fire);
            Assert.Equal((eFireCombinationFacQ1.g6_1_c, false), (f.FireCombinationFacQ1, f.Fire_Expansion));
            var e = Group<Fire>(fireEn);
            Assert.Equal((eFireCombinationFacQ1.EN1990, true), (e.FireCombinationFacQ1, e.Fire_Expansion));
        }

        [Fact]
        public void LoadCaseBelongsToItsGroup()
        {
            var doc = new GH_Document();
            var group = doc.Place<CSLGPermanentComponent>();
            var lc = doc.Place<CSLoadCaseComponent>();
            lc.Set(0, "Self weight");
            lc.Wire(1, group);
            lc.Set(2, true);
            // Inputs 2 and 4 show as CanBeFavourable and NotMainInAccidentalComb; the other two
            // flags stay false.
            lc.Set(4, true);
            lc.Set(6, Color.FromArgb(255, 10, 20, 30));
            doc.Solve();

            Assert.Empty(lc.Errors());
            var loadCase = lc.Single<LoadCase>();
            // Same checks identity: the case holds the very group object the group component
            // output, not an equal copy.
            Assert.Same(group.Single<LoadGroup>(), loadCase.LoadGroup);
            Assert.Equal(("Self weight", true, false, true, false), (loadCase.Name, loadCase.CanBeFavourable, loadCase.NotMainInTransientComb, loadCase.NotMainInAccidentalComb, loadCase.Calculate));
            // Compared as packed ARGB integers, since the case stores its colour in its own type.
            Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), loadCase.Style.Color.ARGB);
            Assert.NotNull(loadCase.ResultSettings);
            // The result settings are tagged with the load case component's guid.
            Assert.Equal(lc.InstanceGuid, loadCase.ResultSettings.OwnerGuid);
        }

        /// <summary>
        /// Both cases go to input 1, dead first; the tests expect LoadCases in that wiring order.
        /// </summary>
        static (IGH_Component dead, IGH_Component live, IGH_Component comb) Combination(GH_Document doc)
        {
            var dg = doc.Place<CSLGPermanentComponent>();
            var lg = doc.Place<CSLGVariableComponent>();
            var dead = doc.Place<CSLoadCaseComponent>();
            dead.Wire(1, dg);
            var live = doc.Place<CSLoadCaseComponent>();
            live.Wire(1, lg);
            var comb = doc.Place<CSLoadCombinationComponent>();
            comb.Wire(1, dead);
            comb.Wire(1, live);
            return (dead, live, comb);
        }

        [Fact]
        public void CombinationHoldsItsCasesWithTheirFactors()
        {
            var doc = new GH_Document();
            var (dead, live, comb) = Combination(doc);
            comb.Set(0, "ULS 1");
            comb.Set(2, 1.35, 1.5);
            var types = doc.Place<Grasshopper.Kernel.Special.GH_ValueList>();
            // The component filled the list with one item per LoadCombinationType name by the time
            // it was connected, before any solve; ULS is then picked from it.
            comb.Params.Input[3].AddSource(types);
            Assert.Equal(System.Enum.GetNames(typeof(LoadCombinationType)), types.ListItems.Select(i => i.Name));
            types.SelectItem(types.ListItems.FindIndex(i => i.Name == "ULS"));
            // Input 7 is the eigenvalue count.
            comb.Set(7, 3);
            doc.Solve();

            Assert.Empty(comb.Errors());
            var lc = comb.Single<LoadCombination>();
            // Calculate and FirstOrder true, SecondOrder false are the values left unset.
            Assert.Equal(("ULS 1", LoadCombinationType.ULS, 3, true, true, false), (lc.Name, lc.Type, lc.EigenValueNum, lc.Calculate, lc.FirstOrder, lc.SecondOrder));
            Assert.Equal(new[] { dead.Single<LoadCase>(), live.Single<LoadCase>() }, lc.LoadCases);
            // Factors stay doubles, in case order: 1.35 for dead, 1.5 for live.
            Assert.Equal(new[] { 1.35, 1.5 }, lc.LoadModifiers);
            Assert.Equal(comb.InstanceGuid, lc.OwnerGuid);
        }

        [Fact]
        public void SynchronisedCombinationIsUpdatedWithOnlyItsNewCases()
        {
            var doc = new GH_Document();
            var (dead, live, comb) = Combination(doc);
            comb.Set(2, 1.35, 1.5);
            doc.Solve();
            var first = comb.Single<LoadCombination>();
            var io = Util.IOController.GetInstance(doc);
            // The combination is sent; its inputs then change without a solve, so only
            // SynchroniseOwnedObjects can update its output.
            io.SendThroughPipe();

            comb.Params.Input[1].RemoveAllSources();
            comb.Wire(1, live);
            comb.Set(2, 0.9);
            // The type given as text instead of through a value list.
            comb.Set(3, "SLSCharacteristic");
            io.SynchroniseOwnedObjects();

            var again = comb.Single<LoadCombination>();
            // The combination keeps its guid, and only the live case with its 0.9 factor remains.
            Assert.Equal(first.InstanceGuid, again.InstanceGuid);
            Assert.Equal(LoadCombinationType.SLSCharacteristic, again.Type);
            Assert.Equal(new[] { live.Single<LoadCase>() }, again.LoadCases);
            Assert.Equal(new[] { 0.9 }, again.LoadModifiers);
        }

        [Fact]
        public void CombinationMistakesGiveTheirMessages()
        {
            var doc = new GH_Document();
            var (_, _, comb) = Combination(doc);
            // One factor for two cases: an error, and no combination is output.
            comb.Set(2, 1.35);
            doc.Solve();
            Assert.Contains("The number of factors must match the number of load cases.", comb.Errors());
            Assert.Empty(comb.Out(0));

            comb.Set(2, 1.0, 1.0);
            // A name that isn't a LoadCombinationType member is an error.
            comb.Set(3, "Serviceability");
            doc.Solve();
            Assert.Contains(comb.Errors(), e => e.StartsWith("Invalid enumeration value: Serviceability for Type parameter."));
            Assert.Empty(comb.Out(0));

            comb.Set(3, "eStd");
            // A negative eigenvalue count is no error: it gives exactly one warning, and -1 is
            // kept on the combination.
            comb.Set(7, -1);
            doc.Solve();
            Assert.Empty(comb.Errors());
            Assert.Equal(new[] { "The number of eigenvalues is negative, so no buckling eigenvalues are calculated." }, comb.RuntimeMessages(GH_RuntimeMessageLevel.Warning));
            Assert.Equal(-1, comb.Single<LoadCombination>().EigenValueNum);
        }
    }
}
