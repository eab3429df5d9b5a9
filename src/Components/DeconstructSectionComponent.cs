/*
 * Splits a section input into four outputs: outline surfaces, macro parameters as name=value text,
 * a fixed set of attribute texts, and the section's material. A missing or invalid section stops
 * the solve before any output is set. Outputs are written by position, so their order must match
 * the order in RegisterOutputParams.
 */
using ConSteel.ModelObjects.Sections;
using TeldaVel.DataTypes;
using TeldaVel.Parameters;
using TeldaVel.Resources;
using TeldaVel.Util;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ConSteel.Resources;
using ConSteel.ModelObjects;
using GH_IO.Serialization;
using ConSteel.Serialization;
using ConSteel.Serialization.ModelObjects;

namespace TeldaVel.Components
{
	public class DeconstructSectionComponent : GH_Component
	{
		/// <summary>
		///     Initializes a new instance of the DeconstructSectionComponent class.
		/// </summary>
		public DeconstructSectionComponent() : base("Deconstruct Section", "CSDecSec", "Deconstructs a ConSteel Section into it's outline(s) and parameter list if any.",
			"Pangolin", "Geometry")
		{ /* empty */ }

		protected override System.Drawing.Bitmap Icon => Properties.Resources.DeconstructSectionComponent;

		/// <param name="pManager">paramManager</param>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new CSSectionParam(), "Section", "S", "Section to be deconstructed.", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddSurfaceParameter("Outline(s)", "O", "The outlines of the section's section items.", GH_ParamAccess.list);
			pManager.AddTextParameter("Parameters", "P", "The numeric parameters of the section, if it is based on a section macro (or possibly a combination of macros)", GH_ParamAccess.list);
			pManager.AddTextParameter("Attributes", "A", "The attributes of the section, eg.: name, origin, etc", GH_ParamAccess.list);
			pManager.AddParameter(new CSSteelParam(), "Material", "M", "The material of the section.", GH_ParamAccess.item);
		}

		/// <summary>
		///     This method is the interface to Grasshopper
		/// </summary>
		/// <param name="DA">DataAccess object, through with parameter access is done</param>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			#region Parameter parsing	

			// define parameter inputs

			CSSectionType section = null;
			if (!DA.GetData(0, ref section))
				return;

			// The null-conditional with ?? false treats a null Value the same as an invalid one,
			// so both raise the error.
			if (!(section.Value?.IsValid() ?? false))
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The section is not valid");
				return;
			}
			var sec = section.Value;


			var outlines = new List<GH_Surface>();
			foreach (var brep in section.GetBreps())
				outlines.Add(new GH_Surface(brep));

			var macroParams = new List<string>();

			// Each macro that back-references this section adds a MacroCode entry, then one
			// name=value entry for each parameter in its descriptor. Two macros therefore give two
			// such groups in one flat list, and a section without macros leaves the list empty.
			// The macro code must exist as a key in Macros for the lookup to succeed.
			foreach (var item in sec.GetBackRefHoldersWhere<SectionMacro>(eReferenceType.SectionForMacro)) {
				macroParams.Add("MacroCode=" + item.SectionMacroCode);
				foreach(var paramDesc in SectionMacroDescriptor.Instance.Macros[item.SectionMacroCode].Params)
				{
					macroParams.Add(paramDesc.MacroParamAttribute.Name + "=" + paramDesc.Getter(item));
				}
			}
		

			// Values are joined by string concatenation, so an enum prints through its ToString
			// and a null value leaves nothing after the equals sign.
			var attribs = new List<string>();
			attribs.Add("Name=" + sec.Name);
			attribs.Add("SectionType=" + sec.SectionType);
			attribs.Add("SubType=" + sec.SubType);
			attribs.Add("Origin=" + sec.Origin);

			int parIndex = 0;
			DA.SetDataList(parIndex++, outlines);
			DA.SetDataList(parIndex++, macroParams);
			DA.SetDataList(parIndex++, attribs);
			DA.SetData(parIndex++, new CSSteelType(sec.Material));

			#endregion
		}


		/// <summary>
		///     Gets the unique ID for this component.
		/// </summary>
		public override Guid ComponentGuid
		{
			get { return new Guid("bfb9568d-83f8-4633-8902-3e38b24d6ec7"); }
		}


	}
}
