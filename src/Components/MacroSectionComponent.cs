/*
 * Builds a ConSteel section from the selected section macro. Inputs are read in a fixed order:
 * name, material, one value per macro parameter, then one item per stiffener. These values are
 * copied onto a newly constructed macro object through the descriptor's setters and passed to
 * SectionBuilder. For cold-formed omega macros, both bottom edge stiffeners are rebuilt from the
 * omega's leg, angle and radius before building. Sections this instance built before are reused
 * through ownedCSObjects and modifyIndex and overwritten in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ConSteel.ModelObjects.Material;
using ConSteel.ModelObjects.Sections;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace TeldaVel.Components
{
	/// <summary>
	/// Component for defining a ConSteel section from a macro definition
	/// Returns a ConSteel Section
	/// </summary>
	public class MacroSectionComponent : BaseMacroComponent
	{
		/// <summary> A collection of the available steel macro types. </summary>
		private static IReadOnlyDictionary<SectionMacroCode, MacroDesc> SteelMacroTypes => SectionMacroDescriptor.Instance.Macros.Where(kv => !typeof(IRCSelfBuild).IsAssignableFrom(kv.Value.SectionMacroType) && !kv.Value.MacroAttribute.Hidden).ToDictionary(kv => kv.Key, kv => kv.Value);

		/// <summary> Initializes a new instance of the <see cref="MacroSectionComponent"/> class.</summary>
		public MacroSectionComponent()
			: base(TeldaVel.Resources.Strings.Struct.Section.MacroSectionComponent_Name, TeldaVel.Resources.Strings.Struct.Section.SectionNick, TeldaVel.Resources.Strings.Struct.Section.MacroSectionComponent_Desc, "Pangolin", "03 | Section", MacroSectionComponent.SteelMacroTypes)
		{
			// Runs whenever the canvas full-name setting changes; NameNickFlipped records which
			// setting the dynamic parameter labels currently match.
			Grasshopper.CentralSettings.CanvasFullNamesChanged += HandleCanvasFullNamesChanged;
			Message = SectionMacroCode.ToString();
			NameNickFlipped = CentralSettings.CanvasFullNames;
		}

		private void HandleCanvasFullNamesChanged()
		{
			// Swapping only when the setting differs from the recorded state keeps repeated events
			// from swapping the labels back.
			if(Grasshopper.CentralSettings.CanvasFullNames != NameNickFlipped)
			{
				foreach((IGH_Param Param, string PropName, string _) in DynamicParameters)
				{
					string oldName = Param.Name;
					Param.Name = Param.NickName;
					Param.NickName = oldName;
				}
				NameNickFlipped = CentralSettings.CanvasFullNames;
			}
		}

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "N", "Name of the section.", GH_ParamAccess.item);
			pManager.AddParameter(new TeldaVel.Parameters.CSSteelParam(), "Material", "M", "ConSteel Material of section", GH_ParamAccess.item);
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new TeldaVel.Parameters.CSSectionParam(), "Section", "S", "The created ConSteel Section.", GH_ParamAccess.item);
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">
		/// The DA object is used to retrieve from inputs and store in outputs.
		/// </param>
		protected override GH_Goo<Section> SolveInstanceMacro(IGH_DataAccess DA)
		{
			List<double> parameters = new List<double>();
			List<SecDraft_Stiffener> stiffeners = new List<SecDraft_Stiffener>();

			string name = null;
			ISteel steel = null;

			int i = 0;

			// Input indices are positional: Name is 0 and Material is 1. Macro parameters follow
			// in descriptor order, then stiffeners, so this reading order must match that layout.
			if(!DA.GetData(i++, ref name)) return null;
			if(!DA.GetData(i++, ref steel)) return null;
			
			foreach(var desc in MacroTypes[SectionMacroCode].Params)
			{
				double val = 0;

				// Boolean parameters are stored as 0 or 1 so every value fits one list of doubles;
				// true becomes 1.0.
				if(desc.MacroParamAttribute.Unit == "boolean")
				{
					bool v = false;
					if(!DA.GetData(i++, ref v)) return null;
					val = v ? 1 : 0;
				}
				else
				{
					if(!DA.GetData(i++, ref val)) return null;
				}

				parameters.Add(val);
			}

			foreach(MacroStiffenerDesc stifferdesc in MacroTypes[SectionMacroCode].Stiffeners)
			{
				IGH_Goo gooStifferman = null;
				SecDraft_Stiffener stiffer;
				// The result is ignored, so a missing input stays null. An unrecognised type also
				// yields null, and the null is still added so indices line up with Stiffeners.
				DA.GetData(i++, ref gooStifferman);

				switch(gooStifferman)
				{
					case DataTypes.Structure.EdgeStiffenerType EST: stiffer = EST.Value; break;
					case DataTypes.Structure.IntermediateStiffenerType IST: stiffer = IST.Value; break;
					default: stiffer = null; break;
				}

				stiffeners.Add(stiffer);
			}

			SectionMacro macro = (SectionMacro)MacroTypes[SectionMacroCode].Constructor.Invoke(null);

			// parameters[p] was collected for Params[p] in the loop above, so the same index pairs
			// each value with its setter.
			for(int p = 0; p < MacroTypes[SectionMacroCode].Params.Count; p++)
			{
				MacroTypes[SectionMacroCode].Params[p].Setter(macro, parameters[p]);
			}

			for (int p = 0; p < MacroTypes[SectionMacroCode].Stiffeners.Count; p++)
			{
				MacroTypes[SectionMacroCode].Stiffeners[p].Setter(macro, stiffeners[p]);
			}

			if(macro is ColdOmegaWithCFS cfsomega)
			{
				// Rejects any manual edge stiffener of the BottomTopEdgeStiffener type or with
				// more than one radius, meaning more than one fold.
				if(cfsomega.Stiffeners.Where(s => s is SecDraft_EdgeStiffener edge && edge.Type == ConSteel.Constants.EdgeStiffnerType.BottomTopEdgeStiffener).Count() > 0 ||
					 cfsomega.Stiffeners.Where(s => s is SecDraft_EdgeStiffener edge && edge.Radius.Count > 1).Count() > 0)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: Coldformed Omega sections can only have one folded edge stiffeners specified manually, as the omega's feet already count as the first stiffener fold.");
					return null;
				}

				// The first fold comes from the omega's own leg at 180 - Alpha, so Alpha 90 gives
				// a 90 degree fold. A user-supplied stiffener contributes only its first length,
				// angle and radius as a second fold.
				if(cfsomega.CFSEdgeBottom == null)
				{
					cfsomega.CFSEdgeBottom = new SecDraft_EdgeStiffener(cfsomega.Leg, 180 - cfsomega.Alpha, cfsomega.Radius);
				}
				else
				{
					cfsomega.CFSEdgeBottom = new SecDraft_EdgeStiffener(cfsomega.Leg, 180 - cfsomega.Alpha, cfsomega.Radius, cfsomega.CFSEdgeBottom.Length[0], cfsomega.CFSEdgeBottom.AngleDeg[0], cfsomega.CFSEdgeBottom.Radius[0]);
				}

				if(cfsomega.CFSEdgeBottom1 == null)
				{
					// The opposite side mirrors the first: its angle is negated, giving -90 for
					// Alpha 90, and the user's angle is negated too.
					cfsomega.CFSEdgeBottom1 = new SecDraft_EdgeStiffener(cfsomega.Leg, -(180 - cfsomega.Alpha), cfsomega.Radius);
				}
				else
				{
					cfsomega.CFSEdgeBottom1 = new SecDraft_EdgeStiffener(cfsomega.Leg, - (180 - cfsomega.Alpha), cfsomega.Radius, cfsomega.CFSEdgeBottom1.Length[0], -cfsomega.CFSEdgeBottom1.AngleDeg[0], cfsomega.CFSEdgeBottom1.Radius[0]);
				}
			}

			string BuildMessage = "";

			ConSteel.ModelObjects.Sections.Section CSSection;
			// While earlier-built objects remain, the next one is rebuilt in place with overwrite,
			// and modifyIndex moves to the following one.
			if(modifyIndex < ownedCSObjects.Count)
			{
				// A reused object must carry this instance's GUID, which is stamped when the
				// section is first built.
				if(ownedCSObjects[modifyIndex].OwnerGuid != this.InstanceGuid)
				{
					throw new Exception("Component instance-object owner object GUID mismatch!");
				}
				CSSection = (Section)ownedCSObjects[modifyIndex++];
				CSSection = SectionBuilder.BuildSectionByMacro(macro, steel, name, ConSteel.Constants.eShapingMethod.Undefined, out BuildMessage, CSSection, overwrite: true);
			}
			else
			{
				CSSection = SectionBuilder.BuildSectionByMacro(macro, steel, name, ConSteel.Constants.eShapingMethod.Undefined, out BuildMessage);
			}

			// A non-empty build message takes priority over a null section, so the builder's own
			// error text is shown.
			if(BuildMessage != "")
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, BuildMessage);
				return null;
			}
			else if(CSSection == null)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The provided parameters resulted in invalid section geometry!");
				return null;
			}
			else
			{
				// Stamping the owner GUID here is what lets the check above accept this section
				// when it is reused.
				CSSection.SetOwnerGuid(this.InstanceGuid);
				return new TeldaVel.DataTypes.SectionType(CSSection);
			}
		}

		/// <summary>
		/// Provides the icon of this component in the User Interface.
		/// </summary>
		protected override Bitmap Icon => Properties.Resources.SectionFromMacroComponent;

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid
		{
			// Grasshopper identifies the component in saved files by this fixed GUID.
			get { return new Guid("433da043-4b08-4a62-b6db-5d041b2f6e3c"); }
		}
	}
}
