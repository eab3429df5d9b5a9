/*
 * Adds a pick list to a Grasshopper string parameter. Its context menu gets one entry per value in
 * NamedValues, and choosing one replaces the stored persistent data with that value's name and
 * recomputes the solution.
 */
using ConSteel.Interop;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Rhino;
using TeldaVel.Util.GH;
using TeldaVel.DataTypes;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TeldaVel.Parameters
{
    public class EnumParam : Param_String
    {

        /// <summary>
        /// Starts empty; with no entries, only the separator is added to the menu.
        /// </summary>
        public List<Enum> NamedValues { get; private set; } = new List<Enum>();

		public override Guid ComponentGuid => new Guid("69AA4179-D676-4D4B-9288-29BB79A4EDB4");

		public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);

            GH_DocumentObject.Menu_AppendSeparator(menu);

            foreach (Enum item in NamedValues)
            {
                ToolStripMenuItem engineeringValueItem = new ToolStripMenuItem(item.ToString(), null, (o, e) =>
                {
                    // Clears first so the chosen name becomes the only stored value. Expiring the
                    // top level then makes downstream components recompute with it.
                    this.Script_ClearPersistentData();
                    this.SetPersistentData(new List<GH_String>()
                    {
                        new GH_String(item.ToString())
                    }.AsEnumerable());
                    this.ExpireSolutionTopLevel(true);
                });
                
                // An item is ticked only when exactly one persistent value is stored and its text
                // equals the item's name.
                if (PersistentDataCount == 1)
                {
                    var value = PersistentData?.First()?.Value;
                    if (value == item?.ToString())
                    {
                        engineeringValueItem.Checked = true;
                    }
                }
                menu.Items.Add(engineeringValueItem);
            }
        }
    }
}
