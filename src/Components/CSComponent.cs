using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using ConSteel.Util;
using TeldaVel.Parameters;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;
using GH_IO.Serialization;
using ConSteel.Serialization;
using System.Windows.Forms;
using TeldaVel.Util;
using Grasshopper.Kernel.Parameters;
using ConSteel.Resources;
using Grasshopper.Kernel.Data;

namespace TeldaVel.Components
{
	/// <summary>
	/// Base for this plugin's components. For each enum input it remembers the value list it last
	/// generated, so that reconnecting or loading a file does not generate a second list for the
	/// same input.
	/// </summary>
	public abstract class CSComponent : GH_Component, IGHDocumentRootAware
	{
		#region Versioning

		/// <summary>
		///     Constant Guid to uniquely identify this plugin version.
		/// </summary>
		public Guid PluginVersionID { get { return new Guid("6282041a-be24-4a88-8671-78a81bad2a5e"); } }

		/// <summary>
		///     Key String identifying OwnedObjects data chunk while Read-Write operations.
		/// </summary>
		protected static string PluginVersionIDKey { get { return "PluginVersionID"; } }

		#endregion

		#region IGHDocumentRootAware

		/// <summary>
		///     Gets the root GH_Document of the document of the component.
		/// </summary>
		public GH_Document GH_DocumentRoot { get { return GH_DocumentEXT.GetRootDocument(OnPingDocument()); } }

		#endregion

		#region General Enum handling

		/// <summary>
		/// Keyed by input parameter index. A null value means no list has been generated for that
		/// index yet. Keys are only added by AddEnumParam, and Dictionary.Add throws if the same
		/// index is registered twice.
		/// </summary>
		protected readonly Dictionary<int, GH_ValueList> lastValueListsByIndex = new Dictionary<int, GH_ValueList>();

		public CSComponent(string name, string nickName, string description, string category, string subCategory) : base(name, nickName, description, category, subCategory)
		{
			/* empty */
		}

		/// <summary>
		///		This method registers an Enumeration type param, to be added to the components input parameter list.
		///		An EnumParam is added to the ParamManager, and the corresponding Enum type's names are added to the parameter as NamedValues. Also, the parameter is assigned a default value.
		///		Next, necessary data is added to be able to dynamically create the enumeration value picker ControlItem on the component's parameter. This works only
		///		if the component has only one parameter with an enumeration type. 
		///		This is achieved by assigning the IGH_Param.ParameterSourcesChanged -> HandleEnumParamValueList(). This is using a partial application for the parameter index.
		///		
		///		You have to include every enumeration param of a component in one call to register all.
		/// </summary>
		/// <typeparam name="Q">Enumeration type. Needs to be a Enum value type</typeparam>
		/// <param name="pManager">The ParamManager of the parameter</param>
		/// <param name="nextIndex">The current Index to which the parameter should be added (the parameter will be added to index nextIndex, and will increment nextIndex</param>
		/// <param name="name">The parameter's Name property</param>
		/// <param name="nick">The parameter's NickName property</param>
		/// <param name="desc">The parameter's Description property</param>
		/// <param name="access">The parameter's Access property</param>
		/// <param name="defaultValue">The parameter's default value</param>
		protected void AddEnumParam<Q>(GH_InputParamManager pManager, ref int nextIndex, string name, string nick,
			string desc, GH_ParamAccess access, Q defaultValue) where Q : Enum
		{
			// nextIndex must equal the number of inputs registered before this call, because the
			// new parameter is read back by that index. If another parameter sits there, the cast
			// gives null and the next line throws.
			pManager.AddParameter(new EnumParam(), name, nick, desc, access);
			var param = pManager[nextIndex] as EnumParam;
			// The default is stored as the enum member's name. GetEnumParam parses this same text
			// form back with Enum.TryParse.
			param.SetPersistentData(defaultValue.ToString());
			foreach (var item in Enum.GetValues(typeof(Q)))
				param.NamedValues.Add((Q)item);
			//used for handling value list creation upon connecting a parameter with a valuelist for a second time, and not creating a brand new value list.
			//because of this extra handling, only one enum parameter can be registered at a time for a component, as of now.
			lastValueListsByIndex.Add(nextIndex, null);

			// Note: Value lists can only be added to the component, after it has been added to a grasshopper document.
			//				To be able to accomplish this, we add a handlem to the ParameterSourcesChanged event of the component.
			//				It's upon gh document pinging that this event is raised.

			// Reference for using partial application to fix index value: https://stackoverflow.com/questions/271440/captured-variable-in-a-loop-in-c-sharp/8726775#8726775
			// So: we capture the current index, from closure
			int partiallyAppliedIndex = nextIndex;
			// Each call subscribes one more handler. Every handler runs on every source change and
			// acts only on its own captured index. The lambda captures the local copy, so the
			// increment below does not shift it.
			Params.ParameterSourcesChanged += (object sender, GH_ParamServerEventArgs eventArgs) => HandleEnumParamValueList(sender, eventArgs, partiallyAppliedIndex, typeof(Q));
			// Advances the caller's counter so the next registration, enum or not, gets the
			// following index.
			nextIndex++;
		}

		/// <summary>
		/// This method handles creating a new GH_ValueList parameter, when a parameter is connected with a valuelist instance. (Meaning: please generate this for me please).
		/// This method is registered as the event handler of the component class's ParameterSourcedChanged event.
		/// It gets the enumeration type param and index as a partial application from the class's AddEnumParam method.
		/// </summary>
		/// <param name="sender">The Parameter</param>
		/// <param name="e">Event Arguments</param>
		/// <param name="paramIndex">The Index of the EnumParam. Fixed through partial application</param>
		/// <param name="enumType">The type of the Enumeration. (Admittedly, for this method it doesn't really matter, since it only creates a GH_ValueList, and adds source (payload is the same for any Enumeration type}}</param>
		private void HandleEnumParamValueList(object sender, GH_ParamServerEventArgs e, int paramIndex, Type enumType)
		{
			//if it's our parameter
			if (e.ParameterIndex == paramIndex
				// and the Parameter processed is an entering one
				&& e.ParameterSide == GH_ParameterSide.Input
				// and it has only one parameter as it's source (so the other will be out valuelist)
				&& e.Parameter.Sources.Count == 1)
			{
				//valuelist will be the valuelist that the parameter now has as a source.
				var newValueList = e.Parameter.Sources[0] as GH_ValueList;
				// assign it as current valuelist (this object)
				var valueList = newValueList;

				// If newValueList is null. this means that the source is not a Value List, but some other parameter
				// If our class' dictionary for parameters contains valuelists for this parameter's index
				// and it's not the last value list set for us (so this is a new one). Also means it's different then the one that has been entered last.
				// and there is less than 2 recipients attached
				// Last condition is for if a recipient's objects are saved into the file. This is because then we already have our ValueList, and would
				// only create a new one as a code duplicate. New parameter type for loading?
				// Dictionary solution is for no (this indicates nothing) value list attached according to said dictionary,
				// but still has correct parameter as source, and this code should not be executed.

				// This is because of very complex proccess of component initialisation: the order of events is pretty much undefined, which cost quite a lot of time to figure out. Not recommended, will not get into it. 

				if (newValueList != null && lastValueListsByIndex.ContainsKey(paramIndex) &&
					newValueList != lastValueListsByIndex[paramIndex] && newValueList.Recipients.Count < 2)
				{
					// Reached only when the single source is a value list that this component has
					// not generated before and that feeds at most one recipient. Its name and
					// nickname become the enum type's name.
					valueList.Name = enumType.Name;
					valueList.NickName = enumType.Name;
					// The list's previous items are discarded, so afterwards it holds exactly one
					// item per enum member, in Enum.GetValues order.
					valueList.ListItems.Clear();
					//for each enumeration value for the Enum
					foreach (var item in Enum.GetValues(enumType))
					{
						// get a name string
						var name = Enum.GetName(enumType, item);
						// create a valuelist item for it. This means that it's name will be displayed. First argument is the name (which is the payload of the item), second argument is the name displayed in the UI
						// Note: use quotations in the second parameter. This guarantees that the name always appears as a string on the UI, not that it would be interpreted as a code snippet, say.
						valueList.ListItems.Add(new GH_ValueListItem(name, $"\"{name}\""));
					}
					// add it to the canvas (solutions may not work otherwise), and set the component as recipient
					OnPingDocument().AddObject(valueList, false);
					Params.Input[paramIndex].AddSource(valueList);
					// set the dictioary
					lastValueListsByIndex[paramIndex] = valueList;
					// and expire (this means, that it will recalc the solution for this value list. Thus it may take some more cycles to actually solve.
					valueList.ExpireSolution(true);
				}
			}
		}

		/// <summary>
		///		Gets and parses the enumeration value of an EnumParam for the component
		/// </summary>
		/// <typeparam name="Q">Enumeration type.</typeparam>
		/// <param name="nextIndex">index of the parameter</param>
		/// <param name="enumParam">out; the output parsed enumeration </param>
		/// <param name="DA">IGH_DataAccess</param>
		/// <param name="paramName">Name of the parameter used in the error messages.</param>
		/// <returns>Success status, False sets overall result status to failure. This means that if all GetX methods of the object are void, means that the object is either able to solve, or not, and you get the relevant error messages. No need for data parsing / error handling.</returns>
		protected bool GetEnumParam<Q>(ref int nextIndex, out Q enumParam, IGH_DataAccess DA, string paramName)
			where Q : struct, Enum
		{
			//init out val
			enumParam = default(Q);
			// nextIndex is advanced even when reading fails. Callers that chain several Get calls
			// therefore keep correct indices whichever call fails.
			string f = "";
			if (!DA.GetData(nextIndex++, ref f))
			{
				// Missing input and unparseable text produce the same error message.
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
					$"Invalid enumeration value for {paramName} parameter." + System.Environment.NewLine +
					" Select a value by right clicking the parameter, or use one of the Valid values:\n" + EnumUtil.GetEnumNameListing<Q>());
				return false;
			}
			// Enum.TryParse matches names case-sensitively. It also accepts numeric strings such
			// as "2", which yield the value 2 cast to Q.
			if (Enum.TryParse(f, out Q v))
			{
				enumParam = v;
				return true;
			}
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
				$"Invalid enumeration value for {paramName} parameter." + System.Environment.NewLine +
				" Select a value by right clicking the parameter, or use one of the Valid values:\n" + EnumUtil.GetEnumNameListing<Q>());
			return false;
		}

		/// <summary>
		///		Gets and parses list of enumeration values for the component parameter to a given index
		/// </summary>
		/// <typeparam name="Q">Enumeration type.</typeparam>
		/// <param name="nextIndex">index of the parameter</param>
		/// <param name="enumParamList">out; the output List of parsed enumeration</param>
		/// <param name="DA">IGH_DataAccess</param>
		/// <param name="paramName">Name of the parameter used in the error messages.</param>
		/// <returns>Success status, False sets overall result status to failure. This means that if all GetX methods of the object are void, means that the object is either able to solve, or not, and you get the relevant error messages. No need for data parsing / error handling.</returns>
		protected bool GetEnumParamList<Q>(ref int nextIndex, out List<Q> enumParamList, IGH_DataAccess DA, string paramName) where Q : struct, Enum
		{
			// The out list is never null. After a failure it keeps the values parsed before the
			// first bad item.
			enumParamList = new List<Q>();
			var enumParamStrings = new List<string>();
			// When GetDataList fails, nothing is parsed and one error is added.
			if (DA.GetDataList(nextIndex++, enumParamStrings))
			{
				foreach (var f in enumParamStrings)
				{
					// Parsing stops at the first unparseable string, so later items are not
					// checked and only one message is added.
					if (Enum.TryParse(f, out Q v))
					{
						enumParamList.Add(v);
						continue;
					}
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
						$"Invalid enumeration value for {paramName} parameter." + System.Environment.NewLine +
						" Select a value by right clicking the parameter, or use one of the Valid values:\n" + EnumUtil.GetEnumNameListing<Q>());
					return false;
				}
				return true;
			}
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
				$"Invalid enumeration value for {paramName} parameter." + System.Environment.NewLine +
				" Select a value by right clicking the parameter, or use one of the Valid values:\n" + EnumUtil.GetEnumNameListing<Q>());
			return false;
		}

		#endregion
	}
}
