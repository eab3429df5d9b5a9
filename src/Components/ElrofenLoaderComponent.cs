/*
 * Loads a model file into a ConSteelModel output. It falls back to DefaultModel.elrofen beside the
 * executing assembly when the input is missing, the file does not exist, or the extension is not
 * .elrofen. Loader errors become runtime errors, and warnings are shown, also as errors, only when
 * they are ObjError.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using ConSteel.Connection;
using ConSteel.ModelObjects.General;
using ConSteel.Serialization.CSDBDeserialization;
using ConSteelClassLib.Serialization.Errors;
using TeldaVel.DataTypes.General;
using TeldaVel.Properties;
using TeldaVel.Resources.Strings.General;
using Grasshopper.Kernel;

namespace TeldaVel.Components
{
	/// <summary>
	/// Load .elrofen as ConSteelModel
	/// </summary>
	public class ElrofenLoaderComponent : CSInputComponent
	{
		/// <summary>
		/// Resolved once from the folder of the executing assembly; it also serves as the input's
		/// default value.
		/// </summary>
		private readonly string DefaultFilePath = Path.Combine(new FileInfo(Assembly.GetExecutingAssembly().Location).Directory.FullName, "DefaultModel.elrofen");

		public ElrofenLoaderComponent()
			: base(ElrofenLoader.ElrofenLoaderComponent_Name, ElrofenLoader.ElrofenLoaderComponent_NickName, ElrofenLoader.ElrofenLoaderComponent_Description, "Pangolin", "08 | I/O")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter(ElrofenLoader.FilePath_Name, ElrofenLoader.FilePath_NickName, ElrofenLoader.FilePath_Description, GH_ParamAccess.item, DefaultFilePath);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			var modelPath = string.Empty;

			// A missing input or an invalid path is replaced by the default model, with a warning
			// naming that path.
			if (!DA.GetData(0, ref modelPath) || (! IsFilePathValid(modelPath)))
			{
				modelPath = DefaultFilePath;
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"The given file path is invalid, therefore the default model at {modelPath} is loaded to access the default Consteel model objects!");
			}

			ConSteelModel conSteelModel = ConnectionHandler.LoadImportFile(modelPath , out IErrorLog errorLog);

			foreach (IError error in errorLog.Errors)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error.ToString());
			}

			foreach (IError warning in errorLog.Warnings)
			{
				if (warning is ObjError)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, warning.ToString());
				}
			}

			DA.SetData(0, new ConSteelModelType(conSteelModel));
		}

		/// <summary>
		/// The extension check is an exact, case-sensitive comparison, so a file such as
		/// model.ELROFEN fails it and the default model is loaded instead.
		/// </summary>
		public bool IsFilePathValid(string path)
		{
			if (!File.Exists(path)) return false;

			FileInfo fileInfo = new FileInfo(path);

			return fileInfo.Extension.Equals(".elrofen");
		}

		protected override Bitmap Icon => Properties.Resources.ReadFromFileComponent;

		public override Guid ComponentGuid => ComponentGuidStatic;

		/// <summary>
		/// Built from a resource string and static, so the type's GUID can be read without creating
		/// an instance.
		/// </summary>
		public static Guid ComponentGuidStatic => new Guid(ElrofenLoader.ComponentGuidStatic);
	}
}
