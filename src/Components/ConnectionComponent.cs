/*
 * Sends a ConSteel model through a per-document IOController, can start analysis or design, save
 * an import file or run a Descript file, and then outputs the beams and support points read back
 * from ConSteel. SolveInstance first turns the nine inputs into an InputParameters object and
 * validates it. It then runs up to three actions in a fixed order: send, save, Descript. Each
 * action runs when its input flag or its one-shot override flag is set; the context-menu handlers
 * set the override flags and call ExpireSolution. Each action stores its exception in lastProblem
 * instead of throwing, and HandleLastError turns it into a runtime message. The static
 * AddValidated builds a GUID-keyed dictionary of valid objects and passes GUID clashes to a
 * handler such as DuplicateGuidHandler.
 */
using ConSteel.Connection;
using ConSteel.Serialization;
using ConSteelClassLib.Serialization.Desc;
using ConSteelClassLib.Serialization.Errors;
using Grasshopper.Kernel;
using TeldaVel.Resources.Strings.General;
using System;
using System.Collections.Generic;
using ConSteel.Serialization.CSDBDeserialization;
using TeldaVel.Components.General;
using TeldaVel.DataTypes;
using TeldaVel.DataTypes.General;
using TeldaVel.Parameters;
using TeldaVel.Parameters.General;
using TeldaVel.Util;
using ModelComparer.Diffs;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using System.Linq;
using ConSteel.ModelObjects.Structural;
using System.IO;
using System.Windows.Forms;
using ConSteel.ModelObjects.General;
using ConSteel.ModelObjects;
using ConnectionComponentNames = TeldaVel.Resources.Strings.General.Connection;

namespace TeldaVel.Components
{
	public partial class ConnectionComponent : CSComponent
	{
		/// <summary>
		/// Holds the raw input trees. The scalar properties flatten a tree and call Single, which
		/// throws when the tree holds zero or several items, so they are read only after
		/// InputsAreValid has filled every tree. The defaults registered in RegisterInputParams
		/// normally supply exactly one item.
		/// </summary>
		private class InputParameters
		{
			public ConSteelModelType ModelItem { get; set; }
			public GH_Structure<GH_Boolean> LiveConnectionTree { get; set; }
			public GH_Structure<GH_Boolean> StartAnalysisTree { get; set; }
			public GH_Structure<GH_Boolean> StartDesignTree { get; set; }
			public GH_Structure<GH_Number> TimeoutSecondsTree { get; set; }
			public GH_Structure<GH_Boolean> SaveFileTree { get; set; }
			public GH_Structure<GH_String> FilePathTree { get; set; }
			public GH_Structure<DescriptType> DescriptTree { get; set; }
			public GH_Structure<GH_Boolean> ExecuteDescriptTree { get; set; }
			/// <summary>
			/// Unwraps the goo returned by the item-access model input.
			/// </summary>
			public ConSteelModel Model => ModelItem.Value;
			public bool LiveConnection => LiveConnectionTree.FlattenData().Single().Value;
			public bool StartAnalysis => StartAnalysisTree.FlattenData().Single().Value;
			public bool StartDesign => StartDesignTree.FlattenData().Single().Value;
			public double TimeoutSeconds => TimeoutSecondsTree.FlattenData().Single().Value;
			public bool SaveFile => SaveFileTree.FlattenData().Single().Value;
			public string FilePath => FilePathTree.FlattenData().Single().Value;
			/// <summary>
			/// Uses SingleOrDefault because the Descript input is optional and has no default, so
			/// an empty tree yields null instead of throwing.
			/// </summary>
			public DescriptInfo DescriptCode => DescriptTree.FlattenData().SingleOrDefault()?.Value;
			public bool ExecuteDescript => ExecuteDescriptTree.FlattenData().Single().Value;
			/// <summary>
			/// A null tree counts as one item, so only a tree with two or more items fails. For
			/// example, wiring two booleans into LiveConnection gives DataCount 2, and the whole
			/// property becomes false.
			/// </summary>
			public bool PrimitiveInputsAreSingleOrEmpty => (LiveConnectionTree?.DataCount ?? 1) <= 1
				&& (StartAnalysisTree?.DataCount ?? 1) <= 1
				&& (StartDesignTree?.DataCount ?? 1) <= 1
				&& (TimeoutSecondsTree?.DataCount ?? 1) <= 1
				&& (SaveFileTree?.DataCount ?? 1) <= 1
				&& (FilePathTree?.DataCount ?? 1) <= 1
				&& (DescriptTree?.DataCount ?? 1) <= 1
				&& (ExecuteDescriptTree?.DataCount ?? 1) <= 1;
			public bool DescriptFileIsGiven => DescriptCode?.FilePath != null;
			/// <summary>
			/// Is false when no Descript item was given, because the null-conditional
			/// short-circuits to null and falls back to false.
			/// </summary>
			public bool DescriptFileExists => DescriptCode?.FilePath.Exists ?? false;
			/// <summary>
			/// ExecuteDescript checks this before running the file, so a missing or absent file
			/// ends up as a FileNotFoundException in lastProblem.
			/// </summary>
			public bool DescriptFileIsExecutable => DescriptFileIsGiven && DescriptFileExists;
		}

		/// <summary>
		/// The three override flags are set by the context-menu handlers and are cleared in the
		/// finally block of SolveInstance, so each click affects only the next solution.
		/// </summary>
		private bool sendOverrideFromGUI = false;
		private bool saveFileOverrideFromGUI = false;
		private bool executeDescriptFromGUI = false;
		/// <summary>
		/// Holds the exception from the most recent action. ClearLastError resets it at the start
		/// of each action, and it is also reset when the model input expires.
		/// </summary>
		private Exception lastProblem;
		/// <summary>
		/// Adapts the IOController duplicate callback to DuplicateGuidHandler. It looks up the
		/// object already stored under the clashing GUID and reports the differences through
		/// AddRuntimeMessage. The bool result is dropped because the delegate is an Action.
		/// </summary>
		private Action<Dictionary<Guid, ISerializable>, IModelObject> reportDuplicateGuids => ( objects, duplicate ) =>
			DuplicateGuidHandler( AddRuntimeMessage, objects[ duplicate.InstanceGuid ] as IModelObject, duplicate );

		public static Guid ComponentGuidStatic => new Guid( ConnectionComponentNames.Component_Guid );
		public override Guid ComponentGuid => ComponentGuidStatic;

		protected override System.Drawing.Bitmap Icon =>
			Properties.Resources.ConsteelConnectionComponent;

		/// <summary>
		/// The last two arguments place the component in the ribbon category and subcategory.
		/// </summary>
		public ConnectionComponent() : base(
			ConnectionComponentNames.Component_Name,
			ConnectionComponentNames.Component_NickName,
			ConnectionComponentNames.Component_Description,
			"Pangolin",
			"08 | I/O"
		)
		{ }

		/// <summary>
		/// Registration order fixes input indices 0 to 8, which InputsAreValid reads with an
		/// incrementing index, so any reordering must be mirrored there.
		/// </summary>
		protected override void RegisterInputParams( GH_InputParamManager parameterManager )
		{
			parameterManager.AddParameter(
				new ConSteelModelParam(),
				ConnectionComponentNames.Model_Name,
				ConnectionComponentNames.Model_NickName,
				ConnectionComponentNames.Model_Description,
				GH_ParamAccess.item
			);
			// Clears lastProblem whenever the model input expires, so an old error does not
			// survive a model change.
			parameterManager[ 0 ].SolutionExpired += OnModelSolutionExpired;
			parameterManager.AddBooleanParameter(
				ConnectionComponentNames.LiveConnection_Name,
				ConnectionComponentNames.LiveConnection_NickName,
				ConnectionComponentNames.LiveConnection_Description,
				GH_ParamAccess.list,
				false
			);
			parameterManager.AddBooleanParameter(
				ConnectionComponentNames.Analysis_Name,
				ConnectionComponentNames.Analysis_NickName,
				ConnectionComponentNames.Analysis_Description,
				GH_ParamAccess.list,
				false
			);
			parameterManager.AddBooleanParameter(
				ConnectionComponentNames.Design_Name,
				ConnectionComponentNames.Design_NickName,
				ConnectionComponentNames.Design_Description,
				GH_ParamAccess.list,
				false
			);
			// The default timeout is 300 seconds, which every IOController call converts into a
			// TimeSpan of five minutes.
			parameterManager.AddNumberParameter(
				ConnectionComponentNames.Timeout_Name,
				ConnectionComponentNames.Timeout_NickName,
				ConnectionComponentNames.Timeout_Description,
				GH_ParamAccess.list,
				300
			);
			parameterManager.AddBooleanParameter(
				ConnectionComponentNames.Save_Name,
				ConnectionComponentNames.Save_NickName,
				ConnectionComponentNames.Save_Description,
				GH_ParamAccess.list,
				false
			);
			parameterManager.AddTextParameter(
				ConnectionComponentNames.FilePath_Name,
				ConnectionComponentNames.FilePath_NickName,
				ConnectionComponentNames.FilePath_Description,
				GH_ParamAccess.list,
				""
			);
			// No default is given here, so this tree can be empty; DescriptCode handles that case.
			parameterManager.AddParameter(
				new DescriptParam() { Optional = true },
				ConnectionComponentNames.Descript_Name,
				ConnectionComponentNames.Descript_NickName,
				ConnectionComponentNames.Descript_Description,
				GH_ParamAccess.list
			);
			parameterManager.AddBooleanParameter(
				ConnectionComponentNames.ExecuteDescript_Name,
				ConnectionComponentNames.ExecuteDescript_NickName,
				ConnectionComponentNames.ExecuteDescript_Description,
				GH_ParamAccess.list,
				false
			);
		}

		/// <summary>
		/// Output 0 is beams and output 1 is support points, matching the incrementing index in
		/// SendResultsToOutput.
		/// </summary>
		protected override void RegisterOutputParams( GH_OutputParamManager parameterManager )
		{
			parameterManager.AddParameter(
				new CSBeamParam(),
				ConnectionComponentNames.BeamResult_Name,
				ConnectionComponentNames.BeamResult_NickName,
				ConnectionComponentNames.BeamResult_Description,
				GH_ParamAccess.list
			);
			parameterManager.AddParameter(
				new CSSupportPointParam(),
				ConnectionComponentNames.PointSupportResult_Name,
				ConnectionComponentNames.PointSupportResult_NickName,
				ConnectionComponentNames.PointSupportResult_Description,
				GH_ParamAccess.list
			);
		}

		protected override void SolveInstance( IGH_DataAccess dataAccess )
		{
			try
			{
				// Stops the solution after ValidateInputs has already added its own message; the
				// finally block still resets the override flags.
				if ( !ValidateInputs( dataAccess, out InputParameters inputParameters, out var validModel ) )
					return;
				// The live-connection state is pushed to the document's IOController on every
				// solution, even when no action runs.
				IOController.GetInstance( GH_DocumentRoot ).liveConnection = inputParameters.LiveConnection;

				if ( inputParameters.LiveConnection || sendOverrideFromGUI )
				{
					// A Save click sets saveFileOverrideFromGUI, which suppresses the send for
					// that solution even when LiveConnection is true, so saving alone does not
					// also send the model.
					if ( !saveFileOverrideFromGUI )
					{
						ExecuteAnalysisOrDesign( dataAccess, inputParameters, validModel );
						// Results are queried even when the send failed. The send error is
						// reported afterwards by HandleLastError, next to any errors from the
						// result query.
						SendConSteelResultsToOutput( dataAccess, inputParameters );
						HandleLastError();
					}
				}

				// Saving runs after the send, and it also runs for a Save click when
				// LiveConnection is false.
				if ( inputParameters.SaveFile || saveFileOverrideFromGUI )
				{
					ExecuteSaveModel( inputParameters, validModel );
					HandleLastError();
				}

				// Running a Descript file refreshes the outputs, because the script can change the
				// ConSteel model.
				if ( inputParameters.ExecuteDescript || executeDescriptFromGUI )
				{
					ExecuteDescript( inputParameters );
					SendConSteelResultsToOutput( dataAccess, inputParameters );
					HandleLastError();
				}
			} finally
			{
				// Runs even on early return or an escaping exception, so a click never stays armed
				// for later solutions.
				sendOverrideFromGUI = false;
				saveFileOverrideFromGUI = false;
				executeDescriptFromGUI = false;
			}
		}

		/// <summary>
		/// Converts the timeout input into a TimeSpan before the query and then turns any
		/// ConSteel-side errors into runtime messages.
		/// </summary>
		private void SendConSteelResultsToOutput( IGH_DataAccess dataAccess, InputParameters inputParameters )
		{
			SendConSteelResultsToOutput(
				TimeSpan.FromSeconds( inputParameters.TimeoutSeconds ),
				dataAccess,
				out var errors
			);
			HandleConSteelErrors( errors );
		}

		/// <summary>
		/// Case order matters. FileNotFoundException derives from IOException, so it must be tested
		/// first, or a missing Descript file would be reported as a broken connection.
		/// </summary>
		private void HandleLastError()
		{
			switch ( lastProblem )
			{
				case DifferentObjectsWithSameGUIDException differentObjectError:
					AddRuntimeMessage(
						GH_RuntimeMessageLevel.Error,
						$"Error: there are different objects with the same GUID: {differentObjectError.Guid}"
						+ Environment.NewLine
						+ "This problem can occure if you load in ConSteel objects from multiple sources " +
						"(eg from two .elrofen files, or from .elrofen and a running ConSteel"
					);
					break;
				case FileNotFoundException ex:
					AddRuntimeMessage(
						GH_RuntimeMessageLevel.Error,
						"Descript file not found: " + ex.FileName
					);
					break;
				case IOException ioEx:
					AddRuntimeMessage(
						GH_RuntimeMessageLevel.Error,
						"Connection broken, exception message: " + ioEx.Message
					);
					break;
				case TimeoutException timeout:
					AddRuntimeMessage(
						GH_RuntimeMessageLevel.Error,
						"Connection time-out, "
						+ "make sure that ConSteel is running concurrently. "
						+ Environment.NewLine
						+ "exception message: "
						+ timeout.Message
					);
					break;
				// Null means the last action completed without an exception.
				case null:
					// nothing bad happend
					break;
				default:
					AddRuntimeMessage( GH_RuntimeMessageLevel.Error, lastProblem.Message );
					break;
			}
		}

		/// <summary>
		/// Clears first, so an error already reported by the send action in the same solution is
		/// not reported again after the save.
		/// </summary>
		private void ExecuteSaveModel( InputParameters inputParameters, ConSteelModel model )
		{
			ClearLastError();
			try
			{
				IOController
					.GetInstance( GH_DocumentRoot )
					.SaveImportFile( model, inputParameters.FilePath, reportDuplicateGuids );
			} catch ( Exception exception )
			{
				lastProblem = exception;
			}
		}

		/// <summary>
		/// Captures any exception from the send, analysis and design steps into lastProblem, so
		/// SolveInstance can continue with the result query.
		/// </summary>
		private void ExecuteAnalysisOrDesign
		(
			IGH_DataAccess dataAccess,
			InputParameters inputParameters,
			ConSteelModel model
		)
		{
			ClearLastError();
			try
			{
				ExecuteAnalysisOrDesign( inputParameters, model );
			} catch ( Exception exception )
			{
				lastProblem = exception;
			}
		}

		private void ExecuteDescript( InputParameters inputParameters )
		{
			ClearLastError();
			try
			{
				// A missing or absent file is raised as FileNotFoundException so that
				// HandleLastError reports it with the file name.
				if ( !inputParameters.DescriptFileIsExecutable )
					throw new FileNotFoundException(
						"Descript file not found.",
						inputParameters.DescriptCode.FilePath.ToString() );
				var timeoutSeconds =
					TimeSpan.FromSeconds( inputParameters.TimeoutSeconds );
				IOController
					.GetInstance( GH_DocumentRoot )
					.ExecuteDescriptFile(
						timeoutSeconds,
						inputParameters.DescriptCode.FilePath,
						inputParameters.DescriptCode.PredefinedVariables
					);
			} catch ( Exception exception )
			{
				lastProblem = exception;
			}
		}

		/// <summary>
		/// Sends the model first, then starts analysis when either flag is set, and runs design
		/// only after that analysis. For example, StartDesign true with StartAnalysis false still
		/// runs StartAnalysis and then StartDesign, as the remark in ValidateInputs announces.
		/// </summary>
		private void ExecuteAnalysisOrDesign( InputParameters inputParameters, ConSteelModel model )
		{
			var timeoutSeconds =
				TimeSpan.FromSeconds( inputParameters.TimeoutSeconds );
			var ioController = IOController.GetInstance( GH_DocumentRoot );
			SendModelToConSteel( model, timeoutSeconds, ioController );
			if ( inputParameters.StartAnalysis || inputParameters.StartDesign )
			{
				ioController.StartAnalysis( timeoutSeconds );
				if ( inputParameters.StartDesign )
					ioController.StartDesign( timeoutSeconds );
			}
		}

		/// <summary>
		/// Static pipeline that fetches results and writes both outputs, returning the error log to
		/// the caller.
		/// </summary>
		private static void SendConSteelResultsToOutput
		(
			TimeSpan timeout,
			IGH_DataAccess dataAccess,
			out IErrorLog errors
		)
		{
			GetResultsFromConSteel(
				timeout,
				out var beamResults,
				out var supportPointResults,
				out errors
			);
			SendResultsToOutput( dataAccess, beamResults, supportPointResults );
		}

		private static void GetResultsFromConSteel
		(
			TimeSpan timeout,
			out List<BeamType> beamResults,
			out List<SupportPointType> supportPointResults,
			out IErrorLog errors
		)
		{
			// Queries ConnectionHandler with a null filter and then keeps only Beam and
			// SupportPoint objects, wrapping each one in its Grasshopper goo type.
			var response = ConnectionHandler.GetObjsByType( out errors, null, timeout );
			beamResults = response.GetObjectList<Beam>().Select(
				b => new BeamType( b )
			).ToList();
			supportPointResults = response.GetObjectList<SupportPoint>().Select(
				p => new SupportPointType( p )
			).ToList();
		}

		private static void SendResultsToOutput
		(
			IGH_DataAccess dataAccess,
			List<BeamType> beamResults,
			List<SupportPointType> supportPointResults
		)
		{
			// The index increments in the same order the outputs were registered.
			var outputIndex = 0;
			dataAccess.SetDataList( outputIndex++, beamResults );
			dataAccess.SetDataList( outputIndex++, supportPointResults );
		}

		/// <summary>
		/// Every error becomes an Error message. Warnings are shown only when they are ObjError;
		/// all other warnings are dropped. Concatenating with an empty string formats each entry
		/// through ToString.
		/// </summary>
		private void HandleConSteelErrors( IErrorLog errors )
		{
			foreach ( var error in errors.Errors )
			{
				AddRuntimeMessage( GH_RuntimeMessageLevel.Error, error + "" );
			}
			foreach ( var warning in errors.Warnings )
			{
				// unpramatted errors are not important
				if ( warning is ObjError )
					AddRuntimeMessage( GH_RuntimeMessageLevel.Warning, warning + "" );
			}
		}

		private void
			SendModelToConSteel( ConSteelModel model, TimeSpan timeout, IOController ioController )
		{
			// The duplicate reporter lets IOController surface GUID clashes found while it
			// prepares the model for sending.
			ioController.SendThroughPipe( model, timeout, reportDuplicateGuids );
		}

		private void ClearLastError()
		{
			lastProblem = null;
		}

		/// <summary>
		/// Checks run in order: the inputs can be read, a given Descript file exists, and the
		/// option inputs hold at most one value. The first failure adds a message, returns false
		/// and leaves validModel null. Design without analysis only adds a remark and does not
		/// fail.
		/// </summary>
		private bool ValidateInputs
			(
				IGH_DataAccess dataAccess,
				out InputParameters inputParameters,
				out ConSteelModel validModel
			)
		{
			if ( !InputsAreValid( dataAccess, out inputParameters ) )
			{
				validModel = null;
				return false;
			}
			if ( inputParameters.DescriptFileIsGiven && !inputParameters.DescriptFileExists )
			{
				AddRuntimeMessage(
					GH_RuntimeMessageLevel.Error,
					"Error: the given Descript file doesn't exist."
				);
				validModel = null;
				return false;
			}
			if ( !inputParameters.PrimitiveInputsAreSingleOrEmpty )
			{
				AddRuntimeMessage(
					GH_RuntimeMessageLevel.Error,
					"Error: multiple values for the option parameters on this component make no sense, please decide which should it be and only pass in that one."
				);
				validModel = null;
				return false;
			}
			if ( inputParameters.StartDesign && !inputParameters.StartAnalysis )
			{
				AddRuntimeMessage(
					GH_RuntimeMessageLevel.Remark,
					"Note: Design requires analysis to be also run, " +
					"startAnalysis is considered to be set to true."
				);
			}
			validModel = inputParameters.Model;
			return true;
		}

		/// <summary>
		/// Uses the non-short-circuit operator so that every GetData and GetDataTree call runs even
		/// after an earlier one fails. The method returns false if any read failed, for example
		/// when the model input is empty.
		/// </summary>
		private static bool InputsAreValid
			(
				IGH_DataAccess dataAccess,
				out InputParameters inputParameters
			)
		{
			var index = 0;
			ConSteelModelType model = null;
			if (
				!dataAccess.GetData( index++, ref model )
				| !dataAccess.GetDataTree( index++, out GH_Structure<GH_Boolean> liveConn )
				| !dataAccess.GetDataTree( index++, out GH_Structure<GH_Boolean> startAnal )
				| !dataAccess.GetDataTree( index++, out GH_Structure<GH_Boolean> startDesign )
				| !dataAccess.GetDataTree( index++, out GH_Structure<GH_Number> timeout )
				| !dataAccess.GetDataTree( index++, out GH_Structure<GH_Boolean> save )
				| !dataAccess.GetDataTree( index++, out GH_Structure<GH_String> filePath )
				| !dataAccess.GetDataTree( index++, out GH_Structure<DescriptType> descript )
				| !dataAccess.GetDataTree( index++, out GH_Structure<GH_Boolean> executeDescript )
			)
			{
				inputParameters = null;
				return false;
			}
			inputParameters = new InputParameters
			{
				ModelItem = model,
				LiveConnectionTree = liveConn,
				StartAnalysisTree = startAnal,
				StartDesignTree = startDesign,
				TimeoutSecondsTree = timeout,
				SaveFileTree = save,
				FilePathTree = filePath,
				DescriptTree = descript,
				ExecuteDescriptTree = executeDescript
			};
			return true;
		}

		/// <summary>
		/// Returns true when the two objects show no differences, which treats a duplicate GUID as
		/// harmless. Otherwise it adds one error per differing GUID, with its attribute differences
		/// joined by new lines, and returns false.
		/// </summary>
		public static bool DuplicateGuidHandler
		(
			Action<GH_RuntimeMessageLevel, string> errorMsg,
			IModelObject a,
			IModelObject b
		)
		{
			var diff = a.AsModelObject.Diff( b.AsModelObject );
			if ( diff.Count == 0 )
				return true;
			foreach ( var difference in diff )
			{
				errorMsg.Invoke(
					GH_RuntimeMessageLevel.Error,
					$"Error: the guid {difference.Key} is used by two objects with different values"
					+ $".{Environment.NewLine}"
					+ "Differences: "
					+ (
						from attrDiff in difference.Value.Diffs select attrDiff + ""
					).Aggregate( ( aD, bD ) => aD + Environment.NewLine + bD )
				);
			}
			return false;
		}

		/// <summary>
		/// An invalid object only produces a warning and is not added. A new GUID is stored. The
		/// same instance seen again is ignored. A different instance with a stored GUID goes to the
		/// handler, and the first object stays in the dictionary. For example, with distinct
		/// objects X then Y both using GUID G, X is kept and the handler receives X and Y.
		/// </summary>
		private static void AddValidatedInnards
		(
			IModelObject modelObject,
			Dictionary<Guid, ISerializable> modelObjects,
			Func<IModelObject, IModelObject, bool> duplicateGuidHandler,
			Action<GH_RuntimeMessageLevel, string> errorReport
		)
		{
			if ( modelObject.IsValid() )
			{
				if ( modelObjects.ContainsKey( modelObject.InstanceGuid ) )
				{
					if ( !ReferenceEquals(
							modelObjects[ modelObject.InstanceGuid ],
							modelObject
						)
					)
						duplicateGuidHandler.Invoke(
							modelObjects[ modelObject.InstanceGuid ] as IModelObject,
							modelObject
						);
				} else
					modelObjects.Add( modelObject.InstanceGuid, (ISerializable)modelObject );
			} else
				errorReport.Invoke(
					GH_RuntimeMessageLevel.Warning,
					$"Warning: the object with GUID {modelObject.InstanceGuid} is not valid. " +
					"It will not be sent over."
				);
		}

		/// <summary>
		/// Walks every object in model.AsList. For each Beam it also collects the HaunchedMember
		/// objects that reference that beam as TopFlange. If such a member is also listed directly,
		/// the reference check treats the second sighting as already present.
		/// </summary>
		public static Dictionary<Guid, ISerializable> AddValidated
		(
			ConSteelModel model,
			Func<IModelObject, IModelObject, bool> duplicateGuidHandler,
			Action<GH_RuntimeMessageLevel, string> errorReport
		)
		{
			var modelObjects = new Dictionary<Guid, ISerializable>();
			foreach ( var modelObject in model.AsList )
			{
				AddValidatedInnards( modelObject, modelObjects, duplicateGuidHandler, errorReport );
				if ( modelObject is Beam beam )
				{
					foreach (
						var haunchedMember in beam
							.GetBackRefHoldersWhere<HaunchedMember>( eReferenceType.TopFlange )
					)
					{
						AddValidatedInnards(
							haunchedMember,
							modelObjects,
							duplicateGuidHandler,
							errorReport
						);
					}
				}

			}
			return modelObjects;
		}

		/// <summary>
		/// The events are assigned with "=", so rebuilding the menu each time it opens replaces the
		/// handlers instead of stacking them.
		/// </summary>
		protected override void AppendAdditionalComponentMenuItems( ToolStripDropDown menu )
		{
			base.AppendAdditionalComponentMenuItems( menu );
			OnSaveFileClicked = HandleSaveFileClicked;
			OnSendPipeClicked = HandleSendPipeClicked;
			OnGetOwnedObjects = HandleGetOwnedObjects;
			OnExecuteDescriptClicked = HandleExecuteDescriptClicked;
			Menu_AppendItem( menu, "Save ELROFEN import file.", OnSaveFileClicked );
			Menu_AppendItem( menu, "Send to ConSteel.", OnSendPipeClicked );
			Menu_AppendItem( menu, "Execute Descript", OnExecuteDescriptClicked );
			Menu_AppendItem(
				menu,
				"Synchronise owned objects with currently open ConSteel model.",
				OnGetOwnedObjects
			);
			GlobalMenuItemContainer.AppendCommonMenuItems( this, menu );
		}

		public event EventHandler OnSaveFileClicked;
		public event EventHandler OnSendPipeClicked;
		public event EventHandler OnGetOwnedObjects;
		public event EventHandler OnExecuteDescriptClicked;

		/// <summary>
		/// Unlike the other menu handlers, this one acts at once and does not trigger a new
		/// solution.
		/// </summary>
		public void HandleGetOwnedObjects( object sender, EventArgs e )
		{
			if ( GH_DocumentRoot != null )
				IOController.GetInstance( GH_DocumentRoot ).SynchroniseOwnedObjects();
		}

		/// <summary>
		/// Sets the one-shot flag and then recomputes, so the next SolveInstance sees the flag and
		/// saves the file.
		/// </summary>
		public void HandleSaveFileClicked( object sender, EventArgs e )
		{
			if ( GH_DocumentRoot != null )
			{
				saveFileOverrideFromGUI = true;
				ExpireSolution( true );
			}
		}

		/// <summary>
		/// Forces a send on the next solution even when LiveConnection is false.
		/// </summary>
		public void HandleSendPipeClicked( object sender, EventArgs e )
		{
			if ( GH_DocumentRoot != null )
			{
				sendOverrideFromGUI = true;
				ExpireSolution( true );
			}
		}

		/// <summary>
		/// Forces the Descript file to run on the next solution, and the outputs are then
		/// refreshed.
		/// </summary>
		public void HandleExecuteDescriptClicked( object sender, EventArgs e )
		{
			if ( GH_DocumentRoot != null )
			{
				executeDescriptFromGUI = true;
				ExpireSolution( true );
			}
		}

		private void OnModelSolutionExpired(
			IGH_DocumentObject sender,
			GH_SolutionExpiredEventArgs args
		) => lastProblem = null;
	}
}
