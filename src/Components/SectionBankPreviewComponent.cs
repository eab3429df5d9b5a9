/*
 * Lists section previews from a section bank file next to the plugin assembly, filtered by macro
 * code, name pattern and origin pattern. The loaded previews live in the static
 * SectionBank.SectionPreviews. The static previousSectionBank remembers which file and write time
 * they came from, so the file is reloaded only when it changes or nothing is loaded. Filters are
 * chained lazily over the previews and evaluated when the output list is built.
 */
using ConSteel.MathObjects;
using ConSteel.ModelObjects.Geometry;
using ConSteel.ModelObjects.Sections;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.Util;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using TeldaVel.Resources.Strings.Struct;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using TeldaVel.Parameters;

namespace TeldaVel.Components
{
	public class SectionBankPreviewComponent : CSComponent
	{
		public SectionBankPreviewComponent() : base(SectionPreview.SectionBankPreviewComponent_Name, SectionPreview.SectionPreviewNick, SectionPreview.SectionBankPreviewComponent_Desc, "Pangolin", "03 | Section") { }

		public override Guid ComponentGuid
		{
			get { return new Guid("9b61a62f-41bf-4217-9a61-27b9d26eaf7c"); }
		}

		protected override Bitmap Icon
		{
			get { return Properties.Resources.SectionFromBankComponent; }
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			int nextIndex = 0;
			AddEnumParam(pManager, nextIndex, "MacroFilter", "MF", "Filter out section previews by the provided macro codes. If left at unset, no filter is active.", GH_ParamAccess.item, SectionMacroCode.Unset);
			nextIndex++;
			pManager.AddTextParameter("NameFilter", "NF", "Filter by the section's name (eg.: \"IPE 180\") or by a regular expression that matches the name (eg.: \"IPE [12][\\d]{2}\\b\\\"). If left empty, no filter is active.", GH_ParamAccess.item, "");
			nextIndex++;
			pManager.AddTextParameter("OriginFilter", "OF", "Filter by the section bank origin, eg \"European\". If left empty no filter is active.", GH_ParamAccess.item, "");
			nextIndex++;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new SectionPreviewParam(), SectionPreview.SectionPreviewNick, "S", "Preview of the section in the section bank.", GH_ParamAccess.list);
		}

		/// <summary>
		/// Shared by every instance of this component; it is updated only after output is set, so a
		/// failed load returns before it changes and the next solve tries again.
		/// </summary>
		static FileInfo previousSectionBank = null;

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			int thisInput = 0;
			SectionMacroCode macroCodeFilter = SectionMacroCode.Unset;
			string nameFilter = null;
			string originFilter = null;
			string fileName = "sectionBank.sb";

			if (!GetEnumParam(thisInput++, out macroCodeFilter, DA, "MacroFilter")) return;
			if (!DA.GetData(thisInput++, ref nameFilter)) return;
			if (!DA.GetData(thisInput++, ref originFilter)) return;

			string assemblyFolderPath =
					Path.GetDirectoryName(Grasshopper.Instances.ComponentServer.FindAssemblyByObject(ComponentGuid).Location);
			// A name containing a drive separator such as C:\ is used as an absolute path;
			// otherwise it is joined to the assembly folder, which with this fixed name is always
			// the case.
			string filePath = fileName.Contains(":\\") || fileName.Contains(":/") ? fileName : (assemblyFolderPath + "\\"+fileName);


			FileInfo fileToLoad;
			try
			{
				fileToLoad = new FileInfo(filePath);
			}
			catch (Exception e)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error while trying to access sectionBank at following path: " + Environment.NewLine + filePath +
					Environment.NewLine + "The error was: " + e.Message + " at: " + e.StackTrace);
				return;
			}

			// Reload happens when nothing was loaded before, the previews are empty, or the file's
			// full path or LastWriteTime differ from the cached FileInfo. A null SectionPreviews
			// does not trigger it through the Count check, because the null-conditional comparison
			// is then false.
			if (previousSectionBank == null|| SectionBank.SectionPreviews?.Count == 0 || previousSectionBank.FullName != fileToLoad.FullName || previousSectionBank.LastWriteTime != fileToLoad.LastWriteTime)
			{
				try
				{
					SectionBank.LoadSectionPreviews(filePath);
				}
				catch (Exception e)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + " at: "+e.StackTrace+Environment.NewLine+" file path: "+ filePath);
					return;
				}

				if (SectionBank.SectionPreviews?.Count == 0)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not load any sections from file: " + filePath);
					return;
				}
			}

			//all sections in bank
			IEnumerable<ConSteel.ModelObjects.Sections.SectionBank.SectionPreview> previews = SectionBank.SectionPreviews;


			//filtering:
			if(macroCodeFilter != SectionMacroCode.Unset)
				previews = previews.Where(s => s.MacroCode == macroCodeFilter);

			if (nameFilter != "")
			{
				// The pattern is unanchored, so it matches anywhere in the name: "IPE 1" matches
				// both "IPE 100" and "IPE 180".
				Regex nameFilterRegExpr = new Regex(nameFilter);
				previews = previews.Where(s => nameFilterRegExpr.Match(s.Name).Success);
			}

			if (originFilter != "")
			{
				Regex origFilterRegExpr = new Regex(originFilter);
				// Origin uses the same unanchored matching, so "European" matches any origin that
				// contains that word.
				previews = previews.Where(s => origFilterRegExpr.Match(s.Origin).Success);
			}

			//setting result
			List<DataTypes.SectionPreviewType> resultPreviews = new List<SectionPreviewType>();
			// Enumerating here is what runs the chained Where filters over
			// SectionBank.SectionPreviews.
			foreach (ConSteel.ModelObjects.Sections.SectionBank.SectionPreview p in previews)
				resultPreviews.Add(new SectionPreviewType(p));

			DA.SetDataList(0, resultPreviews);

			// Recorded only after output is set, so any earlier return leaves the cache pointing
			// at the last file that produced output.
			previousSectionBank = fileToLoad;

			return;
		}
	}
}
