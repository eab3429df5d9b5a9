/*
 * Builds a haunched member from Grasshopper inputs. It is section-based when a section is
 * supplied, and welded when it is not, in which case web thickness, flange thickness and width
 * define the profile. SolveInstance reads the inputs in registration order and then validates
 * them: the two profile kinds exclude each other, welded dimensions must exceed 0.25 mm, the end
 * height must reach the flange thickness, the start height must not fall below the end height, and
 * the length must be at least 100 mm. Each failed check posts an error and leaves the output
 * unset. Inputs that pass every check yield a new member owned by this component instance.
 */
using ConSteel.ModelObjects.Sections;
using Grasshopper.Kernel;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Resources.Strings.Struct;
using System;
using System.Drawing;
using System.Linq;

namespace TeldaVel.Components
{
    public class HaunchComponent : CSComponent
    {
        public HaunchComponent()
          : base(HaunchedMember.HaunchComponent_Name, HaunchedMember.HaunchNick, HaunchedMember.HaunchComponent_Desc, "Pangolin", "04 | Structural")
        {
        }

        protected override Bitmap Icon => Properties.Resources.HaunchedBeamComponent;

        public override Guid ComponentGuid => new Guid("82dcd93d-d423-495b-b2f4-1ab23988c964");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The count matters for the Section input, whose Optional flag is set through
            // pManager[paramIndex]. Seven inputs precede it, so it sits at index 7.
            int paramIndex = 0;
            pManager.AddTextParameter("Name", "N", "Name of the Haunch", GH_ParamAccess.item, ""); paramIndex++;
            // Start and end height have no default, so their reads fail and the solve stops until
            // both receive values.
            pManager.AddNumberParameter("Start Height [mm]", "SH", "Height of the Haunch at the start", GH_ParamAccess.item); paramIndex++;
            pManager.AddNumberParameter("End Height [mm]", "EH", "Height of the Haunch at the end", GH_ParamAccess.item); paramIndex++;
            pManager.AddNumberParameter("Length [mm]", "L", "Length of the haunch.", GH_ParamAccess.item, 100); paramIndex++;
            pManager.AddNumberParameter("Start [mm]", "St", "Start positon of the haunch from the beam's start point.", GH_ParamAccess.item, 0); paramIndex++;

            // Placement defaults to the enum's zero value.
            AddEnumParam<ConSteel.ModelObjects.Structural.HaunchPlacement>(pManager, paramIndex, "Placement", "P", "Placement of the haunch on the beam, eg.: bottom, top, both.", GH_ParamAccess.item, default(ConSteel.ModelObjects.Structural.HaunchPlacement));
            paramIndex++;

            pManager.AddBooleanParameter("Reverse", "R", "If true, the haunch if going from the beam's endpoint towards it's startpoint.", GH_ParamAccess.item, false); paramIndex++;
            // Section is the only optional input. Leaving it empty is what selects the welded
            // haunch in SolveInstance.
            pManager.AddParameter(new CSSectionParam(), "Section", "S", "Section to use for the haunch, if hot rolled", GH_ParamAccess.item); pManager[paramIndex].Optional = true; paramIndex++;
            // The welded dimensions default to 0. The section branch treats that as unused, and
            // the welded branch rejects it.
            pManager.AddNumberParameter("Web Thickness [mm]", "Tw", "Thickness of the haunch web, if welded.", GH_ParamAccess.item, 0); paramIndex++;
            pManager.AddNumberParameter("Flange Thickness [mm]", "Tf", "Thickness of the haunch flange, if welded.", GH_ParamAccess.item, 0); paramIndex++;
            pManager.AddNumberParameter("Width [mm]", "W", "Width of the haunch flange, if welded.", GH_ParamAccess.item, 0); paramIndex++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new HaunchedMemberParam(), HaunchedMember.HaunchNick, "H", "The created ConSteel haunch.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int paramIndex = 0;
            string name = null;
            ConSteel.ModelObjects.Sections.Section section = null;
            ConSteel.ModelObjects.Structural.HaunchPlacement placement = new ConSteel.ModelObjects.Structural.HaunchPlacement();
            bool reverse = false;
            double height0 = 0.0, height1 = 0.0, length = 0.0, start = 0.0, w = 0.0, tw = 0.0, tf = 0.0;
            if (!DA.GetData(paramIndex++, ref name)) return;
            if (!DA.GetData(paramIndex++, ref height0)) return;
            if (!DA.GetData(paramIndex++, ref height1)) return;
            if (!DA.GetData(paramIndex++, ref length)) return;
            if (!DA.GetData(paramIndex++, ref start)) return;
            if (!GetEnumParam(paramIndex++, out placement, DA, "Placement, P")) return;
            if (!DA.GetData(paramIndex++, ref reverse)) return;
            // This read is not checked, because an empty Section input must leave section null to
            // select the welded type below.
            DA.GetData(paramIndex++, ref section);

            if (!DA.GetData(paramIndex++, ref tw)) return;
            if (!DA.GetData(paramIndex++, ref tf)) return;
            if (!DA.GetData(paramIndex++, ref w)) return;

            // The Section type is assumed first and switched to Welded only when no section was
            // given.
            ConSteel.ModelObjects.Structural.HaunchType type = ConSteel.ModelObjects.Structural.HaunchType.Section;

            if (section == null)
            {
                type = ConSteel.ModelObjects.Structural.HaunchType.Welded;
                // This first test catches zero or negative values, such as the default 0 for all
                // three dimensions when nothing is wired.
                if (tw <= 0.0 || w <= 0.0 || tf <= 0.0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: Provide either a HotRolled I section, or greater than 0.25mm parameters for the welded haunch profile.");
                    return;
                }
                // The second test rejects small positive values. With Tw = 0.2 the first test
                // passes but this one fails, and exactly 0.25 is rejected as well.
                if (tw <= 0.25 || w <= 0.25 || tf <= 0.25)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: Parameters must be larger than 0.25 mm!");
                    return;
                }
                // End height may equal flange thickness: with tf = 10, an end height of 10 passes
                // and 9.9 fails.
                if (height1 < tf)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: End height must be larger or equal to flange thickness.");
                    return;
                }
            }
            else
            {
                // Any positive welded dimension given alongside a section is refused, so the two
                // ways of defining the profile cannot be mixed. Zero or negative values count as
                // not given.
                if (tw > 0 || w > 0 || tf > 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: Provide either a HotRolled I section, or Tf, Tw, W parameters for the welded haunch profile.");
                    return;
                }
                else
                {
                    // The flange thickness comes from the section macro that references this
                    // section through a Roll back-reference. SingleOrDefault yields null when
                    // there is none and throws when there are several. A macro that is not a
                    // RolledIorH is refused.
                    if ((section.GetBackRefHoldersWhere<SectionMacro>(ConSteel.ModelObjects.General.eReferenceType.Roll).SingleOrDefault() is RolledIorH roll))
                    {
                        if (height1 < roll.FlangeThickness)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: End height must be larger or equal to flange thickness.");
                            return;
                        }
                    }
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: only RolledIorH sections can be used as a haunch.");
                        return;
                    }
                }
            }

            // Equal heights are accepted. For example, start 300 with end 300 passes, while start
            // 200 with end 300 is refused.
            if (height0 < height1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: Start height must be larger than end height.");
                return;
            }

            // A length of exactly 100 mm is accepted.
            if (length < 100)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Error: Haunch must be at least 100 mm long");
                return;
            }

            // All numeric values are narrowed to float. In the section case, validation has left
            // thickness and width at zero or below, and they are passed along all the same.
            var obj = new ConSteel.ModelObjects.Structural.HaunchedMember(name, null, section, (float)height0, (float)height1, type, placement, reverse, (float)length, (float)tw, (float)tf, (float)w, (float)start);
            // Marks the new member as owned by this component instance before it is output.
            obj.SetOwnerGuid(this.InstanceGuid, false);

            DA.SetData(0, new HaunchedMemberType(obj));
        }
    }
}
