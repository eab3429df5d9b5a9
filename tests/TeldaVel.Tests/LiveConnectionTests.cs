/*
 * Drives the connection component through solved Grasshopper documents and checks what reaches the
 * session kept by ConnectionHandler: a sent model coming back, a resend in modify mode, pushes at
 * solution end, analysis, design and Descript requests, live reads, and the duplicate-guid error.
 * Each test wires beams, supports and models into a ConnectionComponent with the Host helpers,
 * then solves or clicks a menu item and reads outputs, runtime messages, the stored objects or the
 * recorded Requests. ConnectionHandler is static and shared by all tests, so each test starts from
 * the constructor's reset.
 */
using System.IO;
using System.Linq;
using ConSteel.Connection;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects.Sections;
using ConSteel.ModelObjects.Structural;
using Grasshopper.Kernel;
using TeldaVel.Components;
using TeldaVel.Components.General;
using TeldaVel.Util;
using Xunit;
using R = Rhino.Geometry;

namespace TeldaVel.Tests
{
    public class LiveConnectionTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test: it empties the
        /// static session objects and the recorded requests, which would otherwise carry over from
        /// the previous test, and sets IOController.Modify.
        /// </summary>
        public LiveConnectionTests()
        {
            ConnectionHandler.DeleteAll();
            ConnectionHandler.Requests.Clear();
            IOController.Modify = true;
        }

        /// <summary>
        /// Single throws unless exactly one menu item has this exact text, so a renamed or
        /// duplicated entry fails the test here.
        /// </summary>
        static void Click(IGH_Component c, string text) => c.MenuItems().Single(i => i.Text == text).PerformClick();

        // beams on the given lines (HEB 300, S235), a point support at the origin; the model of both goes to a connection
        static (IGH_Component line, IGH_Component bank, IGH_Component beam, IGH_Component model, IGH_Component conn) Frame(GH_Document doc, params R.Line[] lines)
        {
            var line = doc.Place<CSLineFromLineComponent>();
            // All lines go in together, so one beam is made per line; the first test passes two
            // and later one.
            line.Set(1, lines.Cast<object>().ToArray());
            var bank = doc.Place<SectionBankPreviewComponent>();
            // The pattern is anchored at both ends, so only the section named exactly HEB 300
            // matches; the tests check that name on the returned beams.
            bank.Set(1, "^HEB 300$");
            var steel = doc.Place<SteelComponent>();
            steel.Set(0, "S235");
            var section = doc.Place<SectionFromBankComponent>();
            section.Wire(0, bank);
            section.Wire(1, steel);
            var beam = doc.Place<BeamComponent>();
            beam.Wire(1, line);
            beam.Wire(2, section);
            beam.Set(5, "B");
            var support = doc.Place<SupportComponent>();
            var point = doc.Place<SupportPointComponent>();
            point.Wire(1, beam);
            // Every line in these tests starts at the origin, so one support point is made per
            // beam: the first test counts two, then one.
            point.Set(2, new R.Point3d(0, 0, 0));
            point.Wire(3, support);
            var model = doc.Place<ConSteelModelComponent>();
            // Beams and support points both go to input 0, so the model holds both kinds.
            model.Wire(0, beam);
            model.Wire(0, point);
            model.Set(1, "Frame");
            var conn = doc.Place<ConnectionComponent>();
            conn.Wire(0, model);
            return (line, bank, beam, model, conn);
        }

        /// <summary>
        /// A model holding only a support; used where the content doesn't matter but a connection
        /// with its option inputs is needed.
        /// </summary>
        static IGH_Component SupportOnly(GH_Document doc)
        {
            var support = doc.Place<SupportComponent>();
            var model = doc.Place<ConSteelModelComponent>();
            model.Wire(0, support);
            model.Set(1, "M");
            var conn = doc.Place<ConnectionComponent>();
            conn.Wire(0, model);
            return conn;
        }

        [Fact]
        public void SentModelComesBackAndASecondSendInModifyModeReplacesIt()
        {
            var doc = new GH_Document();
            var (line, _, beam, _, conn) = Frame(doc, new R.Line(0, 0, 0, 5000, 0, 0), new R.Line(0, 0, 0, 0, 5000, 0));
            doc.Solve();
            // Nothing has been sent yet, so nothing comes back.
            Assert.Empty(conn.Out(0));

            // The returned beams must carry the same guids as those the beam component made, order
            // ignored.
            Click(conn, "Send to ConSteel.");
            var sent = beam.Out(0).Cast<Beam>().ToList();
            var first = conn.Out(0).Cast<Beam>().ToList();
            Assert.Equal(sent.Select(b => b.InstanceGuid).OrderBy(g => g), first.Select(b => b.InstanceGuid).OrderBy(g => g));
            Assert.All(first, b => Assert.Equal("HEB 300", b.Section.Name));
            Assert.Equal(2, conn.Out(1).Cast<SupportPoint>().Count());

            // The shortened single line is resent with the live input on; the beam keeps the first
            // sent beam's guid, measures 4000, and the session holds one beam, so the earlier two
            // were replaced rather than added to.
            line.Set(1, new R.Line(0, 0, 0, 4000, 0, 0));
            conn.Set(1, true);
            doc.Solve();
            Assert.Empty(conn.Errors());
            var again = conn.Single<Beam>();
            Assert.Equal(sent[0].InstanceGuid, again.InstanceGuid);
            Assert.Equal(4000, ((ConSteel.ModelObjects.Geometry.Line)again.Edge).Length, 6);
            Assert.Single(conn.Out(1));
            Assert.Single(ConnectionHandler.GetObjsByType().GetObjectList<Beam>());
        }

        [Fact]
        public void LiveConnectionPushesEveryCreatorsObjectsAtSolutionEnd()
        {
            var doc = new GH_Document();
            var beam = Frame(doc, new R.Line(0, 0, 0, 3000, 0, 0)).beam; // its connection stays off
            var conn = SupportOnly(doc);
            doc.Solve();
            // No connection is live yet, so solving pushes nothing.
            Assert.Empty(ConnectionHandler.GetObjsByType().GetObjectList<Beam>());

            // Only the support-only connection goes live, yet the beam from the other, unconnected
            // model reaches the session.
            conn.Set(1, true);
            doc.Solve();
            Assert.Equal(beam.Single<Beam>().InstanceGuid, ConnectionHandler.GetObjsByType().GetObjectList<Beam>().Single().InstanceGuid);
        }

        [Fact]
        public void AnalysisAndDesignRequestsReachTheSession()
        {
            var doc = new GH_Document();
            var off = SupportOnly(doc);
            // Input 2 is set while input 1 stays off, so no request is recorded.
            off.Set(2, true);
            doc.Solve();
            Assert.Empty(ConnectionHandler.Requests);

            var conn = SupportOnly(doc);
            conn.Set(1, true);
            // Only input 3 is set, yet both requests are recorded, analysis first, with a remark
            // that design needs analysis.
            conn.Set(3, true);
            doc.Solve();
            Assert.Equal(new[] { "analysis", "design" }, ConnectionHandler.Requests);
            Assert.Contains(conn.RuntimeMessages(GH_RuntimeMessageLevel.Remark), m => m.StartsWith("Note: Design requires analysis"));

            // Two values on the live input make the option ambiguous, which is an error.
            conn.Set(1, true, false);
            doc.Solve();
            Assert.Contains(conn.Errors(), e => e.StartsWith("Error: multiple values for the option parameters"));
        }

        [Fact]
        public void DescriptFileRunsWithItsVariablesAndAMissingOneGivesItsError()
        {
            // GetTempFileName creates an empty file, so the path exists until it is deleted below.
            var file = Path.GetTempFileName();
            var doc = new GH_Document();
            var descript = doc.Place<CSDescriptComponent>();
            descript.Set(0, file);
            // The request below shows "a = 1" recorded as a=1 and "$b$ = \"two\"" as b=two; the
            // extra line "bad" has no assignment and only warns on the descript component.
            descript.Set(1, "a = 1", "$b$ = \"two\"\nbad");
            var conn = SupportOnly(doc);
            conn.Wire(7, descript);
            doc.Solve();
            // Solving alone runs nothing; the file runs from the menu item, or on solve once input
            // 8 is set.
            Assert.Empty(ConnectionHandler.Requests);
            Assert.Contains(descript.RuntimeMessages(GH_RuntimeMessageLevel.Warning), w => w.StartsWith("'bad' has incorrect syntax"));

            Click(conn, "Execute Descript");
            Assert.Equal(new[] { "descript file: " + file + "; a=1; b=two" }, ConnectionHandler.Requests);

            // With the file gone, input 8 runs it on solve, which gives the missing-file error,
            // and the request count stays at one.
            File.Delete(file);
            conn.Set(8, true);
            doc.Solve();
            Assert.Contains("Error: the given Descript file doesn't exist.", conn.Errors());
            Assert.Single(ConnectionHandler.Requests);
        }

        [Fact]
        public void LiveInputReturnsTheChosenTypesFromTheSession()
        {
            var doc = new GH_Document();
            var (_, _, beam, _, conn) = Frame(doc, new R.Line(0, 0, 0, 5000, 0, 0), new R.Line(0, 0, 0, 0, 5000, 0));
            conn.Set(1, true);
            var read = doc.Place<CSLiveInputComponent>();
            // Only these two types are read.
            read.Set(0, "Beam", "Section");
            read.Set(1, true);
            var idle = doc.Place<CSLiveInputComponent>();
            idle.Set(1, false);
            doc.Solve();

            var model = read.Single<ConSteelModel>();
            Assert.Equal(beam.Out(0).Cast<Beam>().Select(b => b.InstanceGuid).OrderBy(g => g), model.GetObjectList<Beam>().Select(b => b.InstanceGuid).OrderBy(g => g));
            Assert.Equal("HEB 300", model.GetObjectList<Section>().Single().Name);
            // Two beams and their one shared section make three, so the support point, whose type
            // wasn't chosen, is left out.
            Assert.Equal(3, model.AsList.Count);
            // With input 1 false the component returns nothing.
            Assert.Empty(idle.Out(0));
        }

        [Fact]
        public void TwoObjectsWithOneGuidAndDifferentValuesGiveTheDuplicateGuidError()
        {
            var doc = new GH_Document();
            var (_, bank, beam, _, conn) = Frame(doc, new R.Line(0, 0, 0, 5000, 0, 0));
            conn.Set(1, true);
            doc.Solve();

            // the section as ConSteel holds it, with the beam whose section has since changed in Grasshopper
            var read = doc.Place<CSLiveInputComponent>();
            read.Set(0, "Section", "Beam");
            read.Set(1, true);
            var mixed = doc.Place<ConSteelModelComponent>();
            mixed.Wire(0, beam);
            mixed.Set(1, "Mixed");
            mixed.Wire(2, read);
            mixed.Set(3, false);
            var conn2 = doc.Place<ConnectionComponent>();
            conn2.Wire(0, mixed);
            conn2.Set(1, true);
            conn.Set(1, false);
            // The bank change gives the Grasshopper beam an IPE 300 section while the section read
            // from the session still holds the HEB 300 values; the error names the Grasshopper
            // section's guid, so both objects carry that guid with different values.
            bank.Set(1, "^IPE 300$");
            doc.Solve();

            var section = beam.Single<Beam>().Section;
            Assert.Contains(conn2.Errors(), e => e.StartsWith($"Error: the guid {section.InstanceGuid} is used by two objects with different values"));
        }
    }
}
