namespace TeldaVel
{
	using System;
	using Grasshopper.GUI.Canvas;
	using Grasshopper.Kernel;
	using Grasshopper.GUI;
	using Grasshopper.Kernel.Special;
	using Grasshopper;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Drawing;
	using Grasshopper.Kernel.Types;
	using Grasshopper.Kernel.Data;
	using TeldaVel.Properties;

	public class PangolinCategoryIcon : GH_AssemblyPriority  
	{
		public override GH_LoadingInstruction PriorityLoad() 
		{
			Instances.ComponentServer.AddCategoryIcon( "Pangolin",  Properties.Resources.pangolinicon );
		 	Instances.ComponentServer.AddCategorySymbolName( "Pangolin", 'P' );
			return GH_LoadingInstruction.Proceed;
		}
	}

	public class GrasshopperComponentsInfo : GH_AssemblyInfo
	{
		private string GetVersionString()
		{
		    var version = typeof(GrasshopperComponentsInfo)?.Assembly.GetName()?.Version ?? new Version(0, 0, 0);
		    return $"{version.Major}.{version.Minor}.{version.Build}";
		}
        public override string Version => GetVersionString();


		public override string Name => "Pangolin";

		public override Bitmap Icon => Properties.Resources.pangolinicon;

		public override string Description => "Create ConSteel model objects for structural analysis";

		public override Guid Id => new Guid("d21658fe-af47-4fde-b59d-de694a49ea93");

		public override string AuthorName => "Example Engineering Co.";

		public override string AuthorContact => "support@vendor.example";
    }
}
