/*
 * Produces a filtered list of section previews read from a section bank file that sits next to the
 * plugin assembly. The preview list lives in the static SectionBank cache and is reloaded only
 * when that cache is empty or the file's full path or last write time differs from the one
 * recorded in the static previousSectionBank. Otherwise previews loaded by an earlier solution, or
 * by another instance of this component, are reused. The previews are then narrowed by macro code
 * and by regular expressions on name and origin, each skipped at its default, and wrapped for
 * output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Grasshopper.Kernel;
using TeldaVel.Parameters;
using TeldaVel.DataTypes;
using TeldaVel.Properties;
using ConSteel.ModelObjects.Sections;
using Grasshopper.Kernel.Types;
using Grasshopper;

namespace TeldaVel.Components
{
    public class CSSectionBankPreviewComponent :  CSComponent
    {
        /// <summary>
        /// Shared by every instance of this component; it holds the file used by the last solve
        /// that reached the end of SolveInstance and is compared against the current file to decide
        /// whether to reload.
        /// </summary>
        private static FileInfo previousSectionBank;
        public CSSectionBankPreviewComponent() : base("Section Bank previews", "CSSection", 
                                                       "Gets previews of the sections in the section bank." +
                                                      Environment.NewLine + "Note: actually loading the sections in is resource intensive, if possible filter the previews out." +
                                                      Environment.NewLine + "Load in the previews with the SectionFromBank component.",
                                                   "Pangolin", "Section") { }
        public override Guid ComponentGuid => new Guid("9b61a62f-41bf-4217-9a61-27b9d26eaf7c");
        protected override Bitmap Icon => Resources.SectionFromBankComponent;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Counts inputs as they are registered; AddEnumParam takes the counter by ref, so only
            // the plain text inputs are followed by a manual increment.
            int i = 0;
            AddEnumParam<SectionMacroCode>(pManager, ref i, "MacroFilter", "MF", "Filter out section previews by the provided macro codes. If left at unset, no filter is active.", GH_ParamAccess.item, SectionMacroCode.notSet);
            pManager.AddTextParameter("NameFilter", "NF", "Filter by the section's name (eg.: \"IPE 180\") or by a regular expression that matches the name (eg.: \"IPE [12][\\d]{2}\\b\\\"). If left empty, no filter is active.", GH_ParamAccess.item, "");
            i++;
            pManager.AddTextParameter("OriginFilter", "OF", "Filter by the section bank origin, eg \"European\". If left empty no filter is active.", GH_ParamAccess.item, "");
            i++;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new SectionPreviewParam(), "CSSectionPreview", "S", "Preview of the section in the section bank.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Reads must follow registration order (0 macro, 1 name, 2 origin); GetEnumParam takes
            // i by ref and the other reads post-increment it.
            int i = 0;
            string nameFilter = null;
            string originFilter = null;
            if (!GetEnumParam(ref i, out SectionMacroCode macroCodeFilter, DA, "MacroFilter"))
                return;
            if (!DA.GetData(i++, ref nameFilter))
                return;
            if (!DA.GetData(i++, ref originFilter))
                return;
            string fileName = "sectionBank.sb";
            string currentPath = Path.GetDirectoryName(Instances.ComponentServer.FindAssemblyByObject(ComponentGuid).Location);
            // The name is a fixed relative one, so neither drive separator is found and the path
            // becomes the assembly directory joined with the name; an absolute name would be used
            // as it stands.
            string path = fileName.Contains(":\\") || fileName.Contains(":/") ? fileName : currentPath + "\\" + fileName;
            FileInfo currentSectionBank;
            try
            {
                currentSectionBank = new FileInfo(path);
            }
            catch(Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error while trying to access sectionBank at following path: " + Environment.NewLine + path + Environment.NewLine + "The error was: " + e.Message + " at: " + e.StackTrace);
                return;
            }
            // Reload whenever nothing has been recorded yet, the cache holds zero previews, or the
            // file now has a different path or modification time; with the same file untouched the
            // cached previews are reused without touching the disk.
            if(previousSectionBank == null || SectionBank.SectionPreviews?.Count == 0 || previousSectionBank.FullName != currentSectionBank.FullName || previousSectionBank.LastWriteTime != currentSectionBank.LastWriteTime)
            {
                try
                {
                    SectionBank.LoadSectionPreviews(path);
                }
                catch (Exception e)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message + " at: " + e.StackTrace + Environment.NewLine + " file path: " + path);
                    return;
                }
                // An empty result leaves previousSectionBank unchanged, so the next solve retries
                // the load.
                if(SectionBank.SectionPreviews?.Count == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: could not load any sections from file: " + path);
                    return;
                }
            }
            // The Where clauses are lazy and only run in the foreach below, with each active
            // filter applied in turn.
            IEnumerable<SectionBank.SectionPreview> relevantPreviews = SectionBank.SectionPreviews;
            if (macroCodeFilter != SectionMacroCode.notSet)
                relevantPreviews = relevantPreviews.Where(s => s.MacroCode == macroCodeFilter);
            // An empty string turns the filter off; any other text is compiled as a regular
            // expression, and since Match succeeds on any substring, "IPE 1" keeps every name that
            // contains that text anywhere.
            if(nameFilter != "")
            {
                Regex nameRegex = new Regex(nameFilter);
                relevantPreviews = relevantPreviews.Where(s => nameRegex.Match(s.Name).Success);
            }
            if(originFilter != "")
            {
                Regex originRegex = new Regex(originFilter);
                relevantPreviews = relevantPreviews.Where(s => originRegex.Match(s.Origin).Success);
            }
            List<SectionPreviewType> previews = new List<SectionPreviewType>();
            foreach (var s in relevantPreviews)
                previews.Add(new SectionPreviewType(s));
            DA.SetDataList(0, previews);
            // Recorded only after output has been set, so early returns above never mark a file as
            // loaded.
            previousSectionBank = currentSectionBank;
        }
    }
}
